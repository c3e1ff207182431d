using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Model data of one actor: the enemy row (EAttr) or the hero row (PAttr) and the guns it
/// carries from the start.
/// </summary>
public class RoleAttr
{
    public EnemyAttr EAttr;
    public PlayerAttr PAttr;
    public List<GunData> defaultWeapons = new List<GunData>();

    /// <summary>
    /// The role of a model id: a hero row (PlayerAttr) when isPlayer, otherwise an enemy row
    /// (EnemyAttr).
    /// </summary>
    public static RoleAttr Create(int id, bool isPlayer)
    {
        RoleAttr role = new RoleAttr();
        if (isPlayer)
        {
            role.PAttr = DataCenter.Instance.PlayerAttrDB[id];
        }
        else
        {
            role.EAttr = DataCenter.Instance.EnemyAttrDB[id];
        }
        return role;
    }

    /// <summary>
    /// A copy whose rows and gun list can be changed without touching this one.
    /// </summary>
    public object Clone()
    {
        RoleAttr role = (RoleAttr)MemberwiseClone();
        role.EAttr = CopyRow(EAttr);
        role.PAttr = CopyRow(PAttr);
        role.defaultWeapons = new List<GunData>(defaultWeapons);
        return role;
    }

    private static T CopyRow<T>(T row) where T : class, new()
    {
        if (row == null)
        {
            return null;
        }
        T copy = new T();
        FieldInfo[] fields = typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance);
        for (int i = 0; i < fields.Length; i++)
        {
            fields[i].SetValue(copy, fields[i].GetValue(row));
        }
        return copy;
    }
}
