/// <summary>
/// The count of one item.
/// </summary>
public class StorageItemData
{
    public int ItemID;
    public int Number;
}
