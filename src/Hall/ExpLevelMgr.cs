/// <summary>
/// The hero (account) level, kept in local storage ("TFire_HeroLevel"); a new player is level 1.
/// </summary>
public class ExpLevelMgr
{
    private const string StorageKey = "TFire_HeroLevel";

    private static ExpLevelMgr instance;

    public int heroLevel = 1;

    public ExpLevelMgr()
    {
        StorageModel storage = new StorageModel();
        storage.Load(StorageKey);
        if (!string.IsNullOrEmpty(storage.SaveValue))
        {
            heroLevel = int.Parse(storage.SaveValue);
        }
    }

    public static ExpLevelMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ExpLevelMgr();
            }
            return instance;
        }
    }

    public int GetLevel()
    {
        return heroLevel;
    }
}
