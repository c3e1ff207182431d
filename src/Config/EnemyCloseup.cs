/// <summary>
/// Row of config table EnemyCloseup: Close-up shown the first time a new enemy branch appears.
/// </summary>
public class EnemyCloseup
{
    public const string tableName = "EnemyCloseup";

    public int id;
    public string type;
    public string name;
    public string enemyDesc;
}
