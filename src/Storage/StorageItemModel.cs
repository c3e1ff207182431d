using System.Collections.Generic;

/// <summary>
/// Item counts by item id.
/// </summary>
public class StorageItemModel : StorageModel
{
    public List<StorageItemData> Datas = new List<StorageItemData>();

    public override void Load(string key)
    {
        base.Load(key);
        Datas = ReadJson<StorageItemModel>().Datas;
    }

    public override void Save()
    {
        WriteJson();
        base.Save();
    }

    /// <summary>
    /// The item's record, or null when there is none.
    /// </summary>
    public StorageItemData GetLocalData(int itemId)
    {
        for (int i = 0; i < Datas.Count; i++)
        {
            if (Datas[i].ItemID == itemId)
            {
                return Datas[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Adds the (possibly negative) number to the item's count, creating its record if needed.
    /// </summary>
    public void AddLocalData(int itemId, int number)
    {
        StorageItemData data = GetLocalData(itemId);
        if (data == null)
        {
            data = new StorageItemData();
            data.ItemID = itemId;
            Datas.Add(data);
        }
        data.Number += number;
        Save();
    }
}
