using System.Collections.Generic;

/// <summary>
/// Newcomer gift claims by claim id: the server time of the claim and the wait before the next one.
/// </summary>
public class StorageNewGiftDataModel : StorageModel
{
    public List<StorageNewGiftData> Datas = new List<StorageNewGiftData>();

    public override void Load(string key)
    {
        base.Load(key);
        Datas = ReadJson<StorageNewGiftDataModel>().Datas;
    }

    public override void Save()
    {
        WriteJson();
        base.Save();
    }

    /// <summary>
    /// The claim's record, or null when there is none.
    /// </summary>
    public StorageNewGiftData GetLocalData(int id)
    {
        for (int i = 0; i < Datas.Count; i++)
        {
            if (Datas[i].ID == id)
            {
                return Datas[i];
            }
        }
        return null;
    }

    public void SetLocalData(int id, long time, int nextDelay)
    {
        StorageNewGiftData data = GetLocalData(id);
        if (data == null)
        {
            data = new StorageNewGiftData();
            data.ID = id;
            Datas.Add(data);
        }
        data.Time = time;
        data.NextDelay = nextDelay;
        Save();
    }
}
