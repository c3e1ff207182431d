/// <summary>
/// Row of config table Items: Item: name, type (ItemMgr.ItemType), diamonds per weapon fragment, icon texture.
/// </summary>
public class Items
{
    public const string tableName = "Items";

    public int id;
    public string name;
    public int type;
    public int equivalent;
    public string icon;
}
