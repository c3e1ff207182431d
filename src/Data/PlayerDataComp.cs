using System.Collections.Generic;

/// <summary>
/// One hero (role): its PlayerAttr row and a table of int values by key (key 3 holds the role
/// id that the level spawns).
/// </summary>
public class PlayerDataComp : ActorDataComp
{
    private const int RoleKey = 3;

    private int m_ConfigID;
    private PlayerAttr m_PlayerConfigAttr;
    private Dictionary<int, int> m_IntValues = new Dictionary<int, int>();

    public void Init(int configID)
    {
        m_ConfigID = configID;
        m_PlayerConfigAttr = DataCenter.Instance.PlayerAttrDB[configID];
        SetIntValue(RoleKey, configID);
    }

    public int GetConfigID()
    {
        return m_ConfigID;
    }

    public PlayerAttr GetPlayerConfigAttr()
    {
        return m_PlayerConfigAttr;
    }

    public int GetIntValue(int key)
    {
        int value;
        m_IntValues.TryGetValue(key, out value);
        return value;
    }

    public void SetIntValue(int key, int value)
    {
        m_IntValues[key] = value;
    }

    /// <summary>
    /// Combat power of the hero: its health at the player's level (heroHp plus hpExtra per level
    /// above 1).
    /// </summary>
    public int GetCombat()
    {
        return m_PlayerConfigAttr.heroHp + (ExpLevelMgr.Instance.GetLevel() - 1) * m_PlayerConfigAttr.hpExtra;
    }
}
