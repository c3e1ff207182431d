/// <summary>
/// Looks up what a drop id (DropConfig row) gives: the first entry of the row.
/// </summary>
public static class DropMgr
{
    public class DropItem
    {
        public int UniqueID;
        public GoodsFactory.Types type;
        public int Count;
    }

    public static DropItem GetDrop(int dropId)
    {
        DropItem item = new DropItem();
        DropConfig config = DataCenter.Instance.DropConfigDB[dropId];
        if (config != null)
        {
            item.UniqueID = config.id1;
            item.type = (GoodsFactory.Types)config.type1;
            item.Count = config.num1;
        }
        return item;
    }
}
