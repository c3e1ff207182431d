/// <summary>
/// Keeps the server date (yyyyMMdd) the endless challenge is entered on.
/// </summary>
public class ModeChallengeDataMgr
{
    private static ModeChallengeDataMgr instance;

    public static ModeChallengeDataMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ModeChallengeDataMgr();
            }
            return instance;
        }
    }

    /// <summary>
    /// The date as an int of the form yyyyMMdd.
    /// </summary>
    public int CurDate { get; private set; }

    public void SetData(int date)
    {
        CurDate = date;
    }
}
