/*
 * Runs the main lobby screen. Awake looks up its buttons and labels by child path, wires their
 * click handlers and builds the hero model. It then sets each gift, activity, lock and red-dot
 * marker from the state of various managers. OnEnable and OnDisable add and remove the same set of
 * network and Messenger listeners, and start or stop the red-packet countdown. Most navigation
 * handlers tear down the hero model, block input and load another screen with CloseMain as its
 * callback. Server round trips register a listener just before sending and remove it in the reply
 * handler, passing results through fields such as dt_Net, netTime_long and delayTime.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using tf;
using Net;

public class UIMainMenu : UIBase
{
    //全局变量定义区域-功能区务必写好注解!

    private const int maxID = 4;

    /// <summary>
    /// Maps the four mode buttons to their GameMode so one shared click handler can dispatch on the
    /// clicked object. It is filled with Add at the end of InitComp, and Add throws on a duplicate
    /// key, so InitComp must run once per instance.
    /// </summary>
    private Dictionary<GameObject, GameMode> GameTypeDict = new Dictionary<GameObject, GameMode>();
    /// <summary>
    /// equipment, shop, weapon, setting and sign are overwritten in InitComp by child-path lookups,
    /// so whatever the inspector assigns to them is replaced.
    /// </summary>
    public UIButton equipment;  //装备商店按钮
    public UIButton shop;    //物品商店按钮
    public UIButton weapon;  //枪械绘制按钮
    public UIButton setting; //设置按钮
    public UIButton equip;    //装备按钮
    public UIButton sign;    //签到
    /// <summary>
    /// storyBtn, chaBtn, athBtn and pvpBtn are never looked up in code. They must be assigned in
    /// the inspector, or InitComp throws when it wires their clicks.
    /// </summary>
    public UIButton storyBtn;    //剧情模式
    public UIButton chaBtn;  //无限挑战模式
    public GameObject m_btn_UnicomVIPB;//联通月卡
    public GameObject btn_CMCCVip;//移动月卡
    public GameObject btn_CTCVIP;//移动月卡
    public GameObject m_bat_SorceExchange;//积分兑换
    [HideInInspector]
    public GameObject m_btn_GoldEgg;//砸金蛋
    [HideInInspector]
    public GameObject m_btn_RedPacket;//红包
    [HideInInspector]
    public UILabel m_lblRedPacketTime;//红包新手引导
    [HideInInspector]
    public GameObject m_GuMiVideo;//咪咕视频
    /// <summary>
    /// The lock overlays (chaLockGo, athLockGo, pvpLockGo) and the matching pvpAnim, athAnim and
    /// chaAnim objects also come only from the inspector. InitComp sets each overlay to the
    /// opposite of its animation.
    /// </summary>
    public GameObject chaLockGo;
    public UIButton athBtn;  //无尽模式
    public GameObject athLockGo;
    public UIButton pvpBtn;//PVP对战
    public GameObject pvpLockGo;
    public GameObject btnVipGift;    //VIP礼包
    public GameObject btnNewGift;    //新手礼包
    public GameObject btnActive; //活动中心
    public GameObject btnLeishen;    //限时神器（雷撕）
    public GameObject btnHeilong;    //限时神器（黑龙）
    public GameObject btnDuhuang;   //限时神器（毒蝗）
    public GameObject btnBingSha;   //限时神器（冰砂）
    [HideInInspector]
    public GameObject m_btnGreenDog;//限时神器（猴）
    public GameObject levelAction;   //活动的icon按钮
    public GameObject btnNewComer;  //新人礼包
    public GameObject newComerGetGo;    //可领取提示图片
    public UILabel lblNewComer; //新人礼包倒计时
    public GameObject btnNewComerDot;   //可领取提示点
    public GameObject btnSevenDay;  //七日挑战
    public GameObject lblQQ;    //QQ群
    /// <summary>
    /// The three gift grids are reassigned in InitComp from the GiftGrid, GiftGrid_2 and GiftGrid_3
    /// children.
    /// </summary>
    public UIGrid giftGrid;
    public UIGrid giftGrid_2;
    public UIGrid giftGrid_3;
    public GameObject pvpActiveBegin;//pvp活动开始
    /// <summary>
    /// uitop is not looked up in code. InitComp calls its Awake directly, so it must be assigned in
    /// the inspector.
    /// </summary>
    public UITop uitop; //顶部
    /// <summary>
    /// Both storage models are reloaded on every SignIn call, so these fields hold the last values
    /// read.
    /// </summary>
    private StoragePushSignModel signModel;
    private StorageModel lastSignTime;
    /// <summary>
    /// A transparent drag area whose drag rotates heroParent and whose click plays the hero's UI
    /// animation.
    /// </summary>
    private Transform dragPlayer;
    /// <summary>
    /// Created in InitComp. Navigation handlers call UnInitialize on it before loading another
    /// screen.
    /// </summary>
    private UIPlayer curPlayer = null;
    private GameObject heroParent;
    public GameObject pvpAnim;
    public GameObject athAnim;
    public GameObject chaAnim;
    private GameObject btnTest;//新按钮测试

    /// <summary>
    /// These initializers run when the component instance is created, before Awake, so they read
    /// local storage at that moment. For startTimeModel, an empty SaveValue means the seven-day
    /// activity was never opened and "-1" means it has ended. Any other value is the start day as a
    /// yyyyMMdd integer.
    /// </summary>
    private StorageModel startTimeModel = LocalStorageMgr.Instance.GetLocalData<StorageModel>(GoodsFactory.Types.TFire_SevenDayStartTime);
    /// <summary>
    /// Holds one record per claimed novice gift, keyed by claim ID, each with the claim Time and
    /// the NextDelay until the next gift. Reading index ID-1 gives the record of the previous
    /// claim.
    /// </summary>
    private StorageNewGiftDataModel newComerDataModel = LocalStorageMgr.Instance.GetLocalData<StorageNewGiftDataModel>(GoodsFactory.Types.TFire_NewComerGiftData);
    /// <summary>
    /// SaveValue holds the next novice-gift claim ID as text. An empty value means nothing has been
    /// claimed yet, and the code then treats the ID as 1.
    /// </summary>
    private StorageModel newComerCanGetIDModel = LocalStorageMgr.Instance.GetLocalData<StorageModel>(GoodsFactory.Types.TFire_NewComerGetTimes);

    /// <summary>
    /// Holds the two effect objects under btnVipGift and btnNewGift, which isShowEff turns on or
    /// off together.
    /// </summary>
    List<GameObject> listEff = new List<GameObject>();

    /// <summary>
    /// This is a private CountDownMgr for the red-packet label, kept apart from
    /// CountDownMgr.Instance, which the novice gift uses. RedPacketCountDownEnd ends it and clears
    /// it to null.
    /// </summary>
    private CountDownMgr m_RedPacketCountDown = null;

    /// <summary>
    /// Sets the order of the automatic pop-ups: the red packet first, then sign-in, then nothing.
    /// </summary>
    public enum PopUpUItype
    {
        P_RedPacket,    //红包
        P_SignIn,    //签到
        P_End,
    }

    /// <summary>
    /// Starts at the default P_RedPacket and only ever moves forward. The pop-up chain therefore
    /// runs once per component instance.
    /// </summary>
    private PopUpUItype m_curPopUi;//当前弹出UI

    //红包
    #region
    private int netDate = 0;
    /// <summary>
    /// The server timestamp cast to int, handed to the seven-day activity UI.
    /// </summary>
    private int netDateStemp = 0;
    /// <summary>
    /// The server time as a DateTime, which OnEnterActive compares against the stored start day.
    /// </summary>
    private DateTime dt_Net;
    private DateTime dt_First;
    /// <summary>
    /// A single slot: a second RequestServerTimes before the first reply replaces the callback that
    /// will run.
    /// </summary>
    private Action OnGetTimeSuccCall;
    /// <summary>
    /// The server timestamp from the novice-package reply header. It is saved as the claim time of
    /// a successful claim.
    /// </summary>
    private long netTime_long;
    /// <summary>
    /// delayTime is the wait the server requires since the previous claim. delayTime_Next is the
    /// wait after this claim, and it is stored with the claim record.
    /// </summary>
    private int delayTime = 0;
    private int delayTime_Next = 0;
    /// <summary>
    /// The 1-based ID of the novice gift currently being claimed.
    /// </summary>
    private int newComerCanGetID = 0;
    /// <summary>
    /// Receives true when the server reports no further novice gift (next_delay 0).
    /// </summary>
    private Action<bool> OnGetNoviceSuccCall;
    #endregion

    //Awake
    private void Awake()
    {

        // Runs the base setup before any child lookups.
        base.Awake();
        //调用初始化组件方法
        InitComp();
        // Runs after InitComp because it inspects which GiftGrid children InitComp left active.
        CheckLeftIcons();
    }

    //OnEnable
    private void OnEnable()
    {
        //消息监听
        HttpHelper.HH.AddListener(CSCmdType.CS_RAND_NAME_RES, OnRandNameCallBack);
        // These registrations pair with the removals in OnDisable, so replies and messages that
        // arrive while the menu is disabled don't reach it.
        HttpHelper.HH.AddListener(CSCmdType.CS_GET_ACTIVE_CENTER_RES, ReceiveActiveCenter);
        Messenger.AddListener("MSG_DATA_UPDATE", OnDataUpdate);
        Messenger.AddListener("MSG_UP_TASK_UI", UpDataTaskGetCount);
        // Refreshes the red-packet countdown first, so the red packet's state is current before
        // the pop-up chain advances.
        RedPacketCountDownStr();
        PopUpUI();
    }

    //OnDisable
    private void OnDisable()
    {
        HttpHelper.HH.RemoveListener(CSCmdType.CS_RAND_NAME_RES, OnRandNameCallBack);
        HttpHelper.HH.RemoveListener(CSCmdType.CS_GET_ACTIVE_CENTER_RES, ReceiveActiveCenter);
        Messenger.RemoveListener("MSG_DATA_UPDATE", OnDataUpdate);
        Messenger.RemoveListener("MSG_UP_TASK_UI", UpDataTaskGetCount);
        // Stops the private red-packet countdown so it doesn't keep ticking on a hidden label.
        RedPacketCountDownEnd();
    }

    //InitComp
    void InitComp()
    {
        //初始化加载
        equipment = UIHelper.SubComponentGet(transform, "base/btn_equipment", typeof(UIButton).ToString()) as UIButton;
        shop = UIHelper.SubComponentGet(transform, "base/btn_shop", typeof(UIButton).ToString()) as UIButton;
        weapon = UIHelper.SubComponentGet(transform, "base/btn_weapon", typeof(UIButton).ToString()) as UIButton;
        setting = UIHelper.SubComponentGet(transform, "btn_setting", typeof(UIButton).ToString()) as UIButton;
        sign = UIHelper.SubComponentGet(transform, "GiftGrid/btn_sign", typeof(UIButton).ToString()) as UIButton;

        //按钮按钮
        equip = transform.Find("base/equip").GetComponent<UIButton>();
        giftGrid = transform.Find("GiftGrid").GetComponent<UIGrid>();
        giftGrid_2 = transform.Find("GiftGrid_2").GetComponent<UIGrid>();
        giftGrid_3 = transform.Find("GiftGrid_3").GetComponent<UIGrid>();
        lblNewComer = transform.Find("GiftGrid/btnNewComer/lblRemainTime").GetComponent<UILabel>();
        btnActive = transform.Find("GiftGrid/btnActive").gameObject;
        btnNewComer = transform.Find("GiftGrid/btnNewComer").gameObject;
        newComerGetGo = transform.Find("GiftGrid/btnNewComer/sprCanGet").gameObject;
        btnNewComerDot = transform.Find("GiftGrid/btnNewComer/Dot").gameObject;
        btnSevenDay = transform.Find("GiftGrid/btnSevenDay").gameObject;
        btnLeishen = transform.Find("GiftGrid_2/btnLeishen").gameObject;
        btnDuhuang = transform.Find("GiftGrid_2/btnDuhuang").gameObject;
        btnHeilong = transform.Find("GiftGrid_2/btnHeilong").gameObject;
        m_btnGreenDog = UIHelper.ChildObj(transform, "GiftGrid_2/btnGreenDog");
        btnBingSha = transform.Find("GiftGrid_3/btnBingSha").gameObject;
        btnNewGift = transform.Find("GiftGrid_3/btnNewGift").gameObject;
        btnVipGift = transform.Find("GiftGrid_3/btnVipGift").gameObject;
        btn_CMCCVip = transform.Find("GiftGrid_3/btn_CMCCVip").gameObject;
        btn_CTCVIP = transform.Find("GiftGrid_3/btn_CTCVIP").gameObject;
        m_btn_UnicomVIPB = transform.Find("GiftGrid_3/btn_UnicomVIP").gameObject;
        m_bat_SorceExchange = transform.Find("GiftGrid_3/btn_SorceExchange").gameObject;
        m_btn_GoldEgg = transform.Find("GiftGrid_3/btn_GoldEgg").gameObject;
        m_btn_RedPacket = transform.Find("GiftGrid_3/btn_RedPacket").gameObject;
        // m_lblRedPacketTime must exist before OnEnable runs RedPacketCountDownStr, which Awake
        // guarantees by coming first.
        m_lblRedPacketTime = UIHelper.SubComponentGet<UILabel>(transform, "GiftGrid_3/btn_RedPacket/lblRedPacketTime");
        m_GuMiVideo = transform.Find("GiftGrid_3/btnMiGuVideo").gameObject;
        levelAction = transform.Find("LevelGift/levelAction").gameObject;
        pvpActiveBegin = transform.Find("Container/btn_relax/lblActive").gameObject;
        btnTest = transform.Find("btnTest").gameObject;
        lblQQ = transform.Find("Call/lblQQ").gameObject;
        heroParent = UIHelper.Child(transform, "panel_charactor").gameObject;

        // Only these two effect objects are collected; isShowEff toggles nothing else.
        listEff.Add(UIHelper.ChildObj(transform, "GiftGrid_3/btnVipGift/Eff"));
        listEff.Add(UIHelper.ChildObj(transform, "GiftGrid_3/btnNewGift/Eff"));

        dragPlayer = transform.Find("drag_player");

        // All four mode buttons share OnClickGameType. It resolves the mode through GameTypeDict,
        // which is filled further down before any click can arrive.
        UIHelper.AddClickCallbackSelf(storyBtn.gameObject.transform, OnClickGameType);
        UIHelper.AddClickCallbackSelf(chaBtn.gameObject.transform, OnClickGameType); 
        UIHelper.AddClickCallbackSelf(athBtn.gameObject.transform, OnClickGameType);
        UIHelper.AddClickCallbackSelf(pvpBtn.gameObject.transform, OnClickGameType);

        // These buttons share OnClickOther, which branches on the clicked object's name. Renaming
        // one of these children in the scene silently stops its routing.
        UIHelper.AddClickCallbackSelf(equipment.gameObject.transform, OnClickOther);
        UIHelper.AddClickCallbackSelf(shop.gameObject.transform, OnClickOther);
        UIHelper.AddClickCallbackSelf(weapon.gameObject.transform, OnClickOther);
        UIHelper.AddClickCallbackSelf(setting.gameObject.transform, OnClickOther);
        UIHelper.AddClickCallbackSelf(sign.gameObject.transform, OnClickOther);
        UIHelper.AddClickCallback(transform, "base/btn_task", OnClickOther);
        UIHelper.AddClickCallback(transform, "base/btn_role", OnClickOther);

        UIHelper.AddClickCallbackSelf(btnVipGift.transform, OnBuyVIPGift);
        UIHelper.AddClickCallbackSelf(btnNewGift.transform, OnBuyNewGift);
        UIHelper.AddClickCallbackSelf(btnLeishen.transform, OnBuyLeishen);
        UIHelper.AddClickCallbackSelf(btnHeilong.transform, OnBuyHeilong);
        UIHelper.AddClickCallbackSelf(m_btnGreenDog.transform, OnBuyGreenDog);
        UIHelper.AddClickCallbackSelf(btnDuhuang.transform, OnBuyDuhuang);
        UIHelper.AddClickCallbackSelf(btnBingSha.transform, OnBuyBingSha);
        UIHelper.AddClickCallbackSelf(levelAction.transform, ClickLevelAction);
        UIHelper.AddClickCallbackSelf(btnActive.transform, GotoActiveCenter);
        UIHelper.AddClickCallbackSelf(btnNewComer.transform, OnGetNewComer);
        UIHelper.AddClickCallbackSelf(btnSevenDay.transform, OnOpenSevenDayActive);
        UIHelper.AddClickCallbackSelf(equip.gameObject.transform, OnClickOtherEquip);
        UIHelper.AddClickCallbackSelf(btnTest.transform, TestClick);
        UIHelper.AddClickCallbackSelf(m_bat_SorceExchange.transform, ResponseSorceExchange);
        UIHelper.AddClickCallbackSelf(m_btn_GoldEgg.transform, ResponseGoldEgg);
        UIHelper.AddClickCallbackSelf(m_btn_RedPacket.transform, ResponseRedEnvelope);
        UIHelper.AddClickCallbackSelf(m_GuMiVideo.transform, ResponGuMiVideo);

        // Drag and click on the drag area go straight through UIEventListener instead of UIHelper.
        UIEventListener.Get(dragPlayer.gameObject).onDrag = RotatePlayer;
        UIEventListener.Get(dragPlayer.gameObject).onClick = PlayerShowAnimtion;
        // All three month-card buttons open the same ChannelLevel.ordinary1 screen. The channel
        // only decides which of the three is visible, further down.
        UIHelper.AddClickCallbackSelf(m_btn_UnicomVIPB.transform, (GameObject go) => { MonthCard(MonthCardMag.ChannelLevel.ordinary1); });
        UIHelper.AddClickCallbackSelf(btn_CMCCVip.transform, (GameObject go) => { MonthCard(MonthCardMag.ChannelLevel.ordinary1); });
        UIHelper.AddClickCallbackSelf(btn_CTCVIP.transform, (GameObject go) => { MonthCard(MonthCardMag.ChannelLevel.ordinary1); });

        // Computed before the hero is built and used later for the weapon button's dot.
        bool canUpWeapon = GunMgr.Instance.CanCompoundGun() || GunMgr.Instance.CanPremiumOrUpgrade();
        bool canGetTask = TaskMgr.Instance.canGetCount > 0;

        curPlayer = new UIPlayer();
        PlayerDataComp dataComp = DataCenter.Instance.GetPlayerDataComp();
        // The hero model is built from the player's config ID under heroParent.
        curPlayer.Initialize(dataComp.GetConfigID(), heroParent, dataComp, 550);
        // An empty main slot (a backpack not filled yet) leaves the hero without a gun.
        if (GunMgr.Instance.GetEquipGunByType(GunMgr.GunType.Regula) != null)
            curPlayer.ChangeGun(GunMgr.Instance.GetEquipGunByType(GunMgr.GunType.Regula).WeaponConfig.weaponModel);

        // Each paid-gift button is visible while BuyMgr still allows buying its goods.
        // OnDataUpdate repeats these checks when data changes.
        btnVipGift.SetActive(BuyMgr.Instance.CanBuyGoods(GameGoodsID.VIPGift));
        btnNewGift.SetActive(BuyMgr.Instance.CanBuyGoods(GameGoodsID.FirstPayGift));
        btnLeishen.SetActive(BuyMgr.Instance.CanBuyGoods(GameGoodsID.RazorGift));
        btnHeilong.SetActive(BuyMgr.Instance.CanBuyGoods(GameGoodsID.BlackDragonGift));
        m_btnGreenDog.SetActive(BuyMgr.Instance.CanBuyGoods(GameGoodsID.GreenDogGifr));
        btnDuhuang.SetActive(BuyMgr.Instance.CanBuyGoods(GameGoodsID.StormGun));
        btnBingSha.SetActive(UIGunLuckyDrawMgr.Instance.IsInActiveTime());
        levelAction.SetActive(LevelRewardActionMgr.Instance.isConnect);
        // For each mode, the lock overlay and the animation come from the same unlock check, so
        // one of the pair is always on and the other off.
        athLockGo.SetActive(!LevelTypeMgr.IsModeUnLock(LevelType.Level_Endless_Type, false));
        pvpLockGo.SetActive(!LevelTypeMgr.IsModeUnLock(LevelType.Level_PVP_Type, false));
        chaLockGo.SetActive(!LevelTypeMgr.IsModeUnLock(LevelType.Level_Treasure_Type, false));
        athAnim.SetActive(LevelTypeMgr.IsModeUnLock(LevelType.Level_Endless_Type, false));
        pvpAnim.SetActive(LevelTypeMgr.IsModeUnLock(LevelType.Level_PVP_Type, false));
        chaAnim.SetActive(LevelTypeMgr.IsModeUnLock(LevelType.Level_Treasure_Type, false));
        m_btn_UnicomVIPB.SetActive(MonthCardMag.Instance.IsShow(MonthCardMag.Channel.Unicom));
        btn_CMCCVip.SetActive(MonthCardMag.Instance.IsShow(MonthCardMag.Channel.Mobile));
        btn_CTCVIP.SetActive(MonthCardMag.Instance.IsShow(MonthCardMag.Channel.Telecom));
        m_bat_SorceExchange.SetActive(SorceExchangeMag.Ins.IsOpen());
        // The gold-egg button shows when GetDuringActive returns an activity, while the red-packet
        // and video buttons use ActiveIsDuring.
        m_btn_GoldEgg.SetActive(OperateCenter.Instance.GetDuringActive(EnmActiveType.EnmActiveTypeGoldenEgg) != null);
        m_btn_RedPacket.SetActive(OperateCenter.Instance.ActiveIsDuring(EnmActiveType.EnmActiveTypeNewCheckin));
        m_GuMiVideo.SetActive(OperateCenter.Instance.ActiveIsDuring(EnmActiveType.EnmMiguVideo));

        // Red dots mark that an action is available: something can be drawn, upgraded or claimed,
        // or items are in stock.
        btnBingSha.transform.Find("Dot").gameObject.SetActive(UIGunLuckyDrawMgr.Instance.RefreshRedDot());
        equip.transform.Find("dot").gameObject.SetActive(EquipDataMgr.Instance.CanUpEquip());
        btnSevenDay.transform.Find("Dot").gameObject.SetActive(TaskMgr.Instance.GetTotalActiveCanGet() > 0);
        equipment.transform.Find("dot").gameObject.SetActive(ItemMgr.Instance.GetItemNum(5001) > 0);
        weapon.transform.Find("dot").gameObject.SetActive(canUpWeapon);
        btnActive.transform.Find("dot").gameObject.SetActive(OperateCenter.Instance.GetDuringActives().Count > 0);
        transform.Find("base/btn_task/dot").gameObject.SetActive(canGetTask);
        transform.Find("base/btn_role/dot").gameObject.SetActive(RoleTalentMgr.Instance.CanUpTalents());
        m_bat_SorceExchange.transform.Find("Dot").gameObject.SetActive(SorceExchangeMag.Ins.IsDot());
        m_btn_GoldEgg.transform.Find("Dot").gameObject.SetActive(ItemMgr.Instance.GetItemNum(2037) > 0);

        // uitop's Awake is called by hand here, as part of this menu's setup.
        uitop.Awake();
        HideQQ();
        // NoviceGiftBag and Days7Challenge decide whether the GiftGrid buttons stay visible, so
        // they run before the grids are laid out.
        NoviceGiftBag();
        Days7Challenge();
        PvpActiveBegin();

        // Lays out the first two grids again after the visibility changes above.
        giftGrid.Reposition();
        giftGrid_2.Reposition();
        //gamemode类型赋值
        GameTypeDict.Add(storyBtn.gameObject, GameMode.StoryMode);
        GameTypeDict.Add(chaBtn.gameObject, GameMode.ChaMode);
        GameTypeDict.Add(athBtn.gameObject, GameMode.AthMode);
        GameTypeDict.Add(pvpBtn.gameObject, GameMode.PvpMode);

        //入口事件
        SdkSys.Instance.RequestPush("enterPush", LevelPatternMgr.Instance.GetNormalLevelID());


    }
    //显示活动图标
    public void isShowEff(bool isshow)
    {
        // Turns the two gift effects on or off, then refreshes the dots for score exchange, gold
        // egg and red packet and rebuilds the red-packet countdown. The red-envelope and video
        // handlers call it with false before opening their screens. A call with true also advances
        // the pop-up chain.
        for (int i = 0; i < listEff.Count; i++)
        {
            listEff[i].SetActive(isshow);
        }
        m_bat_SorceExchange.transform.Find("Dot").gameObject.SetActive(SorceExchangeMag.Ins.IsDot());
        m_btn_GoldEgg.transform.Find("Dot").gameObject.SetActive(ItemMgr.Instance.GetItemNum(2037) > 0);
        m_btn_RedPacket.transform.Find("Dot").gameObject.SetActive(RedPacketCountShow());
        RedPacketCountDownStr();

        //新手需求 进入截图后弹出UI
        if (isshow)
        {
            PopUpUI();
        }
    }

    //弹窗
    public void PopUpUI()
    {
        // Does nothing until level 110204 counts as passed. From the first state, it moves on to
        // P_SignIn. If the red packet can be drawn, it opens the red packet and stops. Otherwise
        // it calls itself once more, which handles P_SignIn at once: it sets P_End and runs
        // SignIn. A later call (from OnEnable or isShowEff(true)) after the red packet reaches the
        // sign-in step. Once the state is P_End, every call falls to default.
        if (LevelPatternMgr.Instance.IslevelSuccess(110204))
        {
            switch (m_curPopUi)
            {
                case PopUpUItype.P_RedPacket:
                    {
                        m_curPopUi = PopUpUItype.P_SignIn;
                        // The state has already moved on before this check, so the red packet is
                        // offered at most once per instance even if it stays drawable.
                        if (RedPacketCountShow())
                        {
                            //打开红包界面
                            ResponseRedEnvelope(m_btn_RedPacket);
                            break;
                        }
                        else
                        {
                            PopUpUI();
                        }
                    }
                    break;
                case PopUpUItype.P_SignIn:
                    {
                        m_curPopUi = PopUpUItype.P_End;
                        SignIn();
                    }
                    break;
                default:
                    break;
            }
        }
    }

    //签到
    private void SignIn()
    {
        // Uses a per-day record keyed by today's timestamp, whose State 1 means the sign-in dialog
        // should pop up. If there is no record for today, it creates one with State 0 when
        // lastSignTime equals today's date and State 1 otherwise. If a record exists, it is reset
        // to 0 once today's sign-in is stored, and is left as it was otherwise.
        if (SignMgr.Instance.isShow && LevelPatternMgr.Instance.IslevelSuccess(110204))
        {
            signModel = LocalStorageMgr.Instance.GetLocalData<StoragePushSignModel>(GoodsFactory.Types.TFire_SignPush);
            lastSignTime = LocalStorageMgr.Instance.GetLocalData<StorageModel>(GoodsFactory.Types.TFire_SignTime);
            long key = UnGfx.GenerateTimeStamp(DateTime.Today);
            StoragePushSignData data = signModel.GetLocalData(key);
            if (data == null)
            {
                // Compares against today formatted with the current culture's short-date "d"
                // pattern. The stored value must use that same format to match.
                if (string.Equals(lastSignTime.SaveValue, DateTime.Today.ToString("d")))
                {
                    signModel.SetLocalData(key, 0);
                }
                else
                {
                    signModel.SetLocalData(key, 1);
                }
                data = signModel.GetLocalData(key);
            }
            else
            {
                if (string.Equals(lastSignTime.SaveValue, DateTime.Today.ToString("d")))
                {
                    signModel.SetLocalData(key, 0);
                }
                data = signModel.GetLocalData(key);
            }
            if (data.State == 1)
            {
                // Opens the sign-in dialog through the same path as a manual click, which first
                // fetches server time.
                OnClickOther(sign.gameObject);
            }
            else
            {
                return;
            }
        }
    }

    //显示pvp活动开始的字样
    private void PvpActiveBegin()
    {
        // The label shows exactly while HallSys holds PVP activity info.
        if (HallSys.Instance.pvpActiveInfo != null)
        {
            pvpActiveBegin.SetActive(true);
        }
        else
        {
            pvpActiveBegin.SetActive(false);
        }
    }

    //priavte是否隐藏QQ群
    private void HideQQ()
    {
        // BlockChannels is an '&'-separated list of channel IDs, and lblQQ is hidden when
        // SdkSys.ChannelID equals any entry. For example, "a&b" with ChannelID "b" hides it. An
        // empty list splits into one empty entry, which only an empty ChannelID matches.
        string hideQQchannels = SdkSys.BlockChannels;
        string[] channels = hideQQchannels.Split(new char[] { '&' });
        bool showQQ = true;
        for (int i = 0; i < channels.Length; i++)
        {
            if (SdkSys.ChannelID == channels[i])
            {
                showQQ = false;
            }
        }
        lblQQ.SetActive(showQQ);
    }

    //是否显示7日活动
    private void Days7Challenge()
    {
        // An empty value (never opened) and any start date keep the button visible; only the
        // stored "-1" hides it. A value that is not numeric makes int.Parse throw.
        if (string.IsNullOrEmpty(startTimeModel.SaveValue))
        {
            btnSevenDay.SetActive(true);
        }
        else if (int.Parse(startTimeModel.SaveValue) == -1)
        {
            btnSevenDay.SetActive(false);
        }
        else
        {
            btnSevenDay.SetActive(true);
        }
    }

    public void NoviceGiftBag()
    {
        // Picks one case. With no claim ID stored, the first gift is marked as claimable. If the
        // countdown is over or the last gift has been claimed, the button is hidden. Offline, or
        // with no countdown running, a countdown is rebuilt from the previous claim's record.
        // Otherwise the running shared countdown is rebound to this label.
        if (string.IsNullOrEmpty(newComerCanGetIDModel.SaveValue))
        {
            InitNewComer();
        }
        else if (CountDownMgr.Instance.ActiveIsOver || isFinished())
        {
            btnNewComer.SetActive(false);
        }
        //没网
        else if (CountDownMgr.Instance.isNoNet)
        {
            newComerCanGetID = !string.IsNullOrEmpty(newComerCanGetIDModel.SaveValue) ?
                int.Parse(newComerCanGetIDModel.SaveValue) : 1;
            StorageNewGiftData newComerData = newComerDataModel.GetLocalData(newComerCanGetID - 1);
            long nowTime = UnGfx.GenerateTimeStamp(DateTime.Now);
            // The local delayTime hides the field of the same name; the field is not changed here.
            // Remaining time is NextDelay minus the time elapsed since that claim. For example,
            // with Time 1000, NextDelay 3600 and now 2000, the result is 3600 - 1000 = 2600. If
            // the wait has already passed, the value is zero or negative.
            long delayTime = newComerData.NextDelay - (nowTime - newComerData.Time);
            CountDownMgr.Instance.InitDelayTime = delayTime;
            CountDownMgr.Instance.InitCountDown(lblNewComer, OnCountDownFinish);
        }
        else if (CountDownMgr.Instance.GetRemainTime() == 0)
        {
            // No countdown runs (as after a restart): the saved claim tells when the next gift is due.
            StorageNewGiftData newComerData = newComerDataModel.GetLocalData(int.Parse(newComerCanGetIDModel.SaveValue) - 1);
            // This is the same arithmetic in another order: 1000 + 3600 - 2000 = 2600 for the
            // numbers above.
            CountDownMgr.Instance.InitDelayTime = newComerData.Time + newComerData.NextDelay - UnGfx.GenerateTimeStamp(DateTime.Now);
            CountDownMgr.Instance.InitCountDown(lblNewComer, OnCountDownFinish);
        }
        else
        {
            CountDownMgr.Instance.RefreshCountDown(lblNewComer, OnCountDownFinish);
        }
        // A running countdown is shown instead of the claim marks.
        if (CountDownMgr.Instance.GetRemainTime() > 0)
        {
            btnNewComerDot.SetActive(false);
            newComerGetGo.SetActive(false);
            lblNewComer.gameObject.SetActive(true);
        }
    }

    //是否显示红包
    public bool RedPacketCountShow()
    {
        // The red packet can be drawn while its activity runs, if it was never drawn (stored time
        // 0) or lDiff is positive, and fewer than 7 draws were made. For example, drawCount 7
        // blocks drawing whatever the date. Both stored strings go through Parse, which throws if
        // they are not numeric.
        bool canDraw = false;
        if (OperateCenter.Instance.ActiveIsDuring(EnmActiveType.EnmActiveTypeNewCheckin))
        {
            long lastDrawTime = long.Parse(StorageActiveModel.Ins.LoadInfo(EnmActiveType.EnmActiveTypeNewCheckin, ActiveSignInDrawMode.sSignInDrawTime));
            int drawCount = int.Parse(StorageActiveModel.Ins.LoadInfo(EnmActiveType.EnmActiveTypeNewCheckin, ActiveSignInDrawMode.sSignInDrawNum));
            int lDiff = UnGfx.DateDiffDay(DateTime.Now, UnGfx.ConvertIntDateTime(lastDrawTime));

            canDraw = ((lastDrawTime == 0) || (lDiff > 0)) && (drawCount < 7);
        }

        return canDraw;
    }

    //倒计时显示红包界面何时刷出
    private void RedPacketCountDownStr()
    {
        if (OperateCenter.Instance.ActiveIsDuring(EnmActiveType.EnmActiveTypeNewCheckin))
        {
            long lastDrawTime = long.Parse(StorageActiveModel.Ins.LoadInfo(EnmActiveType.EnmActiveTypeNewCheckin, ActiveSignInDrawMode.sSignInDrawTime));
            int drawCount = int.Parse(StorageActiveModel.Ins.LoadInfo(EnmActiveType.EnmActiveTypeNewCheckin, ActiveSignInDrawMode.sSignInDrawNum));

            // show is true when a draw has already happened, lDiff is 0 and fewer than 7 draws
            // were made. The label then counts down to the next day's draw.
            bool show = (lastDrawTime > 0) && (UnGfx.DateDiffDay(DateTime.Now, UnGfx.ConvertIntDateTime(lastDrawTime)) == 0)
                && (drawCount < 7);

            if (show)
            {
                // A new private countdown object is made on every call that shows the label.
                m_RedPacketCountDown = new CountDownMgr();
                long time1, time2;
                // Formatting tomorrow as "yyyy/MM/dd" and parsing it back drops the time of day,
                // giving midnight tomorrow. At 21:30, for example, the delay is the 2.5 hours left
                // until midnight, expressed in the units of GenerateTimeStamp.
                time1 = UnGfx.GenerateTimeStamp(Convert.ToDateTime(DateTime.Now.AddDays(1).ToString("yyyy/MM/dd")));
                time2 = UnGfx.GenerateTimeStamp(DateTime.Now);
                m_RedPacketCountDown.InitDelayTime = time1 - time2;
                m_lblRedPacketTime.gameObject.SetActive(true);
                m_RedPacketCountDown.InitCountDown(m_lblRedPacketTime, OnRedPacketCountDownOv);
            }
            else
            {
                m_lblRedPacketTime.gameObject.SetActive(false);
            }

            // The dot is the inverse of show, so it is hidden exactly while the countdown label is
            // shown.
            m_btn_RedPacket.transform.Find("Dot").gameObject.SetActive(!show);
        }
    }

    //倒计时显示红包界面何时刷出 结束
    private void OnRedPacketCountDownOv()
    {
        // At midnight the label is hidden and the dot turned on, matching the state in which
        // RedPacketCountShow lets a new draw happen.
        m_lblRedPacketTime.gameObject.SetActive(false);
        m_btn_RedPacket.transform.Find("Dot").gameObject.SetActive(true);
    }

    //倒计时显示红包界面何时刷出 End
    private void RedPacketCountDownEnd()
    {
        // Hides the label even when no countdown is running, so a disabled menu leaves no stale
        // time showing.
        m_lblRedPacketTime.gameObject.SetActive(false);

        if (m_RedPacketCountDown != null)
        {
            m_RedPacketCountDown.EndCountDown();
            m_RedPacketCountDown = null;
        }
    }

    private void TestClick(GameObject go)
    {
        // Writes an error-level log entry when btnTest is clicked.
        Debug.LogError("log error commit to bugly");
    }
    /// <summary>
    /// 关闭主界面
    /// </summary>
    private void CloseMain()
    {
        // Passed as the completion callback to the screens opened from this menu. It closes the
        // main UI and releases the input block that the click handlers set before loading.
        HallSys.Instance.CloseMainUI();
        UIManager.Instance.BlockInput(false);
    }
    public void ClickLevelAction(GameObject go)
    {
        // Records the button name for statistics before opening the level-reward screen.
        DataStatistics.StatisticsActivityButton(go.name);
        SoundMgr.Instance.PlayClip("Click");
        LevelRewardActionMgr.Instance.LoadUI(ActionType.LevelAction);
    }

    //购买黑龙
    private void OnBuyHeilong(GameObject go)
    {
        // The purchase handlers share this pattern: they set the statistics buy point to MainUI,
        // then ask the SDK to pop up payment for the pay point that BuyMgr maps from the goods ID.
        SoundMgr.Instance.PlayClip("Click");
        DataStatistics.buyPointType = BuyPointType.MainUI;
        SdkSys.Instance.RequestPop(BuyMgr.Instance.GetTruePayPoint(GameGoodsID.BlackDragonGift),
            SdkSys.GetSDKPosition(SdkSys.SDKPosition.mainWindow), LevelPatternMgr.Instance.GetNormalLevelID());
    }

    //购买限时绿皮狗
    private void OnBuyGreenDog(GameObject go)
    {
        SoundMgr.Instance.PlayClip("Click");
        DataStatistics.buyPointType = BuyPointType.MainUI;
        // Same purchase flow, for the GreenDogGifr goods ID.
        SdkSys.Instance.RequestPop(BuyMgr.Instance.GetTruePayPoint(GameGoodsID.GreenDogGifr),
            SdkSys.GetSDKPosition(SdkSys.SDKPosition.mainWindow), LevelPatternMgr.Instance.GetNormalLevelID());
    }

    //购买毒皇
    private void OnBuyDuhuang(GameObject go)
    {
        SoundMgr.Instance.PlayClip("Click");
        DataStatistics.buyPointType = BuyPointType.MainUI;
        // Same purchase flow, for the StormGun goods ID.
        SdkSys.Instance.RequestPop(BuyMgr.Instance.GetTruePayPoint(GameGoodsID.StormGun),
            SdkSys.GetSDKPosition(SdkSys.SDKPosition.mainWindow), LevelPatternMgr.Instance.GetNormalLevelID());
    }

    //购买冰砂
    private void OnBuyBingSha(GameObject go)
    {
        SoundMgr.Instance.PlayClip("Click");
        // Unlike the other gift buttons, this one opens the lucky-draw screen instead of a
        // payment.
        UIGunLuckyDrawMgr.Instance.LoadUI(null);
    }

    //打开七日挑战
    private void OnOpenSevenDayActive(GameObject go)
    {
        // Both paths need server time first. An empty start value records today's server date as
        // the start; otherwise the elapsed days are checked.
        if (string.IsNullOrEmpty(startTimeModel.SaveValue))
        {
            RequestServerTimes(OnSetFirstTime);
        }
        else
        {
            RequestServerTimes(OnEnterActive);
        }
    }
    //首次进入7日活动
    public void OnSetFirstTime()
    {
        // Stores the server date as a yyyyMMdd integer string, which OnEnterActive parses back.
        startTimeModel.SaveValue = netDate.ToString();
        startTimeModel.Save();
        UIActiveChallengeMgr.Instance.LoadUI(null, netDateStemp);
    }
    //进入7日活动
    public void OnEnterActive()
    {
        // Rebuilds the start day at midnight and counts whole days to the server time. For
        // example, six days and 23 hours give ts.Days 6, and the activity still opens. Seven full
        // days give 7, so the activity is marked ended with "-1" and its button hidden.
        int startDate = int.Parse(startTimeModel.SaveValue);
        string timestamp = System.DateTime.ParseExact(startDate.ToString(), "yyyyMMdd", null).ToString("yyyy-MM-dd");
        System.DateTime beginTime = Convert.ToDateTime(timestamp);
        TimeSpan ts = dt_Net - beginTime;
        if (ts.Days >= 7)
        {
            TipMgr.Instance.setTipInfo("活动已结束");
            startTimeModel.SaveValue = (-1).ToString();
            startTimeModel.Save();
            btnSevenDay.SetActive(false);
        }
        else
        {
            UIActiveChallengeMgr.Instance.LoadUI(null, netDateStemp);
        }

    }
    //服务器
    private void RequestServerTimes(System.Action callback)
    {
        // The listener is added on every call, and OnGetServerTime removes it after any reply. The
        // stored callback runs only on a successful reply.
        OnGetTimeSuccCall = callback;
        Net.HttpHelper.HH.AddListener(CSCmdType.GET_SERVER_TIME_RES, OnGetServerTime);
        Net.HttpHelper.HH.SendMsg(CSCmdType.GET_SERVER_TIME_REQ, new GetServerTimeReq());
    }
    public void OnGetServerTime(Message msg)
    {
        bool succ = false;

        if (msg != null)
        {
            GetServerTimeRes netDataTime = msg.Body<GetServerTimeRes>();
            if (netDataTime != null)
            {
                if (netDataTime.RetCode == 0)
                {
                    // Keeps the timestamp as an int for the seven-day UI, and a DateTime and a
                    // yyyyMMdd integer for the date logic.
                    netDateStemp = (int)netDataTime.cur_timestamp_ins;
                    dt_Net = UnGfx.ConvertIntDateTime(netDataTime.cur_timestamp_ins);
                    netDate = int.Parse(dt_Net.ToString("yyyyMMdd"));
                    succ = true;
                }
            }
        }

        // A failed or empty reply leaves netDate and dt_Net unchanged and skips the callback, so
        // nothing opens.
        if (OnGetTimeSuccCall != null)
        {
            if (succ)
            {
                OnGetTimeSuccCall();
            }
        }

        Net.HttpHelper.HH.RemoveListener(CSCmdType.GET_SERVER_TIME_RES, OnGetServerTime);
    }

    //新手礼包
    private void InitNewComer()
    {
        // Resets the label and shows the dot, so the first gift appears claimable at once. The
        // server still decides on the claim.
        newComerCanGetID = !string.IsNullOrEmpty(newComerCanGetIDModel.SaveValue) ?
            int.Parse(newComerCanGetIDModel.SaveValue) : 1;

        lblNewComer.text = "00:00:00";
        lblNewComer.gameObject.SetActive(false);
        btnNewComerDot.SetActive(true);
    }

    //领取新手礼包
    private void OnGetNewComer(GameObject go)
    {
        // Re-reads the ID from storage on each click, so a claim saved earlier in this session is
        // reflected.
        newComerCanGetID = !string.IsNullOrEmpty(newComerCanGetIDModel.SaveValue) ?
            int.Parse(newComerCanGetIDModel.SaveValue) : 1;
        RequestNovice(OnGetNoviceSucc, newComerCanGetID);
    }

    public void RequestNovice(Action<bool> callback, int rewardID)
    {
        // The reply handler reads this callback field, so only the last request's callback is
        // used.
        OnGetNoviceSuccCall = callback;
        HttpHelper.HH.AddListener(CSCmdType.CS_QUERY_NOVICE_PACKAGE_RES, OnGetNoviceRes);
        CSQueryNovicePackageReq q = new CSQueryNovicePackageReq();
        q.id = rewardID;
        HttpHelper.HH.SendMsg(CSCmdType.CS_QUERY_NOVICE_PACKAGE_REQ, q);
    }
    private void OnGetNoviceRes(Message msg)
    {
        bool succ = false;
        bool isFinish = false;
        if (msg != null)
        {
            CSQueryNovicePackageRes res = msg.Body<CSQueryNovicePackageRes>();
            if (res != null && res.RetCode == 0)
            {
                // delay is the wait required since the previous claim, and next_delay the wait
                // after this one. The header timestamp is the server's current time.
                delayTime = res.delay;
                delayTime_Next = res.next_delay;
                netTime_long = msg.Head.timestamp;
                // Converts the reply's goods list into GoodsFactory entries, in the same order.
                GoodsFactory.GoodsStandard[] goods = new GoodsFactory.GoodsStandard[res.goods_list.Count];

                for (int i = 0; i < res.goods_list.Count; i++)
                {
                    GoodsFactory.GoodsStandard goodsStandard = new GoodsFactory.GoodsStandard();

                    goodsStandard.GoodsID = res.goods_list[i].goods_id;
                    goodsStandard.GoodsType = (GoodsFactory.Types)res.goods_list[i].goods_type;
                    goodsStandard.Number = res.goods_list[i].goods_num;
                    goods[i] = goodsStandard;
                }

                // With no earlier record lastTime is 0, so needTime is the whole server timestamp.
                // Otherwise it is the time since the previous claim. For example, lastTime 1000,
                // server time 4000 and delay 3600 give needTime 3000. That is less than 3600, so
                // the remaining 600 are counted down and the rewards are only previewed.
                StorageNewGiftData newComerData = newComerDataModel.GetLocalData(newComerCanGetID - 1);
                long lastTime = newComerData == null ? 0L : newComerData.Time;
                long needTime = netTime_long - lastTime;

                if (needTime >= delayTime)
                {
                    // Enough time has passed: the goods are granted and the claim counts as
                    // successful.
                    GetNoviceReward(goods);
                    succ = true;
                }
                else
                {
                    long remainTime = delayTime - needTime;
                    CountDownMgr.Instance.RefreshCountDown((int)remainTime, lblNewComer, OnCountDownFinish);
                    lblNewComer.gameObject.SetActive(true);
                    btnNewComerDot.SetActive(false);
                    ShowNoviceReward(goods);
                }

                // next_delay 0 marks the final gift. It reaches OnGetNoviceSucc only when the
                // claim succeeded.
                isFinish = res.next_delay == 0;
            }
            else if (res != null)
            {
                TipMgr.Instance.SetNetTipInfo(res.RetCode);
            }
        }
        HttpHelper.HH.RemoveListener(CSCmdType.CS_QUERY_NOVICE_PACKAGE_RES, OnGetNoviceRes);

        // The callback runs only for a granted claim. Early or failed requests skip it, so no
        // record is saved.
        if (OnGetNoviceSuccCall != null)
        {
            if (succ)
            {
                OnGetNoviceSuccCall(isFinish);
            }
        }
    }
    //领取新手礼包成功
    private void OnGetNoviceSucc(bool isFinish)
    {
        // Every successful claim is recorded under its ID with the server time and the next wait.
        // The final claim hides the button, and the record it leaves is what isFinished looks for
        // at index maxID. Any other claim saves the ID plus one and starts the countdown. For
        // example, claim 2 with next_delay 7200 stores record 2, saves "3" and counts down 7200.
        if (isFinish)
        {
            btnNewComer.SetActive(false);
            newComerDataModel.SetLocalData(newComerCanGetID, netTime_long, delayTime_Next);
            newComerDataModel.Save();
        }
        else
        {
            btnNewComerDot.SetActive(false);
            newComerGetGo.SetActive(false);
            lblNewComer.gameObject.SetActive(true);
            newComerDataModel.SetLocalData(newComerCanGetID, netTime_long, delayTime_Next);
            newComerDataModel.Save();
            newComerCanGetIDModel.SaveValue = (newComerCanGetID + 1).ToString();
            newComerCanGetIDModel.Save();
            CountDownMgr.Instance.RefreshCountDown(delayTime_Next, lblNewComer, OnCountDownFinish);
        }
    }
    private void OnCountDownFinish()
    {
        // The label check skips the UI update if the label has been destroyed. The shared
        // countdown is ended either way.
        if (lblNewComer != null)
        {
            btnNewComerDot.SetActive(true);
            lblNewComer.gameObject.SetActive(false);
        }
        CountDownMgr.Instance.EndCountDown();
    }
    //领取后展示奖励
    void GetNoviceReward(GoodsFactory.GoodsStandard[] arrGoods)
    {
        // Adds the goods locally and shows them in the Get state. ShowGuideFingers is passed as
        // the callback that resumes the guide.
        GuideMgr.Instance.FinishInstruction();
        GoodsFactory.AddGoods(arrGoods);
        UIRewardMgr.Instance.LoadUIByReward(arrGoods, ShowGuideFingers, false, null, UIRewardMgr.ShowState.Get);
    }
    //展示奖励
    void ShowNoviceReward(GoodsFactory.GoodsStandard[] arrGoods)
    {
        // Shows the same rewards in the ViewReward state without adding any goods, and hides the
        // claim mark.
        GuideMgr.Instance.FinishInstruction();
        newComerGetGo.SetActive(false);
        UIRewardMgr.Instance.LoadUIByReward(arrGoods, ShowGuideFingers, false, null, UIRewardMgr.ShowState.ViewReward);
    }
    //指引
    void ShowGuideFingers()
    {
        GuideMgr.Instance.DoInstruction();
    }
    private bool isFinished()
    {
        // Counts the novice gifts as finished once the record at index maxID (4) exists and has a
        // non-zero Time.
        StorageNewGiftData lastNewComerData = newComerDataModel.GetLocalData(maxID);
        if (lastNewComerData == null || lastNewComerData.Time == 0L)
        {
            return false;
        }

        return true;
    }

    private void PlayerShowAnimtion(GameObject go)
    {
        // Passes this component to the hero's UI animation.
        curPlayer.PlayUIAnimation(this);
    }

    //进入活动
    private void GotoActiveCenter(GameObject go)
    {
        SoundMgr.Instance.PlayClip("Click");

        // The reply is handled by ReceiveActiveCenter, registered in OnEnable rather than here.
        HttpHelper.HH.SendMsg(CSCmdType.CS_GET_ACTIVE_CENTER_REQ, new CSGetActiveCenterReq() { action_type = 2 }, false);
    }

    //购买雷撕
    private void OnBuyLeishen(GameObject go)
    {
        SoundMgr.Instance.PlayClip("Click");
        DataStatistics.buyPointType = BuyPointType.MainUI;
        SdkSys.Instance.RequestPop(BuyMgr.Instance.GetTruePayPoint(GameGoodsID.RazorGift),
            SdkSys.GetSDKPosition(SdkSys.SDKPosition.mainWindow), LevelPatternMgr.Instance.GetNormalLevelID());
    }

    //购买新手礼包
    private void OnBuyNewGift(GameObject go)
    {
        SoundMgr.Instance.PlayClip("Click");
        DataStatistics.buyPointType = BuyPointType.MainUI;
        SdkSys.Instance.RequestPop(BuyMgr.Instance.GetTruePayPoint(GameGoodsID.FirstPayGift),
            SdkSys.GetSDKPosition(SdkSys.SDKPosition.mainWindow), LevelPatternMgr.Instance.GetNormalLevelID());
    }

    //购买VIP礼包
    private void OnBuyVIPGift(GameObject go)
    {
        SoundMgr.Instance.PlayClip("Click");
        DataStatistics.buyPointType = BuyPointType.MainUI;
        SdkSys.Instance.RequestPop(BuyMgr.Instance.GetTruePayPoint(GameGoodsID.VIPGift),
            SdkSys.GetSDKPosition(SdkSys.SDKPosition.mainWindow), LevelPatternMgr.Instance.GetNormalLevelID());
    }

    //Rotate the player
    private void RotatePlayer(GameObject go, Vector2 delta)
    {
        // Horizontal drag turns the hero around the Y axis, with the sign reversed: dragging right
        // by 10 units rotates it by -10 degrees.
        heroParent.transform.Rotate(0f, -delta.x, 0f);
    }

    /// <summary>
    /// 点击故事模式和无限模式和挑战模式按钮后响应的事件
    /// </summary>
    /// <param name="go"></param>
    private void OnClickGameType(GameObject go)
    {
        // Objects that are not in GameTypeDict are ignored. Story mode has no unlock check; the
        // other three check and proceed only when the mode is unlocked.
        if (!GameTypeDict.ContainsKey(go))
        {
            return;
        }
        GameMode type = GameTypeDict[go];
        switch (type)
        {
            case GameMode.StoryMode:
                curPlayer.UnInitialize();
                SoundMgr.Instance.PlayClip("Click");
                UIManager.Instance.BlockInput(true);
                //剧情模式
                UIStoryLevelMgr.Instance.LoadUI(CloseMain);
                break;
            case GameMode.ChaMode:
                SoundMgr.Instance.PlayClip("Click");
                // The check passes true where InitComp passes false, presumably to show feedback
                // when the mode is locked.
                if (LevelTypeMgr.IsModeUnLock(LevelType.Level_Treasure_Type, true))
                {
                    curPlayer.UnInitialize();
                    UIManager.Instance.BlockInput(true);
                    ModeArderSelectMgr.Instance.LoadUI(CloseMain);
                }
                break;
            case GameMode.AthMode:
                SoundMgr.Instance.PlayClip("Click");
                if (LevelTypeMgr.IsModeUnLock(LevelType.Level_Endless_Type, true))
                {
                    // A new user gets a random-name request instead of entering the mode.
                    // OnRandNameCallBack then opens the change-name pop-up, and the mode has to be
                    // clicked again.
                    if (UserMgr.Instance.IsNewUser())
                    {
                        HttpHelper.HH.SendMsg(CSCmdType.CS_RAND_NAME_REQ, new CSRandNameReq() { Sex = 1 });
                    }
                    else
                    {
                        curPlayer.UnInitialize();
                        UIManager.Instance.BlockInput(true);
                        //无限模式
                        UIChallengeModeSelectMgr.Instance.LoadUI(CloseMain);
                    }
                }
                break;
            case GameMode.PvpMode:
                SoundMgr.Instance.PlayClip("Click");
                if (LevelTypeMgr.IsModeUnLock(LevelType.Level_PVP_Type, true))
                {
                    if (UserMgr.Instance.IsNewUser())
                    {
                        HttpHelper.HH.SendMsg(CSCmdType.CS_RAND_NAME_REQ, new CSRandNameReq() { Sex = 1 });
                    }
                    else
                    {
                        //第一次点击pvp  加载PVP引导
                        StorageModel s = LocalStorageMgr.Instance.GetLocalData<StorageModel>(GoodsFactory.Types.TFire_PVPGuide);
                        s.Load("TFire_PVPGuide");
                        bool ispvpShow = s.SaveValue != "false";
                        if (ispvpShow)
                        {
                            s.SaveValue = "false";
                            s.Save();
                            GuidePVPActive();
                        }
                        else
                        {
                            RequestPVPActive();
                        }
                    }
                }
                break;
            default:
                break;
        }
    }

    //点击其他按钮(下面的四个)执行的事件
    private void OnClickOther(GameObject go)
    {
        // Dispatches on the clicked object's name. Names that match no branch do nothing.
        string goName = go.name;
        if (goName == null) return;

        if (goName == "btn_equipment")
        {
            SoundMgr.Instance.PlayClip("Click");
            // Requests activity type 10. ReceivePVPActive handles that type by opening the gamble
            // screen, so this button shares the handler with the PVP path.
            HttpHelper.HH.AddListener(CSCmdType.CS_GET_ACTIVEINFO_RES, ReceivePVPActive);
            HttpHelper.HH.SendMsg(CSCmdType.CS_GET_ACTIVEINFO_REQ, new CSGetActiveInfoReq() { active_type = 10 }, true);
        }
        else if (goName == "btn_shop")
        {
            //物品商店
            DataStatistics.StatisticsClikButton(go.name);
            curPlayer.UnInitialize();
            SoundMgr.Instance.PlayClip("Click");
            UIManager.Instance.BlockInput(true);
            UIShopMgr.Instance.LoadUI(CloseMain);
        }
        else if (goName == "btn_weapon")
        {
            //武器
            DataStatistics.StatisticsClikButton(go.name);
            curPlayer.UnInitialize();
            SoundMgr.Instance.PlayClip("Click");
            UIManager.Instance.BlockInput(true);
            StorageMgr.Instance.LoadUI(CloseMain, 0);
        }
        else if (goName == "btn_setting")
        {
            //设置
            SoundMgr.Instance.PlayClip("Click");
            MainSettingMgr.Instance.LoadUI();
        }
        else if (goName == "btn_sign")
        {
            //签到
            SoundMgr.Instance.PlayClip("Click");
            DataStatistics.StatisticsActivityButton("sign");
            // Sign-in opens through SeverTime, which sets SignMgr's today from server time before
            // loading the dialog.
            GetServerTimeReq time = new GetServerTimeReq();
            // Sign-in uses a separate handler from RequestServerTimes. While both are registered,
            // each server-time reply reaches both.
            HttpHelper.HH.AddListener(CSCmdType.GET_SERVER_TIME_RES, SeverTime);
            HttpHelper.HH.SendMsg(CSCmdType.GET_SERVER_TIME_REQ, time);
        }
        else if (goName == "btn_task")
        {
            // Daily tasks are checked before the task screen loads.
            TaskMgr.Instance.DectDailyTask();
            //日常
            SoundMgr.Instance.PlayClip("Click");
            UIJobsMgr.Instance.LoadUI(CloseMain);
        }
        else if (goName == "btn_role")
        {
            //角色
            SoundMgr.Instance.PlayClip("Click");
            UIRoleMgr.Instance.LoadUI(CloseMain, 0);
        }
    }



    private void ReceiveActiveCenter(Message msg)
    {
        // Listens for as long as the menu is enabled. Any successful active-center reply stores
        // the data and opens the activity screen, closing this menu; an error code shows a tip.
        if (msg == null) { return; }
        CSGetActiveCenterRes res = msg.Body<CSGetActiveCenterRes>();
        if (res == null) { return; }

        if (res.RetCode == 0)
        {
            OperateCenter.Instance.SetActiveCenter(res, msg.Head.timestamp);
            UIActivityMgr.Instance.SetSimpleActiveMessage(msg);
            curPlayer.UnInitialize();
            UIManager.Instance.BlockInput(true);
            UIActiveMgr.Instance.LoadUI(CloseMain);
        }
        else
        {
            TipMgr.Instance.SetNetTipInfo(res.RetCode);
        }
    }

    //任务按钮红点
    public void UpDataTaskGetCount()
    {
        // Runs on MSG_UP_TASK_UI and repeats the task-dot check from InitComp.
        bool canGetTask = TaskMgr.Instance.canGetCount > 0;
        transform.Find("base/btn_task/dot").gameObject.SetActive(canGetTask);
    }

    //请求签到回调
    void SeverTime(Message msg)
    {
        // Removes its listener after any reply, including a null one, so each sign-in click
        // handles one response.
        if (msg != null)
        {
            GetServerTimeRes time = msg.Body<GetServerTimeRes>();
            if (time != null && time.RetCode == 0)
            {
                //签到
                SignMgr.Instance.SetToday(UnGfx.ConvertIntDateTime(time.cur_timestamp_ins));
                SignMgr.Instance.LoadUI();
            }
            else if (time != null)
            {
                TipMgr.Instance.SetNetTipInfo(time.RetCode);
            }
        }
        else
        {
            HttpHelper.HH.RemoveListener(CSCmdType.GET_SERVER_TIME_RES, SeverTime);
            return;
        }

        HttpHelper.HH.RemoveListener(CSCmdType.GET_SERVER_TIME_RES, SeverTime);
    }

    private void OnDataUpdate()
    {
        //更新UI界面
        btnVipGift.SetActive(BuyMgr.Instance.CanBuyGoods(GameGoodsID.VIPGift));
        btnNewGift.SetActive(BuyMgr.Instance.CanBuyGoods(GameGoodsID.FirstPayGift));
        btnLeishen.SetActive(BuyMgr.Instance.CanBuyGoods(GameGoodsID.RazorGift));
        btnHeilong.SetActive(BuyMgr.Instance.CanBuyGoods(GameGoodsID.BlackDragonGift));
        m_btnGreenDog.SetActive(BuyMgr.Instance.CanBuyGoods(GameGoodsID.GreenDogGifr));
        btnDuhuang.SetActive(BuyMgr.Instance.CanBuyGoods(GameGoodsID.StormGun));
        btnBingSha.SetActive(UIGunLuckyDrawMgr.Instance.IsInActiveTime());
        if (GunMgr.Instance.GetEquipGunByType(GunMgr.GunType.Regula) != null)
            curPlayer.ChangeGun(GunMgr.Instance.GetEquipGunByType(GunMgr.GunType.Regula).WeaponConfig.weaponModel);

        giftGrid.repositionNow = true;
        giftGrid.Reposition();
        giftGrid_2.repositionNow = true;
        giftGrid_2.Reposition();
        giftGrid_3.repositionNow = true;
        giftGrid_3.Reposition();

        bool canUpWeapon = GunMgr.Instance.CanCompoundGun() || GunMgr.Instance.CanPremiumOrUpgrade();
        weapon.transform.Find("dot").gameObject.SetActive(canUpWeapon);

        btnSevenDay.transform.Find("Dot").gameObject.SetActive(TaskMgr.Instance.GetTotalActiveCanGet() > 0);
        btnBingSha.transform.Find("Dot").gameObject.SetActive((UIGunLuckyDrawMgr.Instance.RefreshRedDot()));
        m_btn_RedPacket.transform.Find("Dot").gameObject.SetActive(RedPacketCountShow());
        // Runs last, after the grids reflect the new visibility.
        CheckLeftIcons();
    }
    //进入排行榜
    void OnQueryRankRes(Message msg)
    {
        if (msg != null)
        {
            CSQueryRankRes res = msg.Body<CSQueryRankRes>();
            if (res != null && res.RetCode == 0)
            {
                if (res.rank_type == (int)EnmRankType.EnmRankPvp)
                {
                    curPlayer.UnInitialize();
                    UIManager.Instance.BlockInput(true);
                    PVPRankMgr.Instance.LoadUI(CloseMain, res, msg.Head.timestamp);
                }
            }
            else if (res != null)
            {
                TipMgr.Instance.SetNetTipInfo(res.RetCode);
            }
        }
    }
    void OnRandNameCallBack(Message msg)
    {
        if (msg != null)
        {
            CSRandNameRes res = msg.Body<CSRandNameRes>();
            if (res != null && res.RetCode == 0)
            {
                // Shows the change-name pop-up filled in with the server's random name.
                POPMgr.POPWindow(POPMgr.POPTYPE.ChangeName, res.Name);
            }
            else if (res != null)
            {
                TipMgr.Instance.SetNetTipInfo(res.RetCode);
            }
        }
    }
    private void GuidePVPActive()
    {
        // The guided PVP match takes these steps in order. It starts the guide and empties gun
        // slots 1 to 4. It equips gun 1101, then adds gun 1401 if it isn't owned and equips it. It
        // saves "1" as the last battle gun, queues the MSG_PVP broadcast through Timer and changes
        // scene.
        GuideMgr.Instance.startpvp();                      //pvp引导开始。影响是否弹障碍特效等
        //pvp强引导，保底武器放完全武器中间
        GuideMgr.Instance.start(102, "guide_PVP");
        for (int i = 1; i <= 4; i++)
        {
            GunMgr.Instance.UninstallGun(i);
        }

        int guideGun = 1401;
        int guideID = 1101;
        GunData gun = GunMgr.Instance.GetGunByWeaponID(guideID);

        // The second ReplaceGun below runs after this one, so the gun that ends up equipped is
        // guideGun.
        GunMgr.Instance.ReplaceGun(gun.UniqueID);

        if (!GunMgr.Instance.HaveGun(guideGun))
        {
            WeaponConfig weaponCfg = DataCenter.Instance.WeaponConfigDB[guideGun];
            GunMgr.Instance.AddGun(guideGun, 1, weaponCfg.weaponOrder, weaponCfg.weaponQuality);
        }

        gun = GunMgr.Instance.GetGunByWeaponID(guideGun);

        GunMgr.Instance.ReplaceGun(gun.UniqueID);

        StorageModel s = LocalStorageMgr.Instance.GetLocalData<StorageModel>(GoodsFactory.Types.TFire_LastBattleUseGun);
        s.SaveValue = "1";
        s.Save();

        // The broadcast is queued through Timer before the scene change is requested, rather than
        // sent at once.
        Timer.Instance.Add(0.2f, 1, () => Messenger.Broadcast<string>("MSG_PVP", "MSG_PVP"));

        LevelSys.Instance.GotoScene(210301);
    }

    private void RequestPVPActive()
    {
        // ReceivePVPActive removes this listener after the reply.
        HttpHelper.HH.AddListener(CSCmdType.CS_GET_ACTIVEINFO_RES, ReceivePVPActive);
        HttpHelper.HH.SendMsg(CSCmdType.CS_GET_ACTIVEINFO_REQ, new CSGetActiveInfoReq() { active_type = (int)EnmActiveType.EnmActiveType_PVPRank }, true);
    }

    private void ReceivePVPActive(Message msg)
    {
        if (msg != null)
        {
            // Branches on the reply's activity type. The PVP rank type stores the info and goes on
            // to the player's own rank. Type 10 opens the gamble screen. Other types are ignored.
            // The listener is removed after any reply.
            CSGetActiveInfoRes res = msg.Body<tf.CSGetActiveInfoRes>();
            if (res != null && res.RetCode == 0)
            {
                switch (res.active_type)
                {
                    case (int)EnmActiveType.EnmActiveType_PVPRank:
                        HallSys.Instance.SetPVPActiveInfo(res.pvp_rank_info);
                        RequestMyPVPRank();
                        break;
                    case 10:
                        curPlayer.UnInitialize();
                        UIManager.Instance.BlockInput(true);
                        UIGambleMgr.Instance.LoadUI(CloseMain, msg, 1);
                        break;
                    default:

                        break;
                }
            }
            else if (res != null)
            {
                TipMgr.Instance.SetNetTipInfo(res.RetCode);
            }

        }
        HttpHelper.HH.RemoveListener(CSCmdType.CS_GET_ACTIVEINFO_RES, ReceivePVPActive);
    }

    private void RequestMyPVPRank()
    {
        // Asks for both the PVP and the scuffle rank in one request. The reply opens the PVP mode
        // select.
        HttpHelper.HH.AddListener(CSCmdType.CS_QUERY_MYRANK_RES, OnQueryMyRankRes);
        tf.CSQueryMyRankReq req = new tf.CSQueryMyRankReq();
        req.rank_type.Add((int)EnmRankType.EnmRankPvp);
        req.rank_type.Add((int)EnmRankType.EnmRankScuffle);
        HttpHelper.HH.SendMsg(CSCmdType.CS_QUERY_MYRANK_REQ, req);
    }

    //My Rank
    private void OnQueryMyRankRes(Message msg)
    {
        if (msg != null)
        {
            tf.CSQueryMyRankRes res = msg.Body<tf.CSQueryMyRankRes>();
            if (res != null && res.RetCode == 0)
            {
                // The rank data is stored before the mode-select screen opens, closing this menu
                // through CloseMain.
                MatchDataMgr.Instance.SetNetData(res.my_rank_info);
                curPlayer.UnInitialize();
                UIManager.Instance.BlockInput(true);
                UIPVPSelectModeMgr.Instance.LoadUI(CloseMain);
            }
            else if (res != null)
            {
                TipMgr.Instance.SetNetTipInfo(res.RetCode);
            }
        }
        HttpHelper.HH.RemoveListener(CSCmdType.CS_QUERY_MYRANK_RES, OnQueryMyRankRes);
    }

    public void HidelevelAction()
    {
        // Lets other code hide the level-reward button from outside.
        levelAction.SetActive(false);
    }

    public void OnClickOtherEquip(GameObject go)
    {
        // Unlike most handlers, this one neither tears down the hero model nor blocks input before
        // loading the equipment screen.
        SoundMgr.Instance.PlayClip("Click");
        //装备界面
        EquipMentMgr.Instance.LoadUI(CloseMain);
    }

    //根据活动显示刷新大厅ICON布局
    public void CheckLeftIcons()
    {
        // Returns as soon as any GiftGrid child is active. Only when all of them are hidden does
        // giftGrid_2 move to giftGrid's position, filling the empty column.
        for (int i = 0; i < giftGrid.transform.childCount; i++)
        {
            if (giftGrid.transform.GetChild(i).gameObject.activeSelf)
            {
                return;
            }
        }

        giftGrid_2.transform.position = giftGrid.transform.position;
    }

    #region 新事件

    #region 积分兑换
    private void ResponseSorceExchange(GameObject go)
    {
        // Records a fixed statistics label, then opens the score-exchange screen.
        DataStatistics.StatisticsActivityButton("圣诞节活动入口");
        SorceExchangeMag.Ins.ShowUi();
    }
    #endregion

    #region 购买月卡
    public void MonthCard(MonthCardMag.ChannelLevel channelLevel)
    {
        // Opens the month-card screen for the given channel level.
        MonthCardMag.Instance.LoadUI(channelLevel);
    }
    #endregion

    #region 砸金蛋
    private void ResponseGoldEgg(GameObject go)
    {
        DataStatistics.StatisticsActivityButton("砸金蛋活动入口");
        // Records the entry, then asks for the gold-egg activity details.
        UIActiveMgr.Instance.GetActiveDetail(EnmActiveType.EnmActiveTypeGoldenEgg);
    }
    #endregion

    #region 红包
    private void ResponseRedEnvelope(GameObject go)
    {
        DataStatistics.StatisticsActivityButton("春节红包");
        // Hides the gift effects and refreshes the dots without moving the pop-up chain on, then
        // requests the red-packet activity details.
        isShowEff(false);
        UIActiveMgr.Instance.GetActiveDetail(EnmActiveType.EnmActiveTypeNewCheckin, 1);
    }
    #endregion

    #region 咪咕视频
    private void ResponGuMiVideo(GameObject go)
    {
        DataStatistics.StatisticsActivityButton("咪咕视频");
        // Same pattern as the red envelope, for the video activity.
        isShowEff(false);
        UIMiGuVideoCtrl.Instance.Excute();
    }
    #endregion

    #endregion

    #region 游戏状态流转枚举
    /// <summary>
    /// The keys stored in GameTypeDict for the four mode buttons.
    /// </summary>
    private enum GameMode
    {
        StoryMode = 0,   //剧情模式
        ChaMode = 1,     //挑战模式
        AthMode = 2,     //无限模式
        PvpMode = 3,     //对战模式
    }
    #endregion
}
