using System.Collections.Generic;

/// <summary>
/// Hero talents: which owned heroes have a talent level they can raise. The config has no talent
/// table, so no hero has a talent level to raise: CanUp is false for every hero and the hero
/// screens show their MAX badge.
/// </summary>
public class RoleTalentMgr
{
    private static RoleTalentMgr instance;
    private List<int> canUpRoles = new List<int>();

    public static RoleTalentMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new RoleTalentMgr();
                instance.RefreshRole();
            }
            return instance;
        }
    }

    /// <summary>
    /// Rebuilds the list of owned heroes with a talent level to raise.
    /// </summary>
    public void RefreshRole()
    {
        canUpRoles.Clear();
        List<ActorDataComp> roles = RoleMgr.Instance.GetTotalRole();
        for (int i = 0; i < roles.Count; i++)
        {
            int roleID = ((PlayerDataComp)roles[i]).GetConfigID();
            if (RoleMgr.Instance.HaveRole(roleID) && HasNextTalent(roleID))
            {
                canUpRoles.Add(roleID);
            }
        }
    }

    /// <summary>
    /// Whether the hero has a talent level above its current one; there are no talent levels in
    /// the config.
    /// </summary>
    bool HasNextTalent(int roleID)
    {
        return false;
    }

    public bool CanUp(int roleID)
    {
        return canUpRoles.Contains(roleID);
    }

    public bool CanUpTalents()
    {
        return canUpRoles.Count > 0;
    }
}
