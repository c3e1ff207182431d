/// <summary>
/// Row of config table LevelEndless: Endless-mode spawn row of a level: wave, round, live-count threshold, enemy ids (comma list), birth point, delay, the gun its enemies carry.
/// </summary>
public class LevelEndless
{
    public const string tableName = "LevelEndless";

    public int id;
    public int levelId;
    public int wave;
    public int round;
    public int enemyNumber;
    public string enemy;
    public int birthPoint;
    public float spawnDelay;
    public int gunId;
}
