/// <summary>
/// Weapon promotion during a level: knows which level is being played, from init to Exit.
/// </summary>
public class WeaponPushMgr
{
    private static WeaponPushMgr instance;

    public static WeaponPushMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new WeaponPushMgr();
            }
            return instance;
        }
    }

    /// <summary>
    /// The level being played; 0 outside a level.
    /// </summary>
    public int CurLevelID { get; private set; }

    public void init(int levelID)
    {
        CurLevelID = levelID;
    }

    public void Exit()
    {
        CurLevelID = 0;
    }
}
