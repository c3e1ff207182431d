using System.Collections.Generic;

/// <summary>
/// Competitive-mode statistics, one record per mode.
/// </summary>
public class StorageAthleticsModel : StorageModel
{
    public enum AthleticsMode
    {
        ScoreMode,
        TeamMode,
        MeleeMode,
        GunKing,
        Escape,
    }

    public List<StorageAthleticsData> Datas = new List<StorageAthleticsData>();

    public override void Load(string key)
    {
        base.Load(key);
        Datas = ReadJson<StorageAthleticsModel>().Datas;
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
    /// The record of the mode; a mode with no record yet gets a new one at zero.
    /// </summary>
    public StorageAthleticsData GetLocalData(AthleticsMode mode)
    {
        for (int i = 0; i < Datas.Count; i++)
        {
            if (Datas[i].Mode == mode)
            {
                return Datas[i];
            }
        }
        StorageAthleticsData data = new StorageAthleticsData();
        data.Mode = mode;
        data.m_Owner = this;
        Datas.Add(data);
        return data;
    }
}
