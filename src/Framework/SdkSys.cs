/// <summary>
/// The game's bridge to the channel SDK: payment popups (their result goes to BuyMgr), promotional
/// pushes and the channel's data.
/// </summary>
public class SdkSys
{
    /// <summary>
    /// The screen a payment is asked from.
    /// </summary>
    public enum SDKPosition
    {
        mainWindow = 1,
        weaponWindow = 2,
        noMoney = 3,
        levelWindow = 4,
    }

    private static SdkSys instance;

    public static SdkSys Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SdkSys();
            }
            return instance;
        }
    }

    /// <summary>
    /// Channels that hide the QQ group label, separated by '&amp;' (from RequestSdkData).
    /// </summary>
    public static string BlockChannels = "";

    /// <summary>
    /// This build's channel (from RequestSdkData).
    /// </summary>
    public static string ChannelID = "";

    /// <summary>
    /// The code the SDK is given for a screen.
    /// </summary>
    public static int GetSDKPosition(SDKPosition position)
    {
        return (int)position;
    }

    /// <summary>
    /// Opens the payment popup for a pay point; the SDK's answer goes to BuyMgr.OnPayResult.
    /// </summary>
    public void RequestPop(int payPoint, int position, int levelId, int popType = 0)
    {
        ChannelSdk.Payment.Pay(payPoint, position, levelId, popType, BuyMgr.Instance.OnPayResult);
    }

    /// <summary>
    /// Asks the SDK to show its promotional gift popup for a push name.
    /// </summary>
    public void RequestPush(string pushName, int levelId)
    {
        ChannelSdk.Ads.ShowPush(pushName, levelId);
    }

    /// <summary>
    /// Reads the channel's data from the SDK.
    /// </summary>
    public void RequestSdkData()
    {
        ChannelID = ChannelSdk.Channel.ChannelID;
        BlockChannels = ChannelSdk.Channel.BlockChannels;
    }
}
