using System.Collections.Generic;

/// <summary>
/// The heroes: one PlayerDataComp per PlayerAttr row, and which of them the player owns and has
/// equipped. Owned and equipped ids are kept in local storage (TFire_Role: "equipped|owned,owned");
/// a new player owns and equips the first hero of the table.
/// </summary>
public class RoleMgr
{
    private static RoleMgr instance;
    private StorageModel storage;
    private Dictionary<int, PlayerDataComp> allRoles = new Dictionary<int, PlayerDataComp>();
    private List<int> roleOrder = new List<int>();
    private List<int> ownRoles = new List<int>();
    private int equipRoleID;

    public RoleMgr()
    {
        List<PlayerAttr> rows = DataCenter.Instance.PlayerAttrDB.GetAllList();
        for (int i = 0; i < rows.Count; i++)
        {
            PlayerDataComp role = new PlayerDataComp();
            role.Init(rows[i].id);
            allRoles.Add(rows[i].id, role);
            roleOrder.Add(rows[i].id);
        }

        storage = LocalStorageMgr.Instance.GetLocalData<StorageModel>(GoodsFactory.Types.TFire_Role);
        if (string.IsNullOrEmpty(storage.SaveValue))
        {
            equipRoleID = roleOrder[0];
            ownRoles.Add(equipRoleID);
            Save();
        }
        else
        {
            string[] parts = storage.SaveValue.Split('|');
            equipRoleID = int.Parse(parts[0]);
            string[] owned = parts[1].Split(',');
            for (int i = 0; i < owned.Length; i++)
            {
                ownRoles.Add(int.Parse(owned[i]));
            }
        }
    }

    public static RoleMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new RoleMgr();
            }
            return instance;
        }
    }

    /// <summary>
    /// The equipped hero.
    /// </summary>
    public PlayerDataComp EquipRole
    {
        get { return allRoles[equipRoleID]; }
    }

    public PlayerDataComp GetEquipRole()
    {
        return EquipRole;
    }

    public PlayerDataComp GetRole(int roleID)
    {
        return allRoles[roleID];
    }

    public ActorDataComp GetRoleActorData(int roleID)
    {
        return allRoles[roleID];
    }

    /// <summary>
    /// Every hero, owned or not, in table order (a new list each call).
    /// </summary>
    public List<ActorDataComp> GetTotalRole()
    {
        List<ActorDataComp> list = new List<ActorDataComp>();
        for (int i = 0; i < roleOrder.Count; i++)
        {
            list.Add(allRoles[roleOrder[i]]);
        }
        return list;
    }

    public bool HaveRole(int roleID)
    {
        return ownRoles.Contains(roleID);
    }

    public bool isEquipRole(int roleID)
    {
        return equipRoleID == roleID;
    }

    /// <summary>
    /// Makes the hero owned and saves it.
    /// </summary>
    public void AddRole(int roleID)
    {
        if (!ownRoles.Contains(roleID))
        {
            ownRoles.Add(roleID);
            Save();
        }
    }

    /// <summary>
    /// Equips an owned hero and saves the choice.
    /// </summary>
    public void UseRole(int roleID)
    {
        equipRoleID = roleID;
        Save();
    }

    void Save()
    {
        storage.SaveValue = equipRoleID + "|" + string.Join(",", ownRoles);
        storage.Save();
    }
}
