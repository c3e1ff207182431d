/// <summary>
/// The Migu video partner entry: Excute plays the partner's video through the channel SDK and
/// keeps whether it was watched to the end.
/// </summary>
public class UIMiGuVideoCtrl
{
    private static UIMiGuVideoCtrl instance;

    public static UIMiGuVideoCtrl Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIMiGuVideoCtrl();
            }
            return instance;
        }
    }

    /// <summary>
    /// Whether the last video was watched to the end.
    /// </summary>
    public bool Watched { get; private set; }

    public void Excute()
    {
        ChannelSdk.Ads.PlayVideo("MiGu", OnVideoEnd);
    }

    private void OnVideoEnd(bool watched)
    {
        Watched = watched;
    }
}
