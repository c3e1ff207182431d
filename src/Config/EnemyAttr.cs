/// <summary>
/// Row of config table EnemyAttr: Enemy model attributes.
/// </summary>
public class EnemyAttr
{
    public const string tableName = "EnemyAttr";

    public int id;
    public string name;
    public int modelId;
    public int boss;
    public int dropId;
    public int hp;
    /// <summary>Damage of one of its shots.</summary>
    public int attack;
    public string pic;
}
