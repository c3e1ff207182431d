using System.Collections.Generic;

/// <summary>
/// The player's equipment: the level of each equipment type owned, kept in local storage
/// ("TFire_Equip": "type:level,type:level"); a new player owns none. Equipment is gained on the
/// equipment screen, which this build doesn't hold, so only a saved record fills it. EquipConfig gives
/// the levels that exist for each type.
/// </summary>
public class EquipDataMgr
{
    private const string StorageKey = "TFire_Equip";

    private static EquipDataMgr instance;
    private Dictionary<int, int> equipLevels = new Dictionary<int, int>();
    private EquipModel equipModel = new EquipModel();

    public EquipDataMgr()
    {
        StorageModel storage = new StorageModel();
        storage.Load(StorageKey);
        if (!string.IsNullOrEmpty(storage.SaveValue))
        {
            string[] entries = storage.SaveValue.Split(',');
            for (int i = 0; i < entries.Length; i++)
            {
                string[] pair = entries[i].Split(':');
                equipLevels[int.Parse(pair[0])] = int.Parse(pair[1]);
            }
        }
    }

    public static EquipDataMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new EquipDataMgr();
            }
            return instance;
        }
    }

    /// <summary>
    /// True when some owned equipment has a next level in EquipConfig.
    /// </summary>
    public bool CanUpEquip()
    {
        foreach (KeyValuePair<int, int> equip in equipLevels)
        {
            if (equipModel.QueryEquipConfig(equip.Key, equip.Value + 1).Count > 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Health the equipment adds to the hero. EquipConfig has no health column, so owned
    /// equipment adds none.
    /// </summary>
    public int GetExtraHp()
    {
        return 0;
    }
}
