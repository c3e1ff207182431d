/// <summary>
/// Row of config table EquipConfig: Equipment entry of one type and level.
/// </summary>
public class EquipConfig
{
    public const string tableName = "EquipConfig";

    public int id;
    public int type;
    public int level;
}
