using UnityEngine;

/// <summary>
/// The player's account on this device: a new user has not chosen a nickname yet (POPMgr's
/// ChangeName window sets it); a VIP has bought the VIP gift.
/// </summary>
public class UserMgr
{
    private const string NickNameKey = "TFire_NickName";

    private static UserMgr instance;

    public static UserMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UserMgr();
            }
            return instance;
        }
    }

    public bool IsNewUser()
    {
        return string.IsNullOrEmpty(GetNickName());
    }

    public string GetNickName()
    {
        return PlayerPrefs.GetString(NickNameKey, "");
    }

    public void SetNickName(string name)
    {
        PlayerPrefs.SetString(NickNameKey, name);
        PlayerPrefs.Save();
    }

    public bool IsVIP()
    {
        return !BuyMgr.Instance.CanBuyGoods(GameGoodsID.VIPGift);
    }
}
