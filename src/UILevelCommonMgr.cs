/*
 * Opens the shared level-preparation panel for a level type and id as a lazily created singleton,
 * then fills it once the UI manager's load calls back. LoadUI stores the type, level and a
 * completion callback. OnLoadLevelCommon keeps the panel and refreshes its sections by level type.
 * It also wires the four weapon-slot clicks and two message listeners, and sets each slot's
 * overlays from the two backpacks. Close drops the panel, clears the open flag so LoadUI works
 * again, and removes the listeners; the other public methods use the stored panel, so they need it
 * loaded and not yet closed.
 */
using UnityEngine;

public class UILevelCommonMgr
{
    /// <summary>
    /// Created on first access through Instance.
    /// </summary>
    private static UILevelCommonMgr instance;
    private UILevelCommon common;
    /// <summary>
    /// Set as soon as loading starts, so a second LoadUI made while the asynchronous load is still
    /// pending is also ignored.
    /// </summary>
    private bool isExist;
    private int curLevel;
    /// <summary>
    /// Invoked inside OnLoadLevelCommon before any section of the panel is refreshed.
    /// </summary>
    public System.Action LoadFinish = null;

    public static UILevelCommonMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UILevelCommonMgr();
            }
            return instance;
        }
    }

    public LevelType curType { get; private set; }
    public void LoadUI(LevelType type, int levelID, System.Action finish = null)
    {
        // An ignored call does not replace LoadFinish, so the callback passed to it is never run.
        if (isExist)
            return;
        isExist = true;
        LoadFinish = finish;
        curLevel = levelID;
        curType = type;
        UIManager.Instance.LoadUI("UI/Prefab/StoryCommon", OnLoadLevelCommon);
    }

    void OnLoadLevelCommon(UIBase obj)
    {
        // Cast with as, and common is used directly afterwards, so the loaded prefab must carry a
        // UILevelCommon.
        common = obj as UILevelCommon;
        if (LoadFinish != null)
            LoadFinish();
        common.RefreshRoleInfo();
        common.RefreshWeaponInfo();
        if (curType == LevelType.Level_Normal_Type)
        {
            common.RefreshTaskInfo(curLevel);
            common.RefreshRewardInfo(curLevel);
            RefreshVIPState();
            common.NeedShowFight(curLevel); //是否是商店战斗，且物品是开启的需要显示战斗按钮
            Messenger.Broadcast<string>("MSG_LOAD_LEVEL_FINISH", "MSG_LOAD_LEVEL_FINISH");
        }
        else if (curType == LevelType.Level_PVP_Type || curType == LevelType.Level_Melee_type || curType == LevelType.Level_GunKing_type)
        {

            // PVP, melee and gun-king levels share the PVP task and level reward display, and also
            // swap the start button sprite.
            common.RefreshPVPTask(curLevel);
            common.RefreshRewardInfo(curLevel);
            common.sprStart.spriteName = "kaishipipei";
        }
        else if(curType == LevelType.Level_Endless_Type || curType == LevelType.Level_Boss_type || curType == LevelType.Level_Treasure_Type)
        {
            common.RefreshPVPTask(curLevel);
            common.RefreshRewardInfo(curLevel);
        }else if (curType == LevelType.Level_Weapon_Master)
        {
            // Weapon-master levels show the PVP task, but a fixed reward text replaces the
            // per-level reward list.
            common.RefreshPVPTask(curLevel);
            string award = "武器大师模式下根据击杀数掉落奖励";
            common.RefreshStringReward(award);
        }
        // Clicks land on each slot's parent object, whose name picks the backpack in
        // ShowWeaponStorage.
        for (int j = 0; j < 4; j++)
        {
            UIEventListener.Get(common.forbidUsing[j].transform.parent.gameObject).onClick = ShowWeaponStorage;
        }
        // Registered on every load; Close removes the same handlers.
        AddListener();
        int[] lockGunArray = GunMgr.Instance.GetLockGunArray((int)curType);
        // slot is i * 2 + j, so backpack index 1 with place 0 fills slot 2.
        int slot = 0;
        for (int i = 0; i < 2; i++)
        {
            for (int j = 0; j < 2; j++)
            {
                GunData gData = GunMgr.Instance.GetEquipBagGun((GunMgr.BackpackId)i, (GunMgr.GunpLace)j);
                // Every overlay for the slot is hidden first, so the branches below only switch on
                // what applies.
                common.forbidUsing[slot].SetActive(false);
                common.subItems[slot].gameObject.SetActive(false);
                common.forbidUsingTaboo[slot].SetActive(false);
                common.forbidUsingHint[slot].gameObject.SetActive(false);

                common.changeItems[slot].SetActive(false);
                string lockInfo;
                if (GunMgr.Instance.isBackpackUnlocked((GunMgr.BackpackId)i, out lockInfo))
                {
                    if (gData.WeaponConfig != null)
                    {
                        common.subItems[slot].gameObject.SetActive(true);

                        // An equipped gun whose type is restricted for this level type gets the
                        // forbidden overlays; any other equipped gun gets the change button.
                        if (GunMgr.Instance.isModelGunType(curType, (GunMgr.GunType)gData.WeaponConfig.weaponType))
                        {
                            common.forbidUsing[slot].SetActive(true);
                            common.forbidUsingTaboo[slot].SetActive(true);
                        }
                        else
                        {
                            common.changeItems[slot].SetActive(true);
                        }
                    }
                    else
                    {
                        // An empty slot in an unlocked backpack is marked forbidden when the
                        // Experiment type is restricted for this level type.
                        if (GunMgr.Instance.isModelGunType(curType, GunMgr.GunType.Experiment))
                        {
                            common.forbidUsing[slot].SetActive(true);
                            common.forbidUsingTaboo[slot].SetActive(true);
                        }
                    }
                }
                else
                {
                    // For a locked backpack, the text returned through lockInfo is shown on the
                    // slot.
                    common.forbidUsing[slot].SetActive(true);
                    common.forbidUsingHint[slot].gameObject.SetActive(true);
                    common.forbidUsingHint[slot].text = lockInfo;
                }
                slot += 1;
            }
        }
    }

    /// <summary>
    /// weaponType1 and weaponType3 open the bag on the Regular tab. weaponType2 and weaponType4
    /// open it on the tab given by the equipped subgroup gun's weaponType, or on Gravity when that
    /// slot is empty. Any other name switches no backpack but still refreshes.
    /// </summary>
    void ShowWeaponStorage(GameObject go)
    {
        GunData gData;
        string itemName = go.name;
        switch (itemName)
        {
            case "weaponType1":
                GunMgr.Instance.ReplaceBackpack(GunMgr.BackpackId.B_No1);
                UIBagCommonMgr.Instance.LoadUIFromRight(UIBagCommonMgr.ShowType.Regular);
                break;
            case "weaponType2":
                GunMgr.Instance.ReplaceBackpack(GunMgr.BackpackId.B_No1);
                gData = GunMgr.Instance.GetEquipBagGun(GunMgr.BackpackId.B_No1, GunMgr.GunpLace.E_SubgroupGun);
                if (gData.WeaponConfig != null)
                {
                    // The gun's weaponType number is used directly as the ShowType value.
                    UIBagCommonMgr.Instance.LoadUIFromRight((UIBagCommonMgr.ShowType)gData.WeaponConfig.weaponType);
                }
                else
                {
                    UIBagCommonMgr.Instance.LoadUIFromRight(UIBagCommonMgr.ShowType.Gravity);
                }
                break;
            case "weaponType3":
                GunMgr.Instance.ReplaceBackpack(GunMgr.BackpackId.B_No2);
                UIBagCommonMgr.Instance.LoadUIFromRight(UIBagCommonMgr.ShowType.Regular);
                break;
            case "weaponType4":
                GunMgr.Instance.ReplaceBackpack(GunMgr.BackpackId.B_No2);
                gData = GunMgr.Instance.GetEquipBagGun(GunMgr.BackpackId.B_No2, GunMgr.GunpLace.E_SubgroupGun);
                if (gData.WeaponConfig != null)
                {
                    UIBagCommonMgr.Instance.LoadUIFromRight((UIBagCommonMgr.ShowType)gData.WeaponConfig.weaponType);
                }
                else
                {
                    UIBagCommonMgr.Instance.LoadUIFromRight(UIBagCommonMgr.ShowType.Gravity);
                }
                break;
        }
        // A backpack switched to may have got the starter gun, and its guns make another combat.
        common.RefreshWeaponInfo();
        UIBagCommonMgr.Instance.RefreshLevelCombat();
    }

    public void Close()
    {
        if (common != null)
        {
            common.Close(20);
            // Clearing common lets Close run again safely, since the panel is only closed while
            // one is held.
            common = null;
        }
        // Runs even when no panel was loaded, so LoadUI is always re-enabled.
        isExist = false;
        RemoveListener();
    }

    //监听关联
    private void AddListener()
    {
        Messenger.AddListener("MSG_DATA_UPDATE", RefreshVIPState);
        Messenger.AddListener<bool>("MSG_CONSUME_UPDATE", OnEquipGun);
    }

    private void RemoveListener()
    {
        Messenger.RemoveListener("MSG_DATA_UPDATE", RefreshVIPState);
        Messenger.RemoveListener<bool>("MSG_CONSUME_UPDATE", OnEquipGun);
    }

    //购买武器确认后，且装备成功的情况下，刷新武器栏
    void OnEquipGun(bool result)
    {
        if (result)
        {
            // Only a successful equip redraws the weapon slots.
            common.RefreshWeaponInfo();
        }
    }

    void RefreshVIPState()
    {
        // The listener fires for every level type, but only normal levels have VIP widgets; VIP
        // and getVIP are always set to opposite states.
        if (curType == LevelType.Level_Normal_Type)
        {
            common.VIP.SetActive(!UserMgr.Instance.IsVIP());
            common.getVIP.SetActive(UserMgr.Instance.IsVIP());
        }
    }

    /// <summary>
    /// 刷新关卡
    /// </summary>
    /// <param name="levelID"></param>
    public void RefreshUIOfNormal(int levelID)
    {
        // Updating curLevel also makes a later RefreshFromBagCommon use the new level id.
        curLevel = levelID;
        common.RefreshTaskInfo(curLevel);
        common.RefreshRewardInfo(curLevel);
        common.NeedShowFight(curLevel);
    }

    /// <summary>
    /// 刷新PVP
    /// </summary>
    /// <param name="levelID"></param>
    public void RefreshUIOfPVP(int levelID)
    {
        curLevel = levelID;
        common.RefreshPVPTask(curLevel);
        // Rewards are refreshed only when the match type is neither Robot nor Master.
        if (MatchDataMgr.Instance.GetMatchType() != MatchDataMgr.MatchType.Robot &&
           MatchDataMgr.Instance.GetMatchType() != MatchDataMgr.MatchType.Master)
        {
            common.RefreshRewardInfo(curLevel);
        }
    }

    //从背包界面返回时刷新界面
    public void RefreshFromBagCommon()
    {
        common.RefreshWeaponInfo();
        common.RefreshRoleInfo();
        // The fight button check applies only to normal levels, matching OnLoadLevelCommon.
        if (curType == LevelType.Level_Normal_Type)
        {
            common.NeedShowFight(curLevel);
        }
    }

    /// <summary>
    /// 刷新挑战赛
    /// </summary>
    /// <param name="levelID"></param>
    public void RefreshUIOfChallenge(int levelID)
    {
        curLevel = levelID;
        // Challenge levels refresh both the normal task info and the PVP task for the same id.
        common.RefreshTaskInfo(curLevel);
        common.RefreshRewardInfo(curLevel);
        common.RefreshPVPTask(levelID);
    }

    /// <summary>
    /// 刷新追缉帮派（无限弹药）
    /// </summary>
    /// <param name="levelID"></param>
    public void RefreshUIOfArder(int levelID)
    {
        // Only the task and reward sections change; weapon and role info stay as they were.
        curLevel = levelID;
        common.RefreshTaskInfo(curLevel);
        common.RefreshRewardInfo(curLevel);
    }

    public void ShowLockInfo(string lockInfo)
    {
        // A null or empty lockInfo shows the start button and clears the label; any text hides the
        // button and shows that text instead.
        if (string.IsNullOrEmpty(lockInfo))
        {
            common.btnStart.SetActive(true);
            common.lblForBtn.text = string.Empty;
        }
        else
        {
            common.btnStart.SetActive(false);
            common.lblForBtn.text = lockInfo;
        }
    }

    //关闭界面时关闭所有Toggle
    public void CloseToggles()
    {
        for (int j = 0; j < 4; j++)
        {
            // Toggles are reached through the same slot parents that received click handlers in
            // OnLoadLevelCommon.
            common.forbidUsing[j].transform.parent.GetComponent<UIToggle>().Set(false, true);
        }
    }

    /// <summary>
    /// 金币加载文本时不允许点击左侧弹出物品栏
    /// </summary>
    public void SetForbidClick(bool state)
    {
        // true activates the forbidClick object and false hides it.
        common.forbidClick.SetActive(state);
    }
}
