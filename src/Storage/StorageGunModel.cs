using System.Collections.Generic;

/// <summary>
/// Owned guns, the backpacks (weapon id per slot), the backpack in use and whether the starter
/// backpack has been set up.
/// </summary>
public class StorageGunModel : StorageModel
{
    public List<StorageGunData> Datas = new List<StorageGunData>();
    public List<StorageBackpackData> Backpack = new List<StorageBackpackData>();
    public int curUseBackpack;
    public bool isArchive;

    public override void Load(string key)
    {
        base.Load(key);
        StorageGunModel saved = ReadJson<StorageGunModel>();
        Datas = saved.Datas;
        Backpack = saved.Backpack;
        curUseBackpack = saved.curUseBackpack;
        isArchive = saved.isArchive;
        for (int i = 0; i < Backpack.Count; i++)
        {
            Backpack[i].m_Owner = this;
        }
        // B_No1 and B_No2 always have records, as the level panel shows both; a new player's start empty.
        StorageBackpackData bag;
        for (int i = 0; i < 2; i++)
        {
            if (!IsExist(i, out bag))
            {
                Creation(bag);
            }
        }
    }

    public override void Save()
    {
        WriteJson();
        base.Save();
    }

    /// <summary>
    /// Appends a new owned gun with the next unique id (ids start at 1; 0 marks no gun).
    /// </summary>
    public void AddLocalData(int weaponId, int level, int quality, int qualityGrade)
    {
        int uniqueId = 0;
        for (int i = 0; i < Datas.Count; i++)
        {
            if (Datas[i].UniqueID > uniqueId)
            {
                uniqueId = Datas[i].UniqueID;
            }
        }
        StorageGunData data = new StorageGunData();
        data.UniqueID = uniqueId + 1;
        data.WeaponID = weaponId;
        data.Level = level;
        data.Quality = quality;
        data.QualityGrade = qualityGrade;
        Datas.Add(data);
        Save();
    }

    /// <summary>
    /// Marks the gun equipped or not.
    /// </summary>
    public void SetLocalData(int uniqueId, bool state)
    {
        StorageGunData data = GetLocalData(uniqueId);
        if (data != null)
        {
            data.State = state;
            Save();
        }
    }

    public void SetLocalData(int uniqueId, int level, int quality, int qualityGrade)
    {
        StorageGunData data = GetLocalData(uniqueId);
        if (data != null)
        {
            data.Level = level;
            data.Quality = quality;
            data.QualityGrade = qualityGrade;
            Save();
        }
    }

    public StorageGunData GetLocalData(int uniqueId)
    {
        for (int i = 0; i < Datas.Count; i++)
        {
            if (Datas[i].UniqueID == uniqueId)
            {
                return Datas[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Puts the weapon into the slot of the backpack, creating the backpack record if needed.
    /// </summary>
    public void SetBackpack(int backpackId, int slot, int weaponId)
    {
        StorageBackpackData bag;
        if (!IsExist(backpackId, out bag))
        {
            Creation(bag);
        }
        bag.SetSlot(slot, weaponId);
        Save();
    }

    public void SetUseBackpack(int backpackId)
    {
        curUseBackpack = backpackId;
        Save();
    }

    public void SetAddisArchive()
    {
        isArchive = true;
        Save();
    }

    /// <summary>
    /// True with the backpack's record when it exists; otherwise false with a new empty record for
    /// that backpack, not yet added (see Creation).
    /// </summary>
    public bool IsExist(int backpackId, out StorageBackpackData bag)
    {
        for (int i = 0; i < Backpack.Count; i++)
        {
            if (Backpack[i].ID == backpackId)
            {
                bag = Backpack[i];
                return true;
            }
        }
        bag = new StorageBackpackData();
        bag.ID = backpackId;
        bag.m_Owner = this;
        return false;
    }

    /// <summary>
    /// Adds a backpack record made by IsExist; Locl on it saves.
    /// </summary>
    public void Creation(StorageBackpackData bag)
    {
        bag.m_Owner = this;
        Backpack.Add(bag);
    }
}
