using System.Collections.Generic;

/// <summary>
/// Sign-in popup state per day (key: the day's midnight timestamp).
/// </summary>
public class StoragePushSignModel : StorageModel
{
    public List<StoragePushSignData> Datas = new List<StoragePushSignData>();

    public override void Load(string key)
    {
        base.Load(key);
        Datas = ReadJson<StoragePushSignModel>().Datas;
    }

    public override void Save()
    {
        WriteJson();
        base.Save();
    }

    /// <summary>
    /// The day's record, or null when there is none.
    /// </summary>
    public StoragePushSignData GetLocalData(long key)
    {
        for (int i = 0; i < Datas.Count; i++)
        {
            if (Datas[i].Key == key)
            {
                return Datas[i];
            }
        }
        return null;
    }

    public void SetLocalData(long key, int state)
    {
        StoragePushSignData data = GetLocalData(key);
        if (data == null)
        {
            data = new StoragePushSignData();
            data.Key = key;
            Datas.Add(data);
        }
        data.State = state;
        Save();
    }
}
