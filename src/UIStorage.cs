/*
 * Drives the weapon storage screen. A row of type tabs filters a pooled, sorted list of gun items,
 * and picking an item fills a detail panel with the rotating 3D model, stats, stars and the buy,
 * craft, level-up or advance controls that fit the gun. InitComp looks up every widget by
 * hierarchy path once in Awake and wires the clicks. OnToggleType builds the list through
 * OrderWeapon and createDownItems, and createDownItems then reselects an item through OnClickShow.
 * Most actions that change data call OnDataUpdate, which replays the active tab with forbid set so
 * the list refreshes while the shown weapon stays selected. Purchases pushed to BuyMgr return
 * through the MSG_BUY_CALLBACK message and apply to buyWeaponID.
 */
using System.Collections.Generic;
using Debugger = LuaInterface.Debugger;
using DG.Tweening;
using UnityEngine;

public class UIStorage : UIBase
{

    private UIButton levelup;
    private UIButton levelupRMB;
    private UIButton advance;
    private UIButton advanceRMB;
    private UIButton btnClose;
    private UIButton btnRMBPremium;
    private UIButton weaponCreate;
    private UIButton buy;
    private UIButton btnPieceGet;
    private UIScrollView scrollView;
    private UIToggle itemToggle;
    /// <summary>
    /// Type tabs under "up_grid", in child order. OnToggleType parses each tab's object name as a
    /// weapon type, and OnEquipSubgroupGun indexes this array by weapon type, so index and name
    /// must agree.
    /// </summary>
    private UIToggle[] weapons;
    private UIGrid itemGrid;
    private UIPanel m_panel;
    private UILabel m_nameT; private UILabel lblLevel;
    private UISprite bg_Level;

    private UILabel lblName;
    private UILabel lblAdvanceDiamondNum;

    private UILabel fightValue;
    private UILabel upPrice;

    private UILabel subTitleOne;
    private UILabel subTitleTwo;
    private UILabel lblGunDiscribe;

    /// <summary>
    /// Per attribute row under info/attr: current value, change at the next level, and maximum
    /// value. The detail code writes indexes 0 to 4 (fire power, magazine, crit, fire rate,
    /// reload), so the attr node needs at least five rows.
    /// </summary>
    private UILabel[] attrLabel;
    private UILabel[] attrLabel2;
    private UILabel[] attrLabel3;
    private UILabel m_AdvancedGoldNumT;

    private UILabel m_notSaleDes;
    private UISprite max;
    private UISprite gold;
    private UISprite diamond;
    private UISprite RMB;
    /// <summary>
    /// Star sprites of the detail panel, taken from the "Stars" node starting at its third child.
    /// </summary>
    private UISprite[] stars;
    [HideInInspector] public UIToggle m_bBag1;
    [HideInInspector] public UIToggle m_bBag2;


    private GameObject afterBuy;
    private GameObject objAttr;
    private GameObject objPrice;
    private GameObject objMat;
    private GameObject btnGotoLottery;

    private GameObject forbidSell;
    private GameObject describe;
    private GameObject btnAdvanceDiamond;

    private GameObject m_InfoCloseB;
    private GameObject m_Info;
    private GameObject m_down_scrollview;

    /// <summary>
    /// Weapon configs in the order the list items show them; item i of itemList displays weapon[i].
    /// </summary>
    private List<WeaponConfig> weapon;
    private List<UIToggle> itemList;
    /// <summary>
    /// IDs in the order of the last full sort. OnToggleType uses them to rebuild the same order
    /// when the tab does not change, so items keep their places after an upgrade changes combat
    /// power.
    /// </summary>
    private List<int> weaponsSorted = new List<int>();

    private UITop uitop;
    private Transform dragWeapon;
    private Transform gunParent;

    private UIGun uiGun;
    private PremiumSucc succ;

    /// <summary>
    /// Starts at -1, which matches no tab type, so the first OnToggleType call always sorts the
    /// list and resets the scroll position.
    /// </summary>
    private int lastType = -1;
    /// <summary>
    /// ID string of the weapon just dressed from the list. When it is not empty, the next forced
    /// refresh selects that item, then clears the string.
    /// </summary>
    private string DressWeaponName = string.Empty;
    /// <summary>
    /// ID string of the weapon shown in the detail panel, set by OnClickShow. Buttons parse it with
    /// Int32.Parse, so a weapon must be shown before they are used.
    /// </summary>
    private string weaponName = string.Empty;
    /// <summary>
    /// Weapon ID saved when a paid upgrade is pushed. OnBuyCallBack applies the result to this gun,
    /// not to the gun shown when the purchase completes.
    /// </summary>
    private int buyWeaponID;

    private object weaponIntro;
    /// <summary>
    /// False makes the next OnToggleType call skip its click sound and skip the switch back to the
    /// list view, so code-driven refreshes stay silent.
    /// </summary>
    private bool firstSubTypeclick = false;
    private bool firstShowclick = false;
    /// <summary>
    /// When true, the next OnToggleType keeps the current view, and createDownItems reselects the
    /// remembered weapon instead of the first item. createDownItems clears it again.
    /// </summary>
    private bool forbid = false;
    /// <summary>
    /// Set when the tab type changes, so createDownItems resets the scroll view to the top.
    /// </summary>
    private bool needRePos = false;
    private bool isRefresh = false;

    /// <summary>
    /// First renderer of the shown model that has neither an Animator nor a ParticleSystem. Update
    /// uses its bounds centre as the pivot when it turns the model.
    /// </summary>
    private Renderer curGunRenderer;

    public UiStorageItem m_EquipMainGun;
    public UiStorageItem m_EquipSubgroupGun;

    public UIStorage()
    { }

    private void Awake()
    {
        // The base setup runs first, then InitComp resolves and wires every widget before Start
        // uses uitop and succ.
        base.Awake();

        InitComp();
    }

    private void Start()
    {
        base.Start();

        // uitop.Awake is called here directly so the top bar is set up before its return handler
        // is attached.
        uitop.Awake();
        uitop.SetReturn(Return);

        succ.gameObject.SetActive(false);
    }
    private void OnEnable()
    {
        // Each listener added here is removed in OnDisable with the same signature, so a hidden
        // screen gets no updates and no handler is added twice.
        Messenger.AddListener<bool>("MSG_CONSUME_UPDATE", OnDataUpdate);
        Messenger.AddListener<int, bool>("MSG_BUY_CALLBACK", OnBuyCallBack);
    }

    private void OnDisable()
    {
        Messenger.RemoveListener<bool>("MSG_CONSUME_UPDATE", OnDataUpdate);
        Messenger.RemoveListener<int, bool>("MSG_BUY_CALLBACK", OnBuyCallBack);

        // Cancels the timer entry stored under weaponIntro, if any. The null check on
        // Timer.Instance covers the case where the timer object is already destroyed.
        if (weaponIntro != null && Timer.Instance != null)
        {
            Timer.Instance.Remove(weaponIntro);
        }
    }

    private void Update()
    {
        if (uiGun != null && uiGun.CurGunModel != null && curGunRenderer != null)
        {
            // Turns the model 0.7 degrees per frame around the world up axis through its visual
            // centre, so speed follows frame rate: at 60 fps that is 42 degrees per second.
            uiGun.CurGunModel.transform.RotateAround(curGunRenderer.bounds.center, Vector3.up, 0.7f);
        }
    }

    /// <summary>
    /// 初始化所有组件.
    /// </summary>
    private void InitComp()
    {
        objAttr = transform.Find("info/attr").gameObject;
        objPrice = transform.Find("info/underInfo/price").gameObject;
        objMat = transform.Find("info/underInfo/upMat").gameObject;
        afterBuy = transform.Find("info/underInfo/afterBuy").gameObject;
        describe = transform.Find("show_item/describe").gameObject;
        forbidSell = transform.Find("info/underInfo/spr_F").gameObject;
        btnAdvanceDiamond = transform.Find("info/underInfo/afterBuy/advance/btnDiamond").gameObject;
        btnGotoLottery = transform.Find("Fail/btn_goRMB").gameObject;
        m_InfoCloseB = transform.Find("info/tag/Close").gameObject;

        m_Info = transform.Find("info").gameObject;
        m_down_scrollview = transform.Find("down_scrollview").gameObject;

        m_bBag1 = UIHelper.SubComponentGet<UIToggle>(transform, "EquipBag/bagGrid/0");
        m_bBag2 = UIHelper.SubComponentGet<UIToggle>(transform, "EquipBag/bagGrid/1");
        dragWeapon = transform.Find("drag_weapon");
        gunParent = UIHelper.SubComponentGet<Transform>(transform, "show_item/model/gun");

        // All three attribute label arrays are sized from the number of rows under info/attr.
        int count = objAttr.transform.childCount;
        attrLabel = new UILabel[count];
        attrLabel2 = new UILabel[count];
        attrLabel3 = new UILabel[count];
        itemList = new List<UIToggle>();
        uiGun = new UIGun(gunParent);

        levelup = UIHelper.SubComponentGet<UIButton>(transform, "info/underInfo/afterBuy/levelup/Ubtn_noob");
        levelupRMB = UIHelper.SubComponentGet<UIButton>(transform, "info/underInfo/afterBuy/levelup/Ubtn_RMBer");
        advance = UIHelper.SubComponentGet<UIButton>(transform, "info/underInfo/afterBuy/advance/Abtn_noob");
        advanceRMB = UIHelper.SubComponentGet<UIButton>(transform, "info/underInfo/afterBuy/advance/Abtn_RMBer");
        // The paid advance button starts hidden; OnClickShow never turns it back on.
        advanceRMB.gameObject.SetActive(false);
        weaponCreate = UIHelper.SubComponentGet<UIButton>(transform, "info/underInfo/btn_create");
        buy = UIHelper.SubComponentGet<UIButton>(transform, "info/underInfo/btn_buy");
        btnPieceGet = transform.Find("info/underInfo/upMat/btn_add").GetComponent<UIButton>();

        btnClose = UIHelper.SubComponentGet<UIButton>(transform, "Fail/btn_close");
        btnRMBPremium = UIHelper.SubComponentGet<UIButton>(transform, "Fail/btn_RMBup");
        m_nameT = transform.Find("info/tag/Nmae").GetComponent<UILabel>();
        subTitleOne = UIHelper.SubComponentGet<UILabel>(transform, "info/subtitle1");
        subTitleTwo = UIHelper.SubComponentGet<UILabel>(transform, "info/subtitle2");
        lblLevel = UIHelper.SubComponentGet<UILabel>(transform, "show_item/bg_level/lbl_levelup");
        bg_Level = UIHelper.SubComponentGet<UISprite>(transform, "show_item/bg_level");
        lblName = transform.Find("show_item/spr_name/lbl_name").GetComponent<UILabel>();
        lblGunDiscribe = UIHelper.SubComponentGet<UILabel>(transform, "show_item/describe/content");
        fightValue = UIHelper.SubComponentGet<UILabel>(transform, "show_item/bg_fight/lbl_fight");
        lblAdvanceDiamondNum = transform.Find("info/underInfo/afterBuy/advance/btnDiamond/lblNum").GetComponent<UILabel>();
        upPrice = objPrice.transform.Find("lbl_num").GetComponent<UILabel>();
        m_AdvancedGoldNumT = transform.Find("info/underInfo/afterBuy/advance/Abtn_noob/lblNum").GetComponent<UILabel>();
        m_notSaleDes = transform.Find("info/underInfo/spr_F/notSaleDes").GetComponent<UILabel>();

        for (int n = 0; n < count; n++)
        {
            attrLabel[n] = objAttr.transform.GetChild(n).Find("lbl_level").GetComponent<UILabel>();
            attrLabel2[n] = objAttr.transform.GetChild(n).Find("lbl_change").GetComponent<UILabel>();
            attrLabel3[n] = objAttr.transform.GetChild(n).Find("lbl_max").GetComponent<UILabel>();
        }

        // Every Find and SubComponentGet path here must exist in the prefab; a missing node gives
        // a null reference during Awake.
        uitop = UIHelper.SubComponentGet<UITop>(transform, "Top");
        Transform star = transform.Find("show_item/Stars");
        // The first two children of Stars are not star sprites, so they are skipped. With 7
        // children, stars holds children 2 to 6, five sprites.
        int starsCount = star.childCount - 2;
        stars = new UISprite[starsCount];
        for (int i = 0; i < starsCount; i++)
        {
            stars[i] = star.GetChild(i + 2).GetComponent<UISprite>();
        }

        succ = UIHelper.SubComponentGet<PremiumSucc>(transform, "Success");
        m_panel = GetComponent<UIPanel>();

        itemToggle = UIHelper.SubComponentGet<UIToggle>(transform, "down_scrollview/down_grid/type_item");
        itemToggle.gameObject.SetActive(false);
        weapons = transform.Find("up_grid").GetComponentsInChildren<UIToggle>();
        scrollView = UIHelper.SubComponentGet<UIScrollView>(transform, "down_scrollview");
        itemGrid = UIHelper.SubComponentGet<UIGrid>(transform, "down_scrollview/down_grid");

        gold = objPrice.transform.Find("spr_gold").GetComponent<UISprite>();
        diamond = objPrice.transform.Find("spr_diamond").GetComponent<UISprite>();
        RMB = objPrice.transform.Find("spr_RMB").GetComponent<UISprite>();
        max = UIHelper.SubComponentGet<UISprite>(transform, "info/underInfo/afterBuy/spr_max");

        m_EquipMainGun = UIHelper.SubComponentGet<UiStorageItem>(transform, "EquipBag/MinaGun");
        m_EquipSubgroupGun = UIHelper.SubComponentGet<UiStorageItem>(transform, "EquipBag/SubgroupGun");

        UIHelper.AddClickCallbackSelf(btnClose.transform, CloseFailPanel);
        UIHelper.AddClickCallbackSelf(btnRMBPremium.transform, PremiumMax);
        UIHelper.AddClickCallbackSelf(weaponCreate.transform, OnClickCreate);
        UIHelper.AddClickCallbackSelf(buy.transform, OnClickBuy);
        UIHelper.AddClickCallbackSelf(levelup.transform, OnClickUp);
        // The level-up, advance and diamond buttons share OnClickUp, which tells them apart by
        // GameObject name, so those names must not change.
        UIHelper.AddClickCallbackSelf(levelupRMB.transform, OnClickUp);
        UIHelper.AddClickCallbackSelf(advance.transform, OnClickUp);
        UIHelper.AddClickCallbackSelf(advanceRMB.transform, OnClickUp);
        UIHelper.AddClickCallbackSelf(btnAdvanceDiamond.transform, OnClickUp);
        UIHelper.AddClickCallbackSelf(btnPieceGet.transform, OnClickUpGetPiece);
        UIHelper.AddClickCallbackSelf(btnGotoLottery.transform, GotoLottery);
        UIEventListener.Get(dragWeapon.gameObject).onClick = DescribeSwitch;
        UIEventListener.Get(m_InfoCloseB.gameObject).onClick = ResponseClose;

        UIHelper.AddClickCallbackSelf(m_bBag1.transform, OnSwitchBag);
        UIHelper.AddClickCallbackSelf(m_bBag2.transform, OnSwitchBag);

        // These use += so any handler already attached to the equipped-slot items stays in place.
        UIEventListener.Get(m_EquipMainGun.gameObject).onClick += OnEquipMainGun;
        UIEventListener.Get(m_EquipSubgroupGun.gameObject).onClick += OnEquipSubgroupGun;


        // Each tab gets OnToggleType. Tab 0 is switched on first, then OnToggleType on tab 1
        // switches every active tab off and selects tab 1, so the screen opens on tab 1.
        // firstSubTypeclick is cleared so this first call plays no sound.
        for (int j = 0; j < weapons.Length; j++)
        {
            UIHelper.AddClickCallbackSelf(weapons[j].transform, OnToggleType);
        }
        weapons[0].startsActive = true;
        weapons[0].Set(true, true);
        firstSubTypeclick = false;
        OnToggleType(weapons[1].gameObject);

        // Sets the two bag toggles to match the bag GunMgr has equipped, without sending click
        // events.
        m_bBag1.Set((GunMgr.Instance.m_curEquipBag) == GunMgr.BackpackId.B_No1, true);
        m_bBag2.Set((GunMgr.Instance.m_curEquipBag) == GunMgr.BackpackId.B_No2, true);

    }

    /// <summary>
    /// Handler for the top bar's return action: it releases the gun model before the storage and
    /// piece screens close.
    /// </summary>
    private void Return()
    {
        uiGun.UnInitialize();
        StorageMgr.Instance.CloseStorage();
        PieceMgr.Instance.Close();
    }

    /// <summary>
    /// Only successful MaxGunLevel and MaxGunQuality purchases are handled; every other goods ID
    /// and every failure is ignored.
    /// </summary>
    private void OnBuyCallBack(int goodsID, bool result)
    {
        if (result)
        {
            // buyWeaponID is the gun shown when the purchase began, so the purchase applies to it
            // even if another gun is shown when it completes.
            GunData gunData = GunMgr.Instance.GetGunByWeaponID(buyWeaponID);
            switch ((int)goodsID)
            {
                case (int)GameGoodsID.MaxGunLevel:
                    {
                        DataStatistics.changeType = ChangeType.StrenghtGun;
                        DataStatistics.changeItemName = gunData.WeaponConfig.weaponName;

                        GunMgr.Instance.UpgradeGunToMax((int)gunData.UniqueID);
                        SoundMgr.Instance.PlayClip("UI_levelup_wpn");

                        // Stop before Play restarts the upgrade effect from the start even if it
                        // is still playing from a previous upgrade.
                        transform.Find("ef_qianghua").GetComponent<ParticleSystem>().Stop();
                        transform.Find("ef_qianghua").GetComponent<ParticleSystem>().Play();

                        uitop.RefreshCombat();
                        break;
                    }
                // For a full quality upgrade, the success panel is shown before PremiumGunToMax
                // runs and gets the gun data afterwards.
                case (int)GameGoodsID.MaxGunQuality:
                    {
                        DataStatistics.changeType = ChangeType.RisingGun;
                        DataStatistics.changeItemName = gunData.WeaponConfig.weaponName;


                        SoundMgr.Instance.PlayClip("UI_levelup_wpn");
                        succ.gameObject.SetActive(true);
                        GunMgr.Instance.PremiumGunToMax((int)gunData.UniqueID);
                        succ.SetCurGunData(gunData);
                        uitop.RefreshCombat();
                        break;
                    }
                default:
                    break;
            }
        }
    }

    private void GotoLottery(GameObject go)
    {
        // Runs when the gamble screen closes. It closes storage and pieces, and it lifts the input
        // block set just below.
        System.Action onCloseGamble = () =>
        {
            uiGun.UnInitialize();
            StorageMgr.Instance.CloseSelf();
            PieceMgr.Instance.Close();
            UIManager.Instance.BlockInput(false);
        };

        // Input stays blocked from here until onCloseGamble runs.
        UIManager.Instance.BlockInput(true);
        UIGambleMgr.Instance.LoadUI(onCloseGamble, null, 2);
    }

    private void OnClickUpGetPiece(GameObject go)
    {
        SoundMgr.Instance.PlayClip("Click");
        // Opens the piece screen for the weapon shown in the detail panel.
        PieceMgr.Instance.LoadUI(GunMgr.Instance.GetGunById(System.Int32.Parse(weaponName)));
    }

    private void OnClickGetPiece(GameObject go)
    {
        SoundMgr.Instance.PlayClip("Click");
        // go is the mat/btn_add button of a list item, so go.transform.parent.parent is the item
        // itself, whose name createDownItems set to the weapon ID.
        PieceMgr.Instance.LoadUI(
            GunMgr.Instance.GetGunById(
                System.Int32.Parse(go.transform.parent.parent.name)));
    }

    private void DescribeSwitch(GameObject go)
    {
        SetInfoUI(false);
    }

    private void PremiumMax(GameObject go)
    {
        transform.Find("Fail").gameObject.SetActive(false);
        // Saves the shown gun before pushing the max-quality goods, so OnBuyCallBack upgrades this
        // gun.
        buyWeaponID = System.Int32.Parse(weaponName);
        DataStatistics.buyPointType = BuyPointType.Develop;
        BuyMgr.Instance.Push(GameGoodsID.MaxGunQuality, SdkSys.GetSDKPosition(SdkSys.SDKPosition.weaponWindow));
    }

    private void CloseFailPanel(GameObject go)
    {
        transform.Find("Fail").gameObject.SetActive(false);
    }

    private void OnClickCreate(GameObject go)
    {
        // Crafts the shown weapon from its pieces and broadcasts the new gun data. The list is
        // refreshed, and then a dialog asks whether to equip the gun.
        int weaponID = int.Parse(weaponName);
        GunMgr.Instance.CompoundGun(weaponID);
        succ.gameObject.SetActive(true);
        Messenger.Broadcast<GunData>("MSG_CREATE_WEAPON", GunMgr.Instance.GetGunByWeaponID(weaponID));
        OnDataUpdate(true);
        // On confirm the new gun is equipped, the handler is cleared so the shared dialog does not
        // keep it, and the list is refreshed again so the equipped state shows.
        UIBuyConfirmMgr.Instance.OnClickCall = (GameObject obj) =>
        {
            GunData gunData = GunMgr.Instance.GetGunByWeaponID(weaponID);
            GunMgr.Instance.ReplaceGun(gunData.UniqueID);
            UIBuyConfirmMgr.Instance.OnClickCall = null;
            UIBuyConfirmMgr.Instance.CloseSelf();
            OnDataUpdate(true);
        };
        UIBuyConfirmMgr.Instance.LoadUI("是否装备武器?");
    }

    /// <summary>
    /// Raises the click up event.
    /// 点击强化
    /// </summary>
    /// <param name="go">Go.</param>
    private void OnClickUp(GameObject go)
    {
        GunData gunData = GunMgr.Instance.GetGunByWeaponID(System.Int32.Parse(weaponName));
        // Saved for OnBuyCallBack, because the RMB branches only push goods and the upgrade
        // happens when the purchase reports back.
        buyWeaponID = System.Int32.Parse(weaponName);
        SoundMgr.Instance.PlayClip("Click");
        // The clicked button's name picks the action: RMB buttons push a paid max upgrade, the
        // "noob" buttons spend gold (and pieces for advancing), and btnDiamond spends diamonds.
        switch (go.name)
        {
            case "Ubtn_RMBer":
                DataStatistics.buyPointType = BuyPointType.Develop;
                BuyMgr.Instance.Push(GameGoodsID.MaxGunLevel, SdkSys.GetSDKPosition(SdkSys.SDKPosition.weaponWindow));
                break;
            case "Ubtn_noob":

                // Levels up only when gold covers LevelUpCostNum. Otherwise the Gold29 goods
                // purchase is started instead.
                if (gunData.WeaponLv <= gunData.WeaponMaxLv && CurrencyMgr.Instance.CanCostGold(gunData.LevelUpCostNum))
                {
                    DataStatistics.changeType = ChangeType.StrenghtGun;
                    DataStatistics.changeItemName = gunData.WeaponConfig.weaponName;

                    CurrencyMgr.Instance.UseGold(gunData.LevelUpCostNum);
                    GunMgr.Instance.UpgradeGun(gunData.UniqueID);

                    uitop.RefreshGold(CurrencyMgr.Instance.Gold);
                    transform.Find("ef_qianghua").GetComponent<ParticleSystem>().Stop();
                    transform.Find("ef_qianghua").GetComponent<ParticleSystem>().Play();

                    OnDataUpdate(true);
                    SoundMgr.Instance.PlayClip("UI_levelup_wpn");
                    uitop.RefreshCombat();
                }
                else
                {
                    DataStatistics.buyPointType = BuyPointType.Develop;
                    BuyMgr.Instance.Buy(GameGoodsID.Gold29, SdkSys.GetSDKPosition(SdkSys.SDKPosition.noMoney));
                }
                break;
            case "Abtn_RMBer":
                DataStatistics.buyPointType = BuyPointType.Develop;
                BuyMgr.Instance.Push(GameGoodsID.MaxGunQuality, SdkSys.GetSDKPosition(SdkSys.SDKPosition.weaponWindow));
                break;
            case "Abtn_noob":
                // Advancing needs enough pieces first, then enough gold. Short on gold opens a pay
                // popup; short on pieces opens the Fail panel, titled with the weapon name and
                // picture, from which PremiumMax or the lottery can be chosen.
                if (gunData.WeaponQualityGrade <= gunData.WeaponMaxQualityGrade && GoodsFactory.CanCostGoods(gunData.curAttr.weaponQualityCostNum))
                {
                    if (CurrencyMgr.Instance.CanCostGold(gunData.curAttr.GoldCost))
                    {
                        succ.gameObject.SetActive(true);

                        DataStatistics.changeType = ChangeType.RisingGun;
                        DataStatistics.changeItemName = gunData.WeaponConfig.weaponName;

                        GunMgr.Instance.PremiumGun(gunData.UniqueID);
                        succ.SetCurGunData(gunData);

                        OnDataUpdate(true);
                        SoundMgr.Instance.PlayClip("UI_levelup_wpn");
                        uitop.RefreshCombat();
                    }
                    else //金币不足
                    {
                        DataStatistics.buyPointType = BuyPointType.MainUI;
                        SdkSys.Instance.RequestPop(BuyMgr.Instance.GetTruePayPoint(GameGoodsID.Gold29),
                                                   SdkSys.GetSDKPosition(SdkSys.SDKPosition.noMoney),
                                                   LevelPatternMgr.Instance.GetNormalLevelID());
                    }
                }
                else //碎片不足
                {
                    transform.Find("Fail").gameObject.SetActive(true);
                    transform.Find("Fail/title/Label").GetComponent<UILabel>().text = gunData.WeaponConfig.weaponName;
                    UIHelper.SetTexture(transform.Find("Fail/weapon_icon").GetComponent<UITexture>(), gunData.WeaponConfig.weaponPic, false);
                }
                break;

            case "btnDiamond":
                // The diamond advance skips the piece check and needs only enough diamonds for
                // DiamondCost.
                if (gunData.WeaponQualityGrade <= gunData.WeaponMaxQualityGrade && CurrencyMgr.Instance.CanCostDiamond(gunData.curAttr.DiamondCost))
                {
                    succ.gameObject.SetActive(true);

                    DataStatistics.changeType = ChangeType.RisingGun;
                    DataStatistics.changeItemName = gunData.WeaponConfig.weaponName;

                    GunMgr.Instance.PremiumGunToDiamond(gunData.UniqueID);
                    succ.SetCurGunData(gunData);

                    OnDataUpdate(true);
                    SoundMgr.Instance.PlayClip("UI_levelup_wpn");
                    uitop.RefreshCombat();
                }
                else //钻石不足
                {
                    DataStatistics.buyPointType = BuyPointType.MainUI;
                    SdkSys.Instance.RequestPop(BuyMgr.Instance.GetTruePayPoint(GameGoodsID.Diamond29),
                                                 SdkSys.GetSDKPosition(SdkSys.SDKPosition.noMoney),
                                                 LevelPatternMgr.Instance.GetNormalLevelID());
                }
                break;
            default:
                break;
        }

        // Every branch ends with a refresh, even when only a purchase or popup was started.
        OnDataUpdate(true);
    }

    /// <summary>
    /// Raises the click buy event.
    /// </summary>
    /// <param name="go">Go.</param>
    private void OnClickBuy(GameObject go)
    {
		// The shown weapon's config gives its goods entry. CanBuyThis gates whether the goods can
		// be bought at all; when it fails, only a tip is shown.
		WeaponConfig config = DataCenter.Instance.WeaponConfigDB [System.Int32.Parse (weaponName)];
        DataStatistics.buyPointType = BuyPointType.Develop;

        if (!StorageMgr.Instance.CanBuyThis(config.id))
        {
            TipMgr.Instance.setTipInfo("活动暂未开放,敬请期待!");
        }
        else
        {
            Goods goods = DataCenter.Instance.GoodsDB[config.goodsId];

            if (goods != null)
            {

                // Goods priced in RMB go through Push, the same path as the paid upgrades. Gold or
                // diamond goods go through Buy with the config's pushGift value.
                if (goods.unit == (int)AssetsType.RMB)
                {
                    BuyMgr.Instance.Push(config.goodsId, SdkSys.GetSDKPosition(SdkSys.SDKPosition.weaponWindow));
                }
                else
                {
                    BuyMgr.Instance.Buy(config.goodsId, SdkSys.GetSDKPosition(SdkSys.SDKPosition.weaponWindow), config.pushGift);
                }

            }
        }

    }

    /// <summary>
    /// 切换武器类型.
    /// </summary>
    private void OnToggleType(GameObject obj)
    {
        // Makes the clicked tab the only active one. Tabs are set with events, which is why no
        // other code has to clear the previous tab.
        if (!obj.GetComponent<UIToggle>().value)
        {
            for (int i = 0; i < weapons.Length; i++)
            {
                if (weapons[i].value)
                {
                    weapons[i].Set(false, true);
                }
            }
            obj.GetComponent<UIToggle>().Set(true, true);
        }

        // The first call after firstSubTypeclick is cleared is silent and keeps the current view.
        // Later calls play a click, and unless forbid is set they switch back to the list view.
        if (firstSubTypeclick == false)
        {
            firstSubTypeclick = true;
        }
        else
        {
            SoundMgr.Instance.PlayClip("Click");
            if (!forbid)
            {
                SetInfoUI(false);
            }
        }

        // The tab's object name is its type; 0 means all types, and any other value filters by
        // that type.
        int type = int.Parse(obj.name);
        if (lastType != type)
        {
            needRePos = true;
            lastType = type;
            // On a new type the list is sorted again and the new order is saved in weaponsSorted.
            if (type == 0)
            {

                weapon = OrderWeapon(GunMgr.Instance.GetAllGunByType());

            }
            else
            {

                weapon = OrderWeapon(GunMgr.Instance.GetAllGunByType(type));
            }
            weaponsSorted.Clear();
            for (int i = 0; i < weapon.Count; i++)
            {
                weaponsSorted.Add(weapon[i].id);
            }
        }
        else
        {
            // On the same type the saved ID order is replayed, with configs looked up fresh, so no
            // item moves and the scroll position is kept.
            weapon.Clear();
            needRePos = false;
            for (int i = 0; i < weaponsSorted.Count; i++)
            {
                weapon.Add(GunMgr.Instance.GetGunById(weaponsSorted[i]).WeaponConfig);
            }
        }

        // The pool is sized and filled for the current list; this also reselects an item.
        createDownItems(weapon.Count);
    }

    /// <summary>
    /// Raises the click show event.
    /// 切换指定武器显示
    /// </summary>
    /// <param name="go">Go.</param>
    private void OnClickShow(GameObject go)
    {
        // Marks the item as selected, then fills the detail panel for the weapon named by go. go
        // needs a UIToggle, a name that parses as a weapon ID and, for an owned gun, a "dot"
        // child.
        if (!go.GetComponent<UIToggle>().value)
        {
            go.GetComponent<UIToggle>().Set(true, true);
        }

        if (firstShowclick == false)
        {
            firstShowclick = true;
        }
        else
        {
            SoundMgr.Instance.PlayClip("Click");
        }

        int weaponID = System.Int32.Parse(go.name);
        // Hides the price icons, max sprite and spr_S first, so only the ones switched on below
        // stay visible.
        ItemInit();
        WeaponConfig weapon = DataCenter.Instance.WeaponConfigDB[weaponID];
        GunData gunData = GunMgr.Instance.GetGunByWeaponID(weapon.id);



        // The model is loaded only when another weapon is picked, so refreshes of the same weapon
        // keep the current model and its rotation.
        if (weaponName != go.name)
        {
            weaponName = go.name;
            lblGunDiscribe.text = weapon.weaponIntroduce;
            uiGun.ChangeGun(weapon.weaponModel, 500);
            // The config's uiCameraY becomes the model's local y and uiCameraX its local z.
            uiGun.CurGunModel.transform.localPosition = new Vector3(0, weapon.uiCameraY, weapon.uiCameraX);

            // Picks the pivot renderer for Update. If every renderer has an Animator or
            // ParticleSystem, curGunRenderer keeps its earlier value.
            Renderer[] r = uiGun.CurGunModel.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < r.Length; i++)
            {
                if (!r[i].GetComponent<Animator>() && !r[i].GetComponent<ParticleSystem>())
                {
                    curGunRenderer = r[i];
                    break;
                }
            }

            // Each renderer carrying a ParticleSystem or Animator gets a UIEffectRenderQueue
            // pointed at this panel, reusing one already on the object.
            for (int i = 0; i < r.Length; i++)
            {
                if (r[i].GetComponent<ParticleSystem>() != null || r[i].GetComponent<Animator>() != null)
                {
                    UIEffectRenderQueue track = r[i].GetComponent<UIEffectRenderQueue>();
                    if (track)
                    {
                        track.panel = m_panel;
                    }
                    else
                    {
                        track = r[i].gameObject.AddComponent<UIEffectRenderQueue>();
                        track.panel = m_panel;
                    }
                }

            }
        }


        // Owned guns show the level-up and advance controls. A gun that is not owned shows the buy
        // or craft controls and its piece progress.
        if (gunData != null)
        {
            subTitleOne.text = "枪械进阶";
            subTitleTwo.text = "枪械升级";
            buy.gameObject.SetActive(false);
            weaponCreate.gameObject.SetActive(false);
            forbidSell.SetActive(false);
            objMat.transform.parent.Find("fuck").gameObject.SetActive(false);
            bg_Level.gameObject.SetActive(true);

            lblLevel.text = "Lv." + gunData.WeaponLv;
            fightValue.text = gunData.curCombatPower.ToString();
            lblName.text = SetStringColor(weapon.weaponName, gunData.WeaponQualityGrade);
            
            m_nameT.text = lblName.text;
            
            // Below max level, each attribute row shows the gain to the next level;
            // ShowOrHideTheFuckingAttr hides a row whose gain is zero. At max level every change
            // label and arrow is hidden, and the max sprite replaces the level-up block.
            if (gunData.WeaponLv < gunData.WeaponMaxLv)
            {
                ShowOrHideTheFuckingAttr(attrLabel2[0], gunData.nextAttr.firePower - gunData.curAttr.firePower);
                ShowOrHideTheFuckingAttr(attrLabel2[1], gunData.nextAttr.magazineSize - gunData.curAttr.magazineSize);
                ShowOrHideTheFuckingAttr(attrLabel2[2], gunData.nextAttr.crit - gunData.curAttr.crit, true);
                ShowOrHideTheFuckingAttr(attrLabel2[3], gunData.nextAttr.fireRate - gunData.curAttr.fireRate);
                ShowOrHideTheFuckingAttr(attrLabel2[4], gunData.nextAttr.reloadSpeed - gunData.curAttr.reloadSpeed);

                gold.gameObject.SetActive(true);

                // An unaffordable cost is shown with NGUI's [FF0000] colour prefix, so it appears
                // in red.
                upPrice.text = CurrencyMgr.Instance.CanCostGold(gunData.LevelUpCostNum) ?
                                               gunData.LevelUpCostNum.ToString() :
                                               "[FF0000]" + gunData.LevelUpCostNum.ToString();

                afterBuy.transform.Find("levelup").gameObject.SetActive(true);
                objPrice.SetActive(true);
            }
            else
            {
                for (int i = 0; i < 5; i++)
                {
                    attrLabel2[i].gameObject.SetActive(false);
                    attrLabel2[i].transform.parent.Find("arrow").gameObject.SetActive(false);
                }
                max.gameObject.SetActive(true);
                afterBuy.transform.Find("levelup").gameObject.SetActive(false);
                objPrice.SetActive(false);
            }

            // Below max quality, the slider shows owned pieces against the advance cost. At max
            // quality the advance block is replaced by spr_S.
            if (gunData.WeaponQualityGrade < gunData.WeaponMaxQualityGrade)
            {
                objMat.transform.Find("slider/lbl_left").GetComponent<UILabel>().text = ItemMgr.Instance.GetItemNum(GoodsFactory.GetCostGoods(gunData.curAttr.weaponQualityCostNum)[0].GoodsID).ToString();
                objMat.transform.Find("slider/lbl_right").GetComponent<UILabel>().text = GoodsFactory.GetCostGoods(gunData.curAttr.weaponQualityCostNum)[0].Number.ToString();
                // Owned pieces divided by needed pieces, clamped to 1: 3 of 10 gives 0.3, and 12
                // of 10 gives 1.
                float progress = ((float)ItemMgr.Instance.GetItemNum(GoodsFactory.GetCostGoods(gunData.curAttr.weaponQualityCostNum)[0].GoodsID) / (float)GoodsFactory.GetCostGoods(gunData.curAttr.weaponQualityCostNum)[0].Number);
                if (progress > 1) progress = 1;
                objMat.transform.Find("slider").GetComponent<UISlider>().value = progress;
                objMat.SetActive(true);

                afterBuy.transform.Find("advance").gameObject.SetActive(true);
                afterBuy.transform.Find("spr_S").gameObject.SetActive(false);
            }
            else
            {
                afterBuy.transform.Find("advance").gameObject.SetActive(false);
                afterBuy.transform.Find("spr_S").gameObject.SetActive(true);
                objMat.SetActive(false);
            }
            afterBuy.SetActive(true);


            attrLabel[0].text = gunData.curAttr.firePower.ToString();
            attrLabel[1].text = gunData.curAttr.magazineSize.ToString();
            attrLabel[2].text = gunData.curAttr.crit.ToString("0.0%");
            attrLabel[3].text = gunData.curAttr.fireRate.ToString();
            attrLabel[4].text = gunData.curAttr.reloadSpeed.ToString();

            attrLabel3[0].text = gunData.maxAttr.firePower.ToString();
            attrLabel3[1].text = gunData.maxAttr.magazineSize.ToString();
            attrLabel3[2].text = gunData.maxAttr.crit.ToString("0.0%");
            attrLabel3[3].text = gunData.maxAttr.fireRate.ToString();
            attrLabel3[4].text = gunData.maxAttr.reloadSpeed.ToString();

            // The red dot on the list item and on the level-up button shows only when
            // CanUpgradeGun is true.
            if (!GunMgr.Instance.CanUpgradeGun(gunData.UniqueID))
            {
                go.transform.Find("dot").gameObject.SetActive(false);
                levelup.transform.Find("Sprite").gameObject.SetActive(false);
            }
            else
            {
                go.transform.Find("dot").gameObject.SetActive(true);
                levelup.transform.Find("Sprite").gameObject.SetActive(GunMgr.Instance.CanUpgradeGun(gunData.UniqueID));
            }

            // When CanPremiumGun is true, the gold advance is offered, and its cost turns red if
            // the gold is too low. When it is false, the diamond button is shown with DiamondCost,
            // also red when diamonds are too low.
            if (GunMgr.Instance.CanPremiumGun(gunData.UniqueID))
            {
               

                //金币足够
                if (CurrencyMgr.Instance.CanCostGold(gunData.curAttr.GoldCost))
                {
                    advance.transform.Find("Sprite").gameObject.SetActive(true);
                    m_AdvancedGoldNumT.color = Color.white;
                }
                else
                {
                    advance.transform.Find("Sprite").gameObject.SetActive(false);
                    m_AdvancedGoldNumT.color = Color.red;
                }
                btnAdvanceDiamond.SetActive(false);
                //金币显示
                m_AdvancedGoldNumT.text = ConstStringTable.GetNumIntern(gunData.curAttr.GoldCost);

            }
            else
            {
                advance.gameObject.SetActive(true);
                advance.transform.Find("Sprite").gameObject.SetActive(false);
                btnAdvanceDiamond.SetActive(true);
                lblAdvanceDiamondNum.text = ConstStringTable.GetNumIntern(gunData.curAttr.DiamondCost);
                if (CurrencyMgr.Instance.CanCostDiamond(gunData.curAttr.DiamondCost))
                {
                    lblAdvanceDiamondNum.color = Color.white;
                }
                else
                {
                    lblAdvanceDiamondNum.color = Color.red;
                }

            }


            //刷新星级
            int quality = gunData.WeaponQualityGrade;
            // Stars below the quality grade are filled. With grade 3 and five stars, stars 0 to 2
            // use icon_star and 3 to 4 use icon_star1.
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i].gameObject.SetActive(true);
                if (quality <= i)
                {
                    stars[i].spriteName = "icon_star1";
                }
                else
                {
                    stars[i].spriteName = "icon_star";
                }
            }
            //刷新已达到最大星级
            if (gunData.WeaponMaxQualityGrade < stars.Length)
            {
                // Stars at or above the max grade are hidden; a gun with max grade 4 of five shows
                // only four stars.
                for (int i = gunData.WeaponMaxQualityGrade; i < stars.Length; i++)
                {
                    stars[i].gameObject.SetActive(false);
                }
            }
        }
        else
        {
            subTitleOne.text = "枪械合成";
            subTitleTwo.text = "枪械获取";

            // A config with notSale equal to 1 shows the not-for-sale block and its text instead
            // of the buy button.
            if (weapon.notSale == 1)
            {
                forbidSell.SetActive(true);
                buy.gameObject.SetActive(false);
                m_notSaleDes.text = weapon.notSaleDes;
            }
            else
            {
                forbidSell.SetActive(false);
                buy.gameObject.SetActive(true);

                // Exactly one price icon is switched on, by the goods unit; an unknown unit only
                // logs a message and shows no icon.
                Goods goods = DataCenter.Instance.GoodsDB[weapon.goodsId];
                if (goods != null)
                {
                    if (goods.unit == (int)AssetsType.RMB)//RMB
                    {
                        RMB.gameObject.SetActive(true);
                    }
                    else if (goods.unit == (int)AssetsType.Gole)//金币
                    {
                        gold.gameObject.SetActive(true);
                    }
                    else if (goods.unit == (int)AssetsType.Diamond)//钻石
                    {
                        diamond.gameObject.SetActive(true);
                    }
                    else
                    {
                        LuaInterface.Debugger.Log("Please enter the true kind of price in DataBase!");
                    }


                    upPrice.text = goods.price.ToString();
                    objPrice.SetActive(true);
                }
            }
            afterBuy.SetActive(false);
            bg_Level.gameObject.SetActive(false);

            // A gun that is not owned still has GunData from GetGunById, which gives the power,
            // stats and stars shown here.
            GunData graygun = GunMgr.Instance.GetGunById(weapon.id);

            fightValue.text = graygun.curCombatPower.ToString();
            lblName.text = SetStringColor(weapon.weaponName, graygun.WeaponQualityGrade);
            m_nameT.text = lblName.text;

            float costNum = ItemMgr.Instance.GetItemNum(GoodsFactory.GetCostGoods(graygun.WeaponConfig.weaponPieces)[0].GoodsID);
            float totalNum = GoodsFactory.GetCostGoods(graygun.WeaponConfig.weaponPieces)[0].Number;
            objMat.transform.Find("slider/lbl_left").GetComponent<UILabel>().text = costNum.ToString();
            objMat.transform.Find("slider/lbl_right").GetComponent<UILabel>().text = totalNum.ToString();


            // Piece progress works as in the owned branch: 4 of 8 pieces gives 0.5. With fewer
            // pieces than needed, the "fuck" object shows and the craft button is hidden.
            float p = costNum / totalNum;
            if (p > 1) p = 1;

            objMat.transform.Find("slider").GetComponent<UISlider>().value = p;
            if (costNum < totalNum)
            {
                objMat.transform.parent.Find("fuck").gameObject.SetActive(true);
                weaponCreate.gameObject.SetActive(false);
            }
            else
            {
                objMat.transform.parent.Find("fuck").gameObject.SetActive(false);
                weaponCreate.gameObject.SetActive(true);
            }

            objMat.SetActive(true);

            attrLabel[0].text = graygun.curAttr.firePower.ToString();
            attrLabel[1].text = graygun.curAttr.magazineSize.ToString();
            attrLabel[2].text = graygun.curAttr.crit.ToString("0.0%");
            attrLabel[3].text = graygun.curAttr.fireRate.ToString();
            attrLabel[4].text = graygun.curAttr.reloadSpeed.ToString();

            // A gun that is not owned has no next level, so every change label and arrow is
            // hidden.
            for (int i = 0; i < 5; i++)
            {
                attrLabel2[i].gameObject.SetActive(false);
                attrLabel2[i].transform.parent.Find("arrow").gameObject.SetActive(false);
            }

            attrLabel3[0].text = graygun.maxAttr.firePower.ToString();
            attrLabel3[1].text = graygun.maxAttr.magazineSize.ToString();
            attrLabel3[2].text = graygun.maxAttr.crit.ToString("0.0%");
            attrLabel3[3].text = graygun.maxAttr.fireRate.ToString();
            attrLabel3[4].text = graygun.maxAttr.reloadSpeed.ToString();


            //刷新星级
            int quality = graygun.WeaponQualityGrade;
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i].gameObject.SetActive(true);
                if (quality > i)
                {
                    stars[i].spriteName = "icon_star";
                }
                else
                {
                    stars[i].spriteName = "icon_star1";
                }
            }
            //刷新已达到最大星级
            if (graygun.WeaponMaxQualityGrade < stars.Length)
            {
                for (int i = graygun.WeaponMaxQualityGrade; i < stars.Length; i++)
                {
                    stars[i].gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Raises the click dress event.
    /// </summary>
    /// <param name="obj">Object.</param>
    private void OnClickDress(GameObject obj)
    {
        // obj is the btn_dress child of a list item, so the parent's name is the weapon ID.
        DressWeaponName = obj.transform.parent.name;
        GunData deGun = GunMgr.Instance.GetGunByWeaponID(System.Int32.Parse(DressWeaponName));
        GunMgr.Instance.ReplaceGun(deGun.UniqueID);
        uitop.RefreshCombat();
        // Replays the active tab with forbid set and sound off, so the list re-renders and
        // reselects the dressed gun through DressWeaponName.
        for (int i = 0; i < weapons.Length; i++)
        {
            if (weapons[i].value)
            {
                forbid = true;
                firstSubTypeclick = false;
                OnToggleType(weapons[i].gameObject);
                break;
            }
        }
    }

    /// <summary>
    /// Responses the close.
    /// </summary>
    /// <param name="go">Go.</param>
    private void ResponseClose(GameObject go)
    {
        SetInfoUI(false);
    }

    private void OnEquipMainGun(GameObject go)
    {
        // The main gun slot always jumps to tab 1 before showing the gun in the detail view.
        OnToggleType(weapons[1].gameObject);
        OnClickShow(m_EquipMainGun.gameObject);    

        SetInfoUI(true);
    }
    private void OnEquipSubgroupGun(GameObject go)
    {
        // An empty slot has UniqueID 0 and falls back to tab 0; otherwise the tab index is the
        // equipped gun's weapon type.
        int subType = 0;       
        if (GunMgr.Instance.GetCurEquipBagGun(GunMgr.GunpLace.E_SubgroupGun).UniqueID != 0)
        {
            subType = GunMgr.Instance.GetCurEquipBagGun(GunMgr.GunpLace.E_SubgroupGun).WeaponConfig.weaponType;
        }
        OnToggleType(weapons[subType].gameObject);
        OnClickShow(m_EquipSubgroupGun.gameObject);
        SetInfoUI(true);
    }

    private void OnSwitchBag(GameObject go)
    {
        string reason;

        // The bag toggle's object name is the BackpackId value. A locked bag puts the toggles back
        // on the first bag and shows the reason as a tip.
        GunMgr.BackpackId bagId = (GunMgr.BackpackId)(System.Int32.Parse(go.name));
        if (GunMgr.Instance.isBackpackUnlocked(bagId, out reason))
        {
            go.GetComponent<UIToggle>().Set(true, true);
            GunMgr.Instance.ReplaceBackpack(bagId);
            uitop.RefreshCombat();

            OnDataUpdate(true);
        }
        else
        {
            m_bBag1.Set(true, true);
            m_bBag2.Set(false, true);
            TipMgr.Instance.setTipInfo(reason, (int)TipMgr.Language.tip24);
        }
    }
    
    /// <summary>
    /// 切换主页面和升级合成页面.
    /// </summary>
    /// <param name="isInfo">If set to <c>true</c> is info.</param>
    private void SetInfoUI(bool isInfo)
    {
        // True shows the detail panel and description and hides the scrolling list; false does the
        // reverse.
        m_Info.SetActive(isInfo);
        describe.SetActive(isInfo);
        m_down_scrollview.SetActive(!isInfo);

    }

    /// <summary>
    /// Raises the data update event.
    /// 刷新页面
    /// </summary>
    private void OnDataUpdate(bool isBool)
    {
        // Both branches replay the active tab with forbid set, so the shown weapon stays selected
        // and the view does not change. True also clears firstSubTypeclick so the replay plays no
        // click; false plays one when an earlier call has already set the flag.
        if (isBool)
        {
            for (int i = 0; i < weapons.Length; i++)
            {
                if (weapons[i].value)
                {
                    forbid = true;
                    firstSubTypeclick = false;
                    OnToggleType(weapons[i].gameObject);
                    break;
                }
            }
        }
        else
        {
            for (int i = 0; i < weapons.Length; i++)
            {
                if (weapons[i].value)
                {
                    forbid = true;
                    OnToggleType(weapons[i].gameObject);

                    break;
                }
            }
        }
    }

    /// <summary>
    /// 对武器进行排序
    /// </summary>
    /// <returns>The weapon.</returns>
    /// <param name="needSortList">Need sort list.</param>
    public static List<WeaponConfig> OrderWeapon(List<WeaponConfig> needSortList)
    {
        // Splits the list into four groups, in this order: equipped guns, owned guns, guns that
        // can be crafted, and the rest. Each group is sorted by current combat power, highest
        // first, and the groups are joined in that order.
        List<WeaponConfig> sortedList = new List<WeaponConfig>() { };
        List<WeaponConfig> sortGainedList = new List<WeaponConfig>();
        List<WeaponConfig> sortCanCreateList = new List<WeaponConfig>();

        // Walks backwards so that RemoveAt does not shift unvisited entries. The removals change
        // the list passed in, which ends holding only the last group.
        for (int i = needSortList.Count - 1; i >= 0; i--)
        {
            if (GunMgr.Instance.IsEquipGun(needSortList[i].id))
            {
                sortedList.Add(needSortList[i]);
                needSortList.RemoveAt(i);
            }
        }
        // List.Sort is not stable, so weapons with equal combat power may come in any order.
        sortedList.Sort(CompareFight);

        for (int i = needSortList.Count - 1; i >= 0; i--)
        {
            if (GunMgr.Instance.HaveGun(needSortList[i].id))
            {
                sortGainedList.Add(needSortList[i]);
                needSortList.RemoveAt(i);
            }
        }
        sortGainedList.Sort(CompareFight);

        for (int i = needSortList.Count - 1; i >= 0; i--)
        {
            if (GunMgr.Instance.CanCompoundGun(needSortList[i].id))
            {
                sortCanCreateList.Add(needSortList[i]);
                needSortList.RemoveAt(i);
            }
        }
        sortCanCreateList.Sort(CompareFight);

        needSortList.Sort(CompareFight);

        for (int i = 0; i < sortGainedList.Count; i++)
        {
            sortedList.Add(sortGainedList[i]);
        }

        for (int i = 0; i < sortCanCreateList.Count; i++)
        {
            sortedList.Add(sortCanCreateList[i]);
        }

        for (int i = 0; i < needSortList.Count; i++)
        {
            sortedList.Add(needSortList[i]);
        }

        return sortedList;
    }

    /// <summary>
    /// 排序规则
    /// </summary>
    /// <returns>The fight.</returns>
    /// <param name="left">Left.</param>
    /// <param name="right">Right.</param>
    public static int CompareFight(WeaponConfig left, WeaponConfig right)
    {
        // Sorts from highest power to lowest: powers 300 and 200 return -1, so the 300 gun comes
        // first; equal powers return 0.
        if (GunMgr.Instance.GetGunById(left.id).curCombatPower > GunMgr.Instance.GetGunById(right.id).curCombatPower)
        {
            return -1;
        }
        else if (GunMgr.Instance.GetGunById(left.id).curCombatPower == GunMgr.Instance.GetGunById(right.id).curCombatPower)
        {
            return 0;
        }
        return 1;
    }

    /// <summary>
    /// 设置枪的品质
    /// </summary>
    /// <param name="tex">Tex.</param>
    /// <param name="quality">Quality.</param>
    public static void SetGunQualityTexture(UITexture tex, int quality)
    {
        // Maps quality 1 to 5 to a frame texture; 4 and 5 use dikuang4 and dikuang3. Any other
        // value leaves the texture as it was.
        switch (quality)
        {
            case 1:
                {
                    UIHelper.SetTexture(tex, "UI/Texture/dikuang", false);
                }
                break;
            case 2:
                {
                    UIHelper.SetTexture(tex, "UI/Texture/dikuang1", false);
                }
                break;
            case 3:
                {
                    UIHelper.SetTexture(tex, "UI/Texture/dikuang2", false);
                }
                break;
            case 4:
                {
                    UIHelper.SetTexture(tex, "UI/Texture/dikuang4", false);
                }
                break;
            case 5:
                {
                    UIHelper.SetTexture(tex, "UI/Texture/dikuang3", false);
                }
                break;
        }
    }

    private string SetStringColor(string str, int quality)
    {
        // Returns str as given, so the quality argument has no effect on the text.
        return str;
    }

    private void createDownItems(int count)
    {
        // Adds only the items still missing from the pool. With 7 weapons and 4 pooled items it
        // adds 3; when the pool is already large enough the loop does not run.
        for (int i = 0, z = count - itemList.Count; i < z; i++)
        {
            UIToggle script = NGUITools.AddChild(itemGrid.gameObject, itemToggle.gameObject).GetComponent<UIToggle>(); script.transform.localScale = Vector3.one * 0.85f;
            itemList.Add(script);
            // The = replaces any handler copied from the template, then += adds the switch to the
            // detail view.
            UIEventListener.Get(script.gameObject).onClick = OnClickShow;
            UIEventListener.Get(script.gameObject).onClick += (obj) =>
                {
                    SetInfoUI(true);
                };
            UIHelper.AddClickCallbackSelf(script.transform.Find("btn_dress"), OnClickDress);

        }

        for (int i = 0; i < count; i++)
        {
            //正常展示
            itemList[i].transform.Find("btn_dress").gameObject.SetActive(false);
            itemList[i].transform.Find("dot").gameObject.SetActive(false);
            // The item is named by weapon ID; OnClickShow, OnClickDress, OnClickGetPiece and
            // ShowGunById all rely on this name.
            itemList[i].name = weapon[i].id.ToString();
            itemList[i].transform.Find("lbl_name").GetComponent<UILabel>().text = weapon[i].weaponName;
            UISprite title = itemList[i].transform.Find("attributeTag").GetComponent<UISprite>();
            title.gameObject.SetActive(true);

            Transform star = itemList[i].transform.Find("Stars");
            // As on the detail panel, the first two children of each item's Stars node are
            // skipped.
            int starsCount = star.childCount - 2;
            UISprite[] stars = new UISprite[starsCount];
            for (int j = 0; j < starsCount; j++)
            {
                stars[j] = star.GetChild(j + 2).GetComponent<UISprite>();
            }

            // The corner tag shows the config's attr icon and is hidden for any value not listed.
            if (weapon[i].attr == (int)GunConsistDefine.GunCornerBack.BJ)
            {
                title.spriteName = "ggj_icon";
            }
            else if (weapon[i].attr == (int)GunConsistDefine.GunCornerBack.GB)
            {
                title.spriteName = "gbj_icon";
            }
            else if (weapon[i].attr == (int)GunConsistDefine.GunCornerBack.CN)
            {
                title.spriteName = "gjz_icon";
            }
            else if (weapon[i].attr == (int)GunConsistDefine.GunCornerBack.MN)
            {
                title.spriteName = "fwsh_icon";
            }
            else if (weapon[i].attr == (int)GunConsistDefine.GunCornerBack.JM)
            {
                title.spriteName = "js_icon";
            }
            else
            {
                title.gameObject.SetActive(false);
            }

            UISprite spr_level = itemList[i].transform.Find("spr_level").GetComponent<UISprite>();
            spr_level.gameObject.SetActive(false);

            SetGunQualityTexture(itemList[i].transform.GetComponent<UITexture>(), GunMgr.Instance.GetGunById(weapon[i].id).WeaponQuality);
            UISprite type = itemList[i].transform.Find("spr_type").GetComponent<UISprite>();
            if (weapon[i].weaponType == (int)GunConsistDefine.GunType.Pistol)
            {
                type.spriteName = "tu";
            }
            else if (weapon[i].weaponType == (int)GunConsistDefine.GunType.MachineGun)
            {
                type.spriteName = "zhong";
            }
            else if (weapon[i].weaponType == (int)GunConsistDefine.GunType.Rifle)
            {
                type.spriteName = "ke";
            }
            else if (weapon[i].weaponType == (int)GunConsistDefine.GunType.ShotGun)
            {
                type.spriteName = "ju";
            }
            else
            {
                type.gameObject.SetActive(false);
            }

            GunData gunData = GunMgr.Instance.GetGunById(weapon[i].id);
            bool have = GunMgr.Instance.HaveGun(weapon[i].id);
            // The undress button shows for equipped guns, and the dress button for owned guns that
            // are not equipped.
            bool isEquiped = GunMgr.Instance.IsEquipGun(gunData);//当前武器是否被穿戴
            itemList[i].transform.Find("btn_undress").gameObject.SetActive(isEquiped);
            if (have)//已经拥有
            {
                itemList[i].transform.Find("btn_dress").gameObject.SetActive(!isEquiped);
                itemList[i].transform.Find("mat").gameObject.SetActive(false);

                // An owned gun gets a red dot when it can be advanced or upgraded; a gun that is
                // not owned gets one when it can be crafted.
                if(GunMgr.Instance.CanPremiumGun(gunData.UniqueID) || GunMgr.Instance.CanUpgradeGun(gunData.UniqueID))
                {
                    itemList[i].transform.Find("dot").gameObject.SetActive(true);
                }
            }
            else
            {
                itemList[i].transform.Find("mat").gameObject.SetActive(true);

                if (GunMgr.Instance.CanCompoundGun(gunData.WeaponID))
                {
                    itemList[i].transform.Find("dot").gameObject.SetActive(true);
                }


                float costNum = ItemMgr.Instance.GetItemNum(GoodsFactory.GetCostGoods(gunData.WeaponConfig.weaponPieces)[0].GoodsID);
                float totalNum = GoodsFactory.GetCostGoods(gunData.WeaponConfig.weaponPieces)[0].Number;
                itemList[i].transform.Find("mat/slider/lbl_left").GetComponent<UILabel>().text = costNum.ToString();
                itemList[i].transform.Find("mat/slider/lbl_right").GetComponent<UILabel>().text = totalNum.ToString();


                // Piece progress is clamped as on the detail panel: 6 of 5 pieces gives 1.
                float p = costNum / totalNum;
                if (p > 1) p = 1;

                itemList[i].transform.Find("mat/slider").GetComponent<UISlider>().value = p;
                UIHelper.AddClickCallbackSelf(itemList[i].transform.Find("mat/btn_add"), OnClickGetPiece);




            }
            UIHelper.SetTexture(itemList[i].transform.Find("txt_icon").GetComponent<UITexture>(), weapon[i].weaponPic, false);
            itemList[i].transform.Find("lbl_fight").GetComponent<UILabel>().text = gunData.curCombatPower.ToString();
            itemList[i].gameObject.SetActive(true);
            // Each item is turned off without firing a click, so the selection below is the only
            // active one.
            itemList[i].Set(false, true);

            //刷新星级
            int quality = gunData.WeaponQualityGrade;
            for (int j = 0; j < stars.Length; j++)
            {
                stars[j].gameObject.SetActive(true);
                if (quality <= j)
                {
                    stars[j].spriteName = "icon_star1";
                }
                else
                {
                    stars[j].spriteName = "icon_star";
                }
            }

            //刷新已达到最大星级
            if (gunData.WeaponMaxQualityGrade < stars.Length)
            {
                for (int j = gunData.WeaponMaxQualityGrade; j < stars.Length; j++)
                {
                    stars[j].gameObject.SetActive(false);
                }
            }

        }

        // Pooled items past count are hidden, not destroyed, so the next larger list can reuse
        // them.
        for (int i = count; i < itemList.Count; i++)
        {
            itemList[i].gameObject.SetActive(false);
        }

        if (needRePos)
        {
            scrollView.ResetPosition();
        }
        itemGrid.Reposition();

        // Reselection only runs when the storage is in gun mode and the list is not empty. Without
        // forbid the first item is shown; otherwise the dressed weapon is shown, or else the
        // weapon that was already shown.
        if (StorageMgr.Instance.SelectType == (int)SelectType.Gun && count != 0)
        {
            if (!forbid)
            {
                firstShowclick = false;
                OnClickShow(itemList[0].gameObject);
            }
            else if (DressWeaponName != string.Empty)
            {
                // DressWeaponName is cleared once its item is found, so later refreshes fall back
                // to weaponName.
                for (int i = 0; i < itemList.Count; i++)
                {
                    if (itemList[i].name == DressWeaponName)
                    {
                        firstShowclick = false;
                        DressWeaponName = string.Empty;
                        OnClickShow(itemList[i].gameObject);
                        break;
                    }
                }

            }
            else
            {

                for (int i = 0; i < itemList.Count; i++)
                {
                    if (itemList[i].name == weaponName)
                    {
                        firstShowclick = false;
                        OnClickShow(itemList[i].gameObject);

                        break;
                    }
                }
            }

            // forbid is cleared here, so only the refresh that set it keeps the current view.
            forbid = false;
        }

        // The two equipped-slot items are refreshed from the current bag after every list rebuild.
        m_EquipMainGun.UiGunData(GunMgr.Instance.GetCurEquipBagGun(GunMgr.GunpLace.E_MinaGun));
        m_EquipSubgroupGun.UiGunData(GunMgr.Instance.GetCurEquipBagGun(GunMgr.GunpLace.E_SubgroupGun));
    }

    /// <summary>
    /// Shows the gun by identifier.
    /// </summary>
    /// <param name="id">Identifier.</param>
    public void ShowGunById(int id)
    {
        // Looks for the list item named by id. If the current tab does not contain it, the tab for
        // all types is built and the search is repeated; an ID found in neither list shows
        // nothing.
        Transform tr = transform.Find("down_scrollview/down_grid/" + id);
        if (tr == null)
        {
            OnToggleType(weapons[(int)eWeaponType.All].gameObject);
            tr = transform.Find("down_scrollview/down_grid/" + id);
        }
        if (tr != null)
        {
            firstShowclick = false;
            StorageMgr.Instance.SelectType = (int)SelectType.Gun;
            OnClickShow(tr.gameObject);
        }
    }

    private void ShowOrHideTheFuckingAttr(UILabel label, float value, bool percent = false)
    {
        // A zero change hides the label and its arrow. Otherwise both are shown, and with percent
        // set 0.05 is shown as "5.0%".
        if (value == 0)
        {
            label.gameObject.SetActive(false);
            label.transform.parent.Find("arrow").gameObject.SetActive(false);
        }
        else
        {
            label.gameObject.SetActive(true);
            label.transform.parent.Find("arrow").gameObject.SetActive(true);
            if (percent)
                label.text = value.ToString("0.0%");
            else
                label.text = value.ToString();
        }
    }

    /// <summary>
    /// Resets the widgets that only some weapons show, so a weapon shown earlier leaves no price
    /// icon or max marker behind.
    /// </summary>
    private void ItemInit()
    {
        max.gameObject.SetActive(false);
        objPrice.SetActive(false);
        RMB.gameObject.SetActive(false);
        gold.gameObject.SetActive(false);
        diamond.gameObject.SetActive(false);
        afterBuy.transform.Find("spr_S").gameObject.SetActive(false);
    }
}
