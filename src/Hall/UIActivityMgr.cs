using Net;

/// <summary>
/// Keeps the activity center reply that the main menu received, for the activity screens.
/// </summary>
public class UIActivityMgr
{
    private static UIActivityMgr instance;

    public static UIActivityMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIActivityMgr();
            }
            return instance;
        }
    }

    /// <summary>
    /// The last activity center reply.
    /// </summary>
    public Message SimpleActiveMessage { get; private set; }

    public void SetSimpleActiveMessage(Message msg)
    {
        SimpleActiveMessage = msg;
    }
}
