using System.Collections.Generic;

/// <summary>
/// Money spent and times joined per activity id.
/// </summary>
public class StorageActiveMoneyModel : StorageModel
{
    public List<StorageActiveMoneyData> Datas = new List<StorageActiveMoneyData>();

    public override void Load(string key)
    {
        base.Load(key);
        Datas = ReadJson<StorageActiveMoneyModel>().Datas;
    }

    public override void Save()
    {
        WriteJson();
        base.Save();
    }

    /// <summary>
    /// The record of the activity, or null when there is none.
    /// </summary>
    public StorageActiveMoneyData GetLocalData(int activeId)
    {
        for (int i = 0; i < Datas.Count; i++)
        {
            if (Datas[i].ID == activeId)
            {
                return Datas[i];
            }
        }
        return null;
    }

    public void AddLocalData(int activeId, float addMoney, int joinNum)
    {
        StorageActiveMoneyData data = GetLocalData(activeId);
        if (data == null)
        {
            data = new StorageActiveMoneyData();
            data.ID = activeId;
            Datas.Add(data);
        }
        data.MoneyFly += addMoney;
        data.JoinNum += joinNum;
        Save();
    }
}
