using System.Collections.Generic;

/// <summary>
/// Boss-challenge progress, one record per boss level.
/// </summary>
public class StorageChallengeDataModel : StorageModel
{
    public List<StorageChallengeData> Datas = new List<StorageChallengeData>();

    public override void Load(string key)
    {
        base.Load(key);
        Datas = ReadJson<StorageChallengeDataModel>().Datas;
        for (int i = 0; i < Datas.Count; i++)
        {
            Datas[i].m_Owner = this;
        }
    }

    public override void Save()
    {
        WriteJson();
        base.Save();
    }

    /// <summary>
    /// The record of the boss level; one with no record yet starts at difficulty 1.
    /// </summary>
    public StorageChallengeData GetLocalData(int levelId)
    {
        for (int i = 0; i < Datas.Count; i++)
        {
            if (Datas[i].LevelID == levelId)
            {
                return Datas[i];
            }
        }
        StorageChallengeData data = new StorageChallengeData();
        data.LevelID = levelId;
        data.Difficulty = 1;
        data.m_Owner = this;
        Datas.Add(data);
        return data;
    }
}
