/// <summary>
/// Row of config table ItemsUse: Use settings of an item.
/// </summary>
public class ItemsUse
{
    public const string tableName = "ItemsUse";

    public int id;
}
