using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The hero screen ("UI/Prefab/Role"): a list of every hero, one row per hero named by its id
/// (cloned from roleInfo/rolelist/item), and the selected hero's name. The return button closes it
/// through UIRoleMgr, back to the main menu.
/// </summary>
public class UIRole : UIBase
{
    private UIGrid grid;
    private GameObject itemTemplate;
    private UILabel lblName;
    private UILabel lblCombat;

    /// <summary>
    /// The hero shown; 0 before any is selected.
    /// </summary>
    public int curRoleID;

    private void Awake()
    {
        base.Awake();
        grid = transform.Find("roleInfo/rolelist/down_scrollview/down_grid").GetComponent<UIGrid>();
        itemTemplate = transform.Find("roleInfo/rolelist/item").gameObject;
        lblName = transform.Find("roleInfo/lblName").GetComponent<UILabel>();
        lblCombat = transform.Find("roleInfo/lblCombat").GetComponent<UILabel>();
        UIEventListener.Get(transform.Find("btnReturn").gameObject).onClick = OnClickReturn;
    }

    private void Start()
    {
        base.Start();
        OnToggleType();
        if (curRoleID == 0)
        {
            string equipRow = RoleMgr.Instance.GetEquipRole().GetConfigID().ToString();
            OnClickShow(grid.transform.Find(equipRow).gameObject);
        }
    }

    /// <summary>
    /// Fills the list with every hero, equipped first, then owned, then the rest (as the bag
    /// sorts them). Rows already there are reused.
    /// </summary>
    public void OnToggleType()
    {
        List<PlayerDataComp> roles = new List<PlayerDataComp>();
        List<ActorDataComp> all = RoleMgr.Instance.GetTotalRole();
        for (int i = 0; i < all.Count; i++)
        {
            roles.Add((PlayerDataComp)all[i]);
        }
        roles = UIBagCommonMgr.CompareRoles(roles);

        for (int i = 0; i < roles.Count; i++)
        {
            PlayerAttr attr = roles[i].GetPlayerConfigAttr();
            Transform row = grid.transform.Find(attr.id.ToString());
            if (row == null)
            {
                GameObject item = NGUITools.AddChild(grid.gameObject, itemTemplate);
                item.name = attr.id.ToString();
                item.SetActive(true);
                UIEventListener.Get(item).onClick = OnClickShow;
                row = item.transform;
            }
            row.SetSiblingIndex(i);
            row.Find("lblName").GetComponent<UILabel>().text = attr.heroName;
        }
        grid.Reposition();
    }

    /// <summary>
    /// Shows the hero of the clicked row (rows are named by hero id).
    /// </summary>
    public void OnClickShow(GameObject go)
    {
        curRoleID = int.Parse(go.name);
        PlayerDataComp role = RoleMgr.Instance.GetRole(curRoleID);
        lblName.text = role.GetPlayerConfigAttr().heroName;
        lblCombat.text = role.GetCombat().ToString();
    }

    void OnClickReturn(GameObject go)
    {
        UIRoleMgr.Instance.CloseRole();
    }
}
