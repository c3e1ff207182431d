/// <summary>
/// Row of config table ModeRule: Rules of one level mode (id = LevelType): gun-type locks, backpack switch, items, drops and the unlocking level.
/// </summary>
public class ModeRule
{
    public const string tableName = "ModeRule";

    public int id;
    public int backpack;
    public int lockRegula;
    public int lockGravity;
    public int lockExperiment;
    public int lockSnipe;
    public int limit;
    public int lockCure;
    public int lockGrenades;
    public int dropItem;
    public int airdrop;
    public int unlockLevelID;
}
