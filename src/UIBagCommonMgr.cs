/*
 * Drives the shared bag view that lists either heroes or one category of guns. A load through
 * UIManager ends in OnLoadBagCommon, which stores the UIBagCommon, hooks equip and purchase events
 * and fills the view through RefreshUI. RefreshUI fetches the full list for curType and sorts it,
 * and while the view exists the sort helpers append the ordered IDs to dataSortBefore.
 * RefreshUINotSort later rebuilds fresh data in that stored order, so equipping or buying does not
 * reshuffle the grid. isExist marks a load in progress or an open view, and CloseSelf clears the
 * lists, unhooks events and resets it.
 */
using System;
using System.Collections.Generic;
using LuaInterface;

public class UIBagCommonMgr
{
    /// <summary>
    /// Created on first access to Instance; the static sort helpers also read it through this
    /// field.
    /// </summary>
    static UIBagCommonMgr instance;
    UIBagCommon bagCommon;
    Action OnLoadFinish;
    ShowType curType;
    /// <summary>
    /// Replaced wholesale by RefreshUI, but refilled in place by RefreshUINotSort before it goes to
    /// the grid.
    /// </summary>
    List<ActorDataComp> datas = new List<ActorDataComp>();
    /// <summary>
    /// Weapon IDs or role config IDs in displayed order. It is only appended to, so every re-sort
    /// must be preceded by a Clear or the IDs would appear twice.
    /// </summary>
    List<int> dataSortBefore = new List<int>();
    /// <summary>
    /// True from the start of a load until CloseSelf, even while bagCommon is still null.
    /// </summary>
    bool isExist = false;

    public UIBagCommonMgr() { }

    public static UIBagCommonMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIBagCommonMgr();
            }
            return instance;
        }
    }

    /// <summary>
    /// A call made while a load is pending or the view is open is ignored, and its finish callback
    /// never runs.
    /// </summary>
    public void LoadUI(Action finish, ShowType type)
    {
        if (isExist)
        {
            return;
        }
        isExist = true;
        OnLoadFinish = finish;
        curType = type;
        UIManager.Instance.LoadUI("UI/Prefab/BagCommon", OnLoadBagCommon);
    }

    public void LoadUIFromRight(ShowType type)
    {
        if (type != ShowType.Role)
        {
            // ShowType is cast to GunType by integer value, so a category is refused when
            // isModelGunType reports it for the current level type.
            if (GunMgr.Instance.isModelGunType(UILevelCommonMgr.Instance.curType, (GunMgr.GunType)type))
            {
                return;
            }
        }
       
        // If the view is already open, it only switches category; the lists are cleared first
        // because sorting appends to dataSortBefore. While it is still loading, OnLoadBagCommon
        // shows the category set here.
        if (isExist)
        {
            curType = type;
            datas.Clear();
            dataSortBefore.Clear();
            if (bagCommon != null)
                RefreshUI();
        }
        else
        {
            isExist = true;
            // A finish callback of an earlier LoadUI is not run again for this load.
            OnLoadFinish = null;
            curType = type;
            UIManager.Instance.LoadUI("UI/Prefab/BagCommon", OnLoadBagCommon);
        }
    }

    /// <summary>
    /// The finish callback runs before listeners are hooked and before the first RefreshUI. If obj
    /// is not a UIBagCommon, bagCommon becomes null.
    /// </summary>
    void OnLoadBagCommon(UIBase obj)
    {
        bagCommon = obj as UIBagCommon;
        if (OnLoadFinish != null)
        {
            OnLoadFinish();
        }
        AddListener();
        RefreshUI();
    }

    void AddListener()
    {
        // Each subscription here has a matching removal in RemoveListener; adding twice without
        // removing would run the handlers twice per event.
        UIBagCommonItem.DressPresentWeapon += RefreshAll;
        Messenger.AddListener<int, bool>("MSG_BUY_CALLBACK", OnBuyCallBack);
        Messenger.AddListener<bool>("MSG_CONSUME_UPDATE", OnEquipGun);
    }

    void RemoveListener()
    {       
        UIBagCommonItem.DressPresentWeapon -= RefreshAll;
        Messenger.RemoveListener<int, bool>("MSG_BUY_CALLBACK", OnBuyCallBack);
        Messenger.RemoveListener<bool>("MSG_CONSUME_UPDATE", OnEquipGun);
    }

    /// <summary>
    /// After equipping, the combat figure is pushed to the screen of the current level type. Level
    /// types not listed in RefreshLevelCombat only get RefreshFromBagCommon.
    /// </summary>
    void RefreshAll()
    {
        RefreshUINotSort();
        UILevelCommonMgr.Instance.RefreshFromBagCommon();
        RefreshLevelCombat();
    }

    /// <summary>
    /// Pushes the combat figure of the equipped guns to the screen of the current level type.
    /// </summary>
    public void RefreshLevelCombat()
    {
        if (UILevelCommonMgr.Instance.curType == LevelType.Level_Normal_Type)
        {
            UIStoryLevelMgr.Instance.RefreshCombat();
        }
        else if (UILevelCommonMgr.Instance.curType == LevelType.Level_Endless_Type)
        {
            EndlessMgr.Instance.RefreshCombat();
        }
        else if (UILevelCommonMgr.Instance.curType == LevelType.Level_Boss_type)
        {
            UIBossChallengeMgr.Instance.RefreshCombat();
        }
        else if (UILevelCommonMgr.Instance.curType == LevelType.Level_PVP_Type || UILevelCommonMgr.Instance.curType == LevelType.Level_Melee_type || UILevelCommonMgr.Instance.curType == LevelType.Level_GunKing_type)
        {
            UIPVPMgr.Instance.RefreshCombat();
        }
    }

    /// <summary>
    /// Only a successful consume update refreshes the view, keeping the stored order.
    /// </summary>
    void OnEquipGun(bool result)
    {
        if (result)
        {
            RefreshUINotSort();
            UILevelCommonMgr.Instance.RefreshFromBagCommon();
        }
    }

    void OnBuyCallBack(int goodsID, bool result)
    {
        // A successful purchase refreshes the view unless the goods ID is 9 or 26.
        if (result && goodsID != 9 && goodsID != 26)
        {
            RefreshUINotSort();
        }
    }

    public void CloseSelf()
    {
        if (bagCommon != null)
        {
            datas.Clear();
            dataSortBefore.Clear();
            // Handlers are unhooked before bagCommon is cleared, because RefreshUINotSort
            // dereferences bagCommon.
            RemoveListener();
            bagCommon.Close(20);
            bagCommon = null;
        }
        // Reset even when no view was stored, so a later LoadUI is accepted again.
        isExist = false;
    }

    /// <summary>
    /// Looks up current data for each stored ID without sorting. Example: with dataSortBefore [5,
    /// 2], the grid receives fresh data for 5 then 2, even if their combat values have since
    /// changed. If no sort has filled the list, the grid gets an empty list.
    /// </summary>
    public void RefreshUINotSort()
    {
        datas.Clear();
        switch (curType)
        {
            case ShowType.Role:
                for (int i = 0; i < dataSortBefore.Count; i++)
                {
                    datas.Add(RoleMgr.Instance.GetRoleActorData(dataSortBefore[i]));
                }
                break;
            case ShowType.Regular:
                for (int i = 0; i < dataSortBefore.Count; i++)
                {
                    datas.Add(GunMgr.Instance.GetGunActorData(dataSortBefore[i]));
                }
                break;
            case ShowType.Gravity:
                for (int i = 0; i < dataSortBefore.Count; i++)
                {
                    datas.Add(GunMgr.Instance.GetGunActorData(dataSortBefore[i]));
                }
                break;
            case ShowType.Experiment:
                for (int i = 0; i < dataSortBefore.Count; i++)
                {
                    datas.Add(GunMgr.Instance.GetGunActorData(dataSortBefore[i]));
                }
                break;
            case ShowType.Sniper:
                for (int i = 0; i < dataSortBefore.Count; i++)
                {
                    datas.Add(GunMgr.Instance.GetGunActorData(dataSortBefore[i]));
                }
                break;
            default:
                Debugger.LogError("Enter a correct type, please");
                break;
        }
        bagCommon.RefreshGridDatas(datas);
    }

    /// <summary>
    /// Both lists are cleared first, because RefreshUI's sort appends new IDs to dataSortBefore.
    /// </summary>
    public void RefreshTypeUI(ShowType type)
    {
        curType = type;
        datas.Clear();
        dataSortBefore.Clear();
        RefreshUI();
    }

    /// <summary>
    /// Requires bagCommon to be set. Each case replaces datas with a sorted copy and then fills the
    /// scroll view.
    /// </summary>
    public void RefreshUI()
    {
        switch (curType)
        {
            case ShowType.Role:
                datas = RoleMgr.Instance.GetTotalRole();
                datas = SortRoles(datas);
                bagCommon.lblTitle.text = "角色库";
                // The hero page shows its title, not the gun category tabs.
                bagCommon.lblTitle.gameObject.SetActive(true);
                bagCommon.up_grid.gameObject.SetActive(false);
                break;
            // Assault guns show the title like heroes do, while the other three gun categories
            // hide it and show the category tabs.
            case ShowType.Regular:
                datas = GunMgr.Instance.GetTotalGunFromAll(GunMgr.GunType.Regula);             
                datas = SortWeapons(datas);
                bagCommon.lblTitle.text = "突击枪";
                bagCommon.lblTitle.gameObject.SetActive(true);                
                bagCommon.up_grid.gameObject.SetActive(false);
                break;
            case ShowType.Gravity:
                datas = GunMgr.Instance.GetTotalGunFromAll(GunMgr.GunType.Gravity);               
                datas = SortWeapons(datas);
                bagCommon.lblTitle.text = "重型枪";
                bagCommon.lblTitle.gameObject.SetActive(false);
                bagCommon.up_grid.gameObject.SetActive(true);
                RepositionUpGrid(curType);
                break;
            case ShowType.Experiment:
                datas = GunMgr.Instance.GetTotalGunFromAll(GunMgr.GunType.Experiment);
                datas = SortWeapons(datas);
                bagCommon.lblTitle.text = "科幻枪";
                bagCommon.lblTitle.gameObject.SetActive(false);
                bagCommon.up_grid.gameObject.SetActive(true);
                RepositionUpGrid(curType);
                break;
            case ShowType.Sniper:
                datas = GunMgr.Instance.GetTotalGunFromAll(GunMgr.GunType.Sniper);
                datas = SortWeapons(datas);
                bagCommon.lblTitle.text = "狙击枪";
                bagCommon.lblTitle.gameObject.SetActive(false);
                bagCommon.up_grid.gameObject.SetActive(true);
                RepositionUpGrid(curType);
                break;
            default:
                Debugger.LogError("Enter a correct type, please");
                break;
        }
        bagCommon.RefreshScrollView(datas);
    }

    /// <summary>
    /// Each tab's GameObject name must parse as an integer GunType; otherwise int.Parse throws.
    /// Tabs whose type isModelGunType reports for the current level type are hidden. The tab whose
    /// value equals the ShowType value gets startsActive; for example, Gravity (2) marks the tab
    /// named 2.
    /// </summary>
    public void RepositionUpGrid(ShowType type)
    {
        for (int i = 0; i < bagCommon.gunTypeList.Count; i++)
        {
            GunMgr.GunType gunType = (GunMgr.GunType)int.Parse(bagCommon.gunTypeList[i].transform.name);
            if (GunMgr.Instance.isModelGunType(UILevelCommonMgr.Instance.curType, gunType))
            {
                bagCommon.gunTypeList[i].gameObject.SetActive(false);             
            }
            else
            {
                bagCommon.gunTypeList[i].gameObject.SetActive(true);               
            }
            if ((int)type == (int)gunType)
            {
                bagCommon.gunTypeList[i].startsActive = true;
            }
            else
            {
                bagCommon.gunTypeList[i].startsActive = false;
            }
        }
        bagCommon.up_grid.Reposition();
    }

    /// <summary>
    /// Maps weapon IDs to entries, orders the configs with UIStorage.OrderWeapon and rebuilds the
    /// list in that order. A duplicate WeaponID makes Dictionary.Add throw. Every entry is cast to
    /// GunData.
    /// </summary>
    public static List<ActorDataComp> SortWeapons(List<ActorDataComp> list)
    {
        Dictionary<int, ActorDataComp> datasDic = new Dictionary<int, ActorDataComp>();
        List<WeaponConfig> needSortList = new List<WeaponConfig>();
        List<ActorDataComp> result = new List<ActorDataComp>();

        for (int i = 0; i < list.Count; i++)
        {
            GunData gunData = list[i] as GunData;
            datasDic.Add(gunData.WeaponID, list[i]);
            needSortList.Add(gunData.WeaponConfig);
        }
   
        needSortList = UIStorage.OrderWeapon(needSortList);
        for (int i = 0; i < needSortList.Count; i++)
        {
            result.Add(datasDic[needSortList[i].id]);
        }
        // IDs are recorded only while the view exists, so sorting for other callers leaves
        // dataSortBefore untouched.
        if (instance.bagCommon != null)
        {
            for (int i = 0; i < needSortList.Count; i++)
            {
                instance.dataSortBefore.Add(needSortList[i].id);
            }
        }
       
        return result;
    }

    /// <summary>
    /// Keyed by role config id, so two entries with the same id make Dictionary.Add throw. The
    /// order comes from CompareRoles.
    /// </summary>
    public static List<ActorDataComp> SortRoles(List<ActorDataComp> list)
    {
        Dictionary<int, ActorDataComp> datasDic = new Dictionary<int, ActorDataComp>();
        List<PlayerDataComp> needSortList = new List<PlayerDataComp>();
        List<ActorDataComp> result = new List<ActorDataComp>();

        for (int i = 0; i < list.Count; i++)
        {
            PlayerDataComp playerData = list[i] as PlayerDataComp;
            datasDic.Add(playerData.GetPlayerConfigAttr().id, list[i]);
            needSortList.Add(playerData);
        }
        needSortList = CompareRoles(needSortList);

        for (int i = 0; i < needSortList.Count; i++)
        {
            result.Add(datasDic[needSortList[i].GetPlayerConfigAttr().id]);
        }
        if (instance.bagCommon != null)
        {
            for (int i = 0; i < needSortList.Count; i++)
            {
                instance.dataSortBefore.Add(needSortList[i].GetPlayerConfigAttr().id);
            }
        }

        return result;
    }

    #region 角色排序
    /// <summary>
    /// 角色排序：
    /// 1.已装备的放在最前面，拥有的角色放第二，未拥有的放最后；
    /// 2.拥有的和未拥有的各自按战斗力从高到低排序；
    /// </summary>
    /// <param name="needSortList"></param>
    /// <returns></returns>
    public static List<PlayerDataComp> CompareRoles(List<PlayerDataComp> needSortList)
    {
        // The passed list is modified: the equipped and owned roles are removed from it, and what
        // remains is the unowned roles.
        List<PlayerDataComp> result = new List<PlayerDataComp>();
        List<PlayerDataComp> soldierList = new List<PlayerDataComp>();
       
        // Scans from the end and stops at the first match, so at most one equipped role is placed
        // first. It is the last equipped one in list order.
        for (int i = needSortList.Count - 1; i >= 0; i--)
        {
            if (RoleMgr.Instance.isEquipRole(needSortList[i].GetPlayerConfigAttr().id))
            {
                result.Add(needSortList[i]);
                needSortList.RemoveAt(i);
                break;
            }
        }
        
        for (int i = needSortList.Count - 1; i >= 0; i--)
        {
            if (RoleMgr.Instance.HaveRole(needSortList[i].GetPlayerConfigAttr().id))
            {
                soldierList.Add(needSortList[i]);
                needSortList.RemoveAt(i);
            }
        }
        // List.Sort is not stable, so roles with equal combat can come out in any relative order.
        soldierList.Sort((left, right) => CompareFight(left ,right));
        needSortList.Sort((left, right) => CompareFight(left ,right));
        for (int i = 0; i < soldierList.Count; i++)
        {
            result.Add(soldierList[i]);
        }
        for (int i = 0; i < needSortList.Count; i++)
        {
            result.Add(needSortList[i]);
        }
        return result;
    }
    /// <summary>
    /// Sorts by combat in descending order. For example, combat 500 against 300 returns -1, so the
    /// 500 role comes first; equal values return 0.
    /// </summary>
    public static int CompareFight(PlayerDataComp left , PlayerDataComp right)
    {
        if(left.GetCombat()>right.GetCombat())
        {
            return -1;
        }
        if(left.GetCombat()<right.GetCombat())
        {
            return 1;
        }
        return 0;
    }
    #endregion

    /// <summary>
    /// The integer values (Role 0 through Sniper 4) are also compared against GunMgr.GunType values
    /// and cast to them elsewhere in this class.
    /// </summary>
    public enum ShowType
    {
        Role,
        Regular,
        Gravity,
        Experiment,
        Sniper
    }
}
