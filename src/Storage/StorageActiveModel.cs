using System.Collections.Generic;
using System.Text.Json.Serialization;

/// <summary>
/// Activity values saved as strings. LoadInfo/SaveInfo(key) are scoped by the current m_actType and
/// m_actId; the overloads taking an activity type are scoped by that type alone. A missing value
/// reads as "0".
/// </summary>
public class StorageActiveModel : StorageModel
{
    /// <summary>
    /// The same object that LocalStorageMgr gives for TFire_ActiveData.
    /// </summary>
    public static StorageActiveModel Ins
    {
        get { return LocalStorageMgr.Instance.GetLocalData<StorageActiveModel>(GoodsFactory.Types.TFire_ActiveData); }
    }

    [JsonIgnore]
    public int m_actId;
    [JsonIgnore]
    public int m_actType;

    public Dictionary<string, string> Infos = new Dictionary<string, string>();

    public override void Load(string key)
    {
        base.Load(key);
        Infos = ReadJson<StorageActiveModel>().Infos;
    }

    public override void Save()
    {
        WriteJson();
        base.Save();
    }

    public string LoadInfo(string key)
    {
        return GetInfo(string.Format("{0}_{1}_{2}", m_actType, m_actId, key));
    }

    public void SaveInfo(string key, string value)
    {
        SetInfo(string.Format("{0}_{1}_{2}", m_actType, m_actId, key), value);
    }

    public string LoadInfo(tf.EnmActiveType type, string key)
    {
        return GetInfo(string.Format("{0}_{1}", (int)type, key));
    }

    public void SaveInfo(tf.EnmActiveType type, string key, string value)
    {
        SetInfo(string.Format("{0}_{1}", (int)type, key), value);
    }

    private string GetInfo(string fullKey)
    {
        string value;
        if (Infos.TryGetValue(fullKey, out value))
        {
            return value;
        }
        return "0";
    }

    private void SetInfo(string fullKey, string value)
    {
        Infos[fullKey] = value;
        Save();
    }
}
