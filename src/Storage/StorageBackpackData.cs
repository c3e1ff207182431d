using System.Collections.Generic;

/// <summary>
/// One backpack: slot (GunMgr.GunpLace) to weapon id pairs. Locl saves the gun model it belongs to.
/// </summary>
public class StorageBackpackData
{
    internal StorageModel m_Owner;

    public int ID;
    public List<KeyValuePair<int, int>> Backpack = new List<KeyValuePair<int, int>>();

    internal void SetSlot(int slot, int weaponId)
    {
        for (int i = 0; i < Backpack.Count; i++)
        {
            if (Backpack[i].Key == slot)
            {
                Backpack[i] = new KeyValuePair<int, int>(slot, weaponId);
                return;
            }
        }
        Backpack.Add(new KeyValuePair<int, int>(slot, weaponId));
    }

    public void Locl()
    {
        m_Owner.Save();
    }
}
