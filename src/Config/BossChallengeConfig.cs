/// <summary>
/// Row of config table BossChallengeConfig: Boss of a boss-challenge level (bossType = level id) at one difficulty (subType).
/// </summary>
public class BossChallengeConfig
{
    public const string tableName = "BossChallengeConfig";

    public int id;
    public int bossType;
    public int subType;
    public int enemyId;
    public string iconName;
    /// <summary>The boss's gun, as a level's monster row names it.</summary>
    public int gunId;
}
