/*
 * Drives the in-battle HUD from the local player's AgentBlackBoard. Awake finds every widget by
 * child path, and Register hooks up buttons, Messenger messages and static events; OnDestroy
 * removes the Messenger and static ones. InitStatus runs on MSG_BATTLEUI_INITED and shapes the
 * screen for the current level type. After that, Update and FixedUpdate poll the blackboard,
 * LevelSys and BattleMgr each frame: enemy health bar, target arrow, off-screen enemy skulls,
 * reload bar, auto-reload, enemy intro, boss bar and the convoy gold count. SetBlackBoard must
 * come first, because Update does nothing while the blackboard is null and InitStatus reads it
 * straight away.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using LuaInterface;
using UnityEngine;

public class UIBattle : UIBase
{
    /// <summary>
    /// World position the distance arrow points at. Vector3.zero means no target, so UpdateDirect
    /// stops before drawing distance or rotation.
    /// </summary>
    public Vector3 Aim { get; set; }

    /// <summary>
    /// Static, so these tuning values are shared by every instance and by any other code that reads
    /// them.
    /// </summary>
    public static int MaxSpeed = 1;
    public static int LerpValue = 1;
    public static int SmoothValue = 1;
    public static float LineValue = 1f;

    public UITask taskPanel;//任务面板

    public Rocker RockerMove;//摇杆组件
    public Rocker BtnFire;//开火
    public UIButton BtnReload;//换弹
    public UIButton BtnChangeGun;//换武器
    public weapon_select Weapon_Selection;

    public UIDefSwitch View_Toggle;
    public TimeCount timeCount;//计时器

    public player_status PlayerStatus;

    public MuzzleSight Sight;//准星
    public UIReload Reload;//换弹进度条

    public GameObject prompt1;
    public UIPrompt prompt2;

    public UIBloodItem bloodCar;//战车血条

    public Branch branch;

    public UISprite success;
    public UISprite fail;
    public GameObject EndlessHint;//无尽随机敌人怪整数显示
    public BloodBoss bossBlood;
    public UITargetTip targetTip;	//目标提示

    public UITargetFinish targetFinish;	//完成目标时显示一个简短对话
    public UITargetDialogue targetDialogue;	//目标对话（随时间播完，有上下背景图，有人物半身像）
    public UIKillNumberForWin killNumberForWin; //特殊胜利条件-击杀数提示
    public GameObject btnSetting;//设置面板
    public GameObject taskGo;
    public UILabel lblLevelTarget;//关卡目标
    public UIPanel blood;
    public GameObject objInputWidget;
    public UIPanel Combo;
    public GameObject Boom;
    public GameObject Sniper;
    public GameObject VehiclerBigGun;//大炮
    public GameObject VehiclerSmallGun;

    public GameObject HUDRoot;
    public UILabel endlessEnemyHint;//無盡敵人提示

    public GameObject BtnEnterVehicler;
    public GameObject BtnExitVehicler;
    public GameObject hint;

    [HideInInspector]
    public GameObject m_switchBag;
    [HideInInspector]
    public GameObject m_bag2;
    [HideInInspector]
    public GameObject m_bag1;

    UIDefSwitch AutoFireSwitch;
    [HideInInspector]
    public AgentBlackBoard m_BlackBoard;
    PlayerAttr playerAttr;
    Agent VisibleBranch;
    EnemyCloseup VisibleEnemyCloseConfig;
    GameObject frame;
    GameObject danger;
    GameObject direct;
    [HideInInspector]
    public UILabel m_tMarkedWords;   //自定義方向指針文字
    
    UILabel itemMedical;
    UILabel directLabel;
    UILabel itemBombNumLabel;

    /// <summary>
    /// Only the input-panel children that are active at Awake and carry a UIButton are stored here.
    /// UIfresh later hides or shows exactly this set.
    /// </summary>
    private List<UIButton> inputPanelBtn = new List<UIButton>();
    /// <summary>
    /// Starts true, so the first frame with no reload running closes the reload bar and shows the
    /// sight once. UpdateReloading then keeps it false until the next reload.
    /// </summary>
    [HideInInspector]
    public bool bReloadProj = true;//判断是否显示读条换弹进度

    bool once = true;
    float[] times = new float[] { 2f, 1f, 1.5f };
    
    #region 無盡內容

    public UILabel highScore; //無盡最高分
    public UILabel lastScore; //無盡昨日得分

    public GameObject gold;
    public GameObject treasure;

    /// <summary>
    /// Starts at -1, which no truncated distance can equal, so the first UpdateDirect always writes
    /// the label.
    /// </summary>
    private int directLen = -1;     //指針長度，避免多次設置相同長度的文字顯示

    [HideInInspector]
    public GameObject m_highest_score;	//最高分父容器
    [HideInInspector]
    public GameObject m_waveBG;	//多面數字顯示父容器
    public UILabel highTitle;
    #endregion
    #region 保衛戰
    [HideInInspector]
    public UISprite m_DefendEffect_defend;	//保護目標UI
    [HideInInspector]
    public UILabel m_DefendEffect_defend_title;	   //保護目標UI(標題)
    [HideInInspector]
    public UILabel m_DefendEffect_defend_time;   ///保護目標UI(時間)
    [HideInInspector]
    public UITexture   m_battleItem;  //装备道具UI
    [HideInInspector]
    public UILabel  m_battleItemNum;  //装备道具UI剩余道具数量
    [HideInInspector]
    public UITexture   m_battleItemEff;   //装备道具UI使用特效

    #endregion

    #region 突围
    public UILabel endlessWave;  //无尽模式巡数
    public UILabel endlessTime;  //无尽模式时间
    #endregion

    private UIButton BtnShowTask;//任务详情面板
    private UISprite arrowTask;
    private TweenPosition tp;

    private GameObject SniperClose;
    private GameObject SniperZoom;
    private int index = 0;
    [HideInInspector]
    public bool m_IsSniperUi = true;

    //测试标志位（测试准星）
    public GameObject @add;
    public GameObject del;
    public GameObject value;

    //测试准星偏移
    public GameObject Tadd;
    public GameObject Tdel;
    public GameObject Tvalue;
    public static float Tscope;

    //测试平缓偏移开关
    public GameObject Ladd;
    public GameObject Ldel;
    public GameObject Lvalue;

    public GameObject Smoothadd;
    public GameObject Smoothdel;
    public GameObject SmoothLabel;

    public GameObject Lineadd;
    public GameObject Linedel;
    public GameObject LineLabel;

    public GameObject btnBomb;
    public GameObject btnCure;

    [HideInInspector]
    public GameObject sprite_timeBG;//读条背景
    UIFullScreenEfx fullScreenEfx;
    public UIReadLine loadingBar;   //读条

    bool IsBranchPlaying = false;   //true while an enemy intro plays
    bool LastAutoFire;              //记录a前的开火状态

    EnemyCloseup ABranch = null;

    UISprite dangerBg;
    UISprite dangerSp;
    DG.Tweening.Tweener tweener = null;
    /// <summary>
    /// One entry per MSG_EARLYWARNING_ISENTER enter. A repeated id is added again, so each enter
    /// needs its own exit before the red screen starts to fade.
    /// </summary>
    private List<int> earlyWarnings = new List<int>();
    /// <summary>
    /// Lets prompt2.InitPath run once only, on the first FixedUpdate where the guard-mode convoy
    /// conditions hold.
    /// </summary>
    private bool init = true;
    /// <summary>
    /// Cleared by PlaySound after both stop sounds have played, so FixedUpdate stops calling it.
    /// </summary>
    private bool isUse = true;
    /// <summary>
    /// playSoundFirst and playSoundSecond advance in order: the first stop must fire before the
    /// second is checked.
    /// </summary>
    private bool playSoundFirst = true;
    private bool playSoundSecond = false;
    /// <summary>
    /// Distances from the first patrol point to each stop, computed once. Zero means not yet
    /// computed.
    /// </summary>
    private float dis1 = 0;
    private float dis2 = 0;
    
    /// <summary>
    /// Built by InitLevelTargetArrow and walked by UpdateDirect in list order, so the first
    /// unfinished switch is the current target.
    /// </summary>
    private List<BaseSwitch> targetArrowList;

    [HideInInspector]
    public int    m_CurWeaponType;         //布娃娃类型
    [HideInInspector]
    public int    m_LastWeaponType;         //布娃娃类型
    public UISprite m_RockerFireCcsp;
    //自动挂弹道具相关的数据
    private GameObject m_gebo = null;
    /// <summary>
    /// Seconds since the trigger was last held. AutoMagazine compares it with m_AutoMagazineCd.
    /// </summary>
    private float m_AutoMagazineTime = 0; //自动装填弹药时间计数
    //自动射击相关开关
    private bool m_AutomaticAttack = true;
    /// <summary>
    /// Defaults of 3 seconds and 10 rounds apply until WeaponDataUp first sees a weapon type change
    /// and loads them from the weapon config.
    /// </summary>
    private float m_AutoMagazineCd = 3;
    private float m_AutoAmmoInClip = 10;

    //--    远近距离判断
    private float EscMiniDicf = 1000000;    //敌人最近 
    private float MiniDicf = 1000000;       //敌人最近   
    /// <summary>
    /// Added to squared distance, so an off-screen enemy counts as if 25 squared units further
    /// away.
    /// </summary>
    private float BackDicf = 25f;           //剔除身后的系数
    /// <summary>
    /// Compared with squared distance, so a skull shows only for an enemy within 20 units, penalty
    /// included.
    /// </summary>
    private float ShowDicF = 400;           //有效显示范围

    private int LastWeaponID = -1;

    //部分UI初始化
    private void Awake()
    {
        // Every widget reference is resolved here by child path before Register wires callbacks to
        // them. A path missing from the prefab therefore fails here or in Register, not later.
        base.Awake();

        PlayerStatus = UIHelper.SubComponentGet<player_status>(transform, "player_status");
        Sight = UIHelper.SubComponentGet<MuzzleSight>(transform, "muzzle_sight");
        Reload = UIHelper.SubComponentGet<UIReload>(transform, "reload");

        success = UIHelper.SubComponentGet<UISprite>(transform, "sprMissionSuccess"); //任务成功图标
        fail = UIHelper.SubComponentGet<UISprite>(transform, "sprMissionDefeat"); //任务失败图标		
        
        HUDRoot = UIHelper.Child(transform, "hud_root").gameObject;         //唯一指标 组
        AutoFireSwitch = UIHelper.SubComponentGet<UIDefSwitch>(transform, "view_option");
        btnSetting = transform.Find("btn_setting").gameObject;//设置面板

        fullScreenEfx = transform.GetComponentInChildren<UIFullScreenEfx>();

        /*------基础内容--------*/

        BtnFire = UIHelper.SubComponentGet<Rocker>(transform, "RockerFire");

        lblLevelTarget = UIHelper.SubComponentGet<UILabel>(transform, "LevelTarget");//关卡目标

        taskGo = transform.Find("task").gameObject;
        RockerMove = UIHelper.SubComponentGet<Rocker>(transform, "RockerMove");//摇杆
        objInputWidget = UIHelper.Child(transform, "inputpanel").gameObject;
        Weapon_Selection = UIHelper.SubComponentGet<weapon_select>(transform, "weapon");
        //左右两边 面板
        EndlessHint = UIHelper.Child(transform, "OtherEffect/hint").gameObject;//无尽随机敌人怪个数显示
        endlessEnemyHint = UIHelper.SubComponentGet<UILabel>(transform, "OtherEffect/left_enemys/Label");//無盡敵人提示

        highScore = UIHelper.SubComponentGet<UILabel>(transform, "OtherEffect/highest_score/Label");  //無盡最高分
        highTitle = UIHelper.SubComponentGet<UILabel>(transform, "OtherEffect/highest_score/title");  //無盡最高分文字
        lastScore = UIHelper.SubComponentGet<UILabel>(transform, "OtherEffect/last_score/Label");      //無盡昨日得分
        endlessWave = UIHelper.SubComponentGet<UILabel>(transform, "OtherEffect/waveBG/wave");		  //多面數字顯示波數控件
        endlessTime = UIHelper.SubComponentGet<UILabel>(transform, "OtherEffect/waveBG/time");		  //多面數字顯示時間控件

        m_highest_score = UIHelper.ChildObj(transform, "OtherEffect/highest_score");				 //分數組
        
        m_waveBG = UIHelper.ChildObj(transform, "OtherEffect/waveBG");							   //波數相關
        //操作按钮打包
        BtnReload = UIHelper.SubComponentGet<UIButton>(transform, "inputpanel/btn_reload");
        BtnChangeGun = UIHelper.SubComponentGet<UIButton>(transform, "inputpanel/btn_change");

        BtnEnterVehicler = UIHelper.Child(transform, "inputpanel/btn_enter").gameObject;
        BtnExitVehicler = UIHelper.Child(transform, "inputpanel/btn_exit").gameObject;
        itemBombNumLabel = UIHelper.SubComponentGet<UILabel>(transform, "inputpanel/btn_bomb/Label");
        itemMedical = UIHelper.SubComponentGet<UILabel>(transform, "inputpanel/btn_props2/Label");

        btnBomb = transform.Find("inputpanel/btn_bomb").gameObject;
        btnCure = transform.Find("inputpanel/btn_props2").gameObject;

        m_switchBag = UIHelper.ChildObj(transform, "inputpanel/SwitchBag");
        m_bag2 = UIHelper.ChildObj(transform, "inputpanel/SwitchBag/1");
        m_bag1 = UIHelper.ChildObj(transform, "inputpanel/SwitchBag/0");
        // The snapshot of active buttons taken here is all UIfresh can toggle; buttons switched on
        // after Awake are not included.
        for (int i = 0; i < objInputWidget.transform.childCount; i++)
        {
            if (objInputWidget.transform.GetChild(i).gameObject.activeSelf)
            {
                if (objInputWidget.transform.GetChild(i).GetComponent<UIButton>())
                {
                    inputPanelBtn.Add(objInputWidget.transform.GetChild(i).GetComponent<UIButton>());
                }
            }
        }

        /*----- 整體狀態相關 -----*/

        prompt1 = UIHelper.Child(transform, "DefendEffect/prompt1").gameObject;				   //护送 天选混编
        prompt2 = UIHelper.SubComponentGet<UIPrompt>(transform, "DefendEffect/prompt2");         //护送 白浅

        bloodCar = UIHelper.SubComponentGet<UIBloodItem>(transform, "DefendEffect/blood_item_car"); //运输车血条
        gold = UIHelper.Child(transform, "DefendEffect/gold").gameObject;						 //关卡内金币
        treasure = UIHelper.Child(transform, "DefendEffect/treasure").gameObject; 				// 宝箱

        m_DefendEffect_defend = UIHelper.SubComponentGet<UISprite>(transform, "DefendEffect/defend");//保護目標UI
        m_DefendEffect_defend_title = UIHelper.SubComponentGet<UILabel>(transform, "DefendEffect/defend/title");//保護目標UI(標題)
        m_DefendEffect_defend_time = UIHelper.SubComponentGet<UILabel>(transform, "DefendEffect/defend/time");//保護目標UI(時間)

        m_battleItem = UIHelper.SubComponentGet<UITexture>(transform, "DefendEffect/BattleItem");  //装备道具UI
        m_battleItemNum = UIHelper.SubComponentGet<UILabel>(transform, "DefendEffect/BattleItem/BattleItemNum");  //装备道具UI剩余道具数量
        m_battleItemEff = UIHelper.SubComponentGet<UITexture>(transform, "DefendEffect/BattleItem/BattleItemEff");  //装备道具UI使用特效



        /*-----标准UI-----*/
        branch = UIHelper.SubComponentGet<Branch>(transform, "NormalEffect/NewBranch"); // 档3署名
        bossBlood = UIHelper.SubComponentGet<BloodBoss>(transform, "NormalEffect/blood_item_boss"); //boss血条
        blood = UIHelper.SubComponentGet<UIPanel>(transform, "NormalEffect/blood_item"); //敌人血条
        Combo = UIHelper.SubComponentGet<UIPanel>(transform, "NormalEffect/combo"); 	//击杀连击显示

        hint = UIHelper.Child(transform, "NormalEffect/skull").gameObject;				//怪骷髅头提醒
        frame = transform.Find("NormalEffect/frame").gameObject;				   //血框
        danger = transform.Find("NormalEffect/danger").gameObject;				 //危险（红色屏）
        direct = transform.Find("NormalEffect/direct").gameObject;				 //箭头框（金色箭头+距离

        m_tMarkedWords = UIHelper.SubComponentGet<UILabel>(transform, "NormalEffect/direct/TMarkedWords");         //自定義方向指針文字

        directLabel = direct.GetComponentInChildren<UILabel>();
        loadingBar = transform.Find("NormalEffect/loading_bar").GetComponent<UIReadLine>();//读条 LR用
        Boom = UIHelper.Child(transform, "NormalEffect/boom").gameObject;       //白浅 炸弹（仙人掌被引诱的UI）
        Sniper = UIHelper.Child(transform, "NormalEffect/Sniper").gameObject;	//镜狙
        SniperClose = UIHelper.Child(transform, "NormalEffect/Sniper/btn_close").gameObject;
        SniperZoom = UIHelper.Child(transform, "NormalEffect/Sniper/btn_multiple").gameObject;
        VehiclerBigGun = UIHelper.Child(transform, "muzzle_sight/tank").gameObject;//大炮
        VehiclerSmallGun = UIHelper.Child(transform, "muzzle_sight/tank2").gameObject;

        /*----- task任务面板 -----*/
        arrowTask = UIHelper.SubComponentGet<UISprite>(transform, "task/anchor/btn_task/Sprite");		 //收任务面板按钮 （左箭头 右箭头
        taskPanel = UIHelper.SubComponentGet<UITask>(transform, "task/anchor/taskMajor");	      //收任务详情界面
        tp = taskPanel.GetComponent<TweenPosition>();//控制任务面板的一个动画
        BtnShowTask = UIHelper.SubComponentGet<UIButton>(transform, "task/anchor/btn_task");  //收任务面板按钮 （动画触发用的碰撞检测按钮

        /*------ 关卡提示等--------*/
        targetTip = UIHelper.SubComponentGet<UITargetTip>(transform, "TargetPanel/tip");//关卡目标提示
        targetFinish = UIHelper.SubComponentGet<UITargetFinish>(transform, "TargetPanel/finish");//关卡目标完成结算2s
        targetDialogue = UIHelper.SubComponentGet<UITargetDialogue>(transform, "TargetPanel/dialogue");//触发线文字


        killNumberForWin = transform.Find("WinConditionPanel/KillNumber").GetComponent<UIKillNumberForWin>();//胜利条件击杀数提示

        timeCount = UIHelper.SubComponentGet<TimeCount>(transform, "sprite_timeBG/timecount");
        sprite_timeBG = UIHelper.ChildObj(transform, "sprite_timeBG");
        m_RockerFireCcsp = UIHelper.SubComponentGet<UISprite>(transform, "RockerFire/Bg/Center/Ccsp");
        // Register must follow the lookups above, because it dereferences BtnReload, btnCure,
        // m_bag1, tp, BtnShowTask and the other widgets found there.
        Register();
    }

    //事件注册
    private void Register()
    {
        //换弹
        UIEventListener.Get(BtnReload.gameObject).onClick = Magazine;
        //換武器
        UIHelper.AddClickCallbackSelf(BtnChangeGun.transform, ChangeGun);
        //跳跃
        UIHelper.AddClickCallback(transform, "inputpanel/btn_jump", PlayerControlsMobile.Jump);

        //使用道具
        UIHelper.AddClickCallbackSelf(btnCure.transform, UseItem);
        UIHelper.AddClickCallbackSelf(btnBomb.transform, UseItem);

        // Both bag buttons share one handler; ResponseSwitchBag tells them apart by the clicked
        // object's name.
        UIEventListener.Get(m_bag2.gameObject).onClick += ResponseSwitchBag;
        UIEventListener.Get(m_bag1.gameObject).onClick += ResponseSwitchBag;

        UIHelper.AddClickCallbackSelf(BtnShowTask.transform, HideTask);
        // Each finished slide of the task panel, forward or reverse, turns the arrow by 180
        // degrees so it keeps pointing the way the next click will move.
        tp.AddOnFinished(() => { arrowTask.transform.Rotate(0, 0, 180); });

        UIHelper.AddClickCallback(transform, "btn_setting", OnClickSetting);  //设置

        //地盾类型的炮将授权 乘坐 or 下车
        UIEventListener.Get(BtnEnterVehicler).onClick = OnEnterVehicler;
        UIEventListener.Get(BtnExitVehicler).onClick = OnExitVehicler;

        UIEventListener.Get(SniperClose).onClick = CloseSniper;
        UIEventListener.Get(SniperZoom).onClick = ChangeFOVAngle;


        // The switch starts from the stored EnableAutoFire value and reports later toggles to
        // OnAutoFireSwitch.
        AutoFireSwitch.SetState(CVar.GetSafeCvar("EnableAutoFire").Boolean, OnAutoFireSwitch);

        // Each AddListener here has a matching RemoveListener in OnDestroy with the same
        // signature; adding a listener needs the same pair, or the handler stays registered after
        // the UI is gone.
        Messenger.AddListener("MSG_BATTLEUI_INITED", InitStatus); //初始化UI所需要的东西，游戏资源已加载完成之后才注册
        //道具使用
        Messenger.AddListener<Agent>("MSG_BATTLEITEM_USE", OnBattleItemUse);
        Messenger.AddListener<bool, int>("MSG_EARLYWARNING_ISENTER", ShowDanger);
        //出将
        Messenger.AddListener<Agent>("MSG_ENEMY_BORN", IsNewBranch);

        Messenger.AddListener<Agent>("MSG_PLAYER_REALIVE", OnPlayerRelive);

        //设置 开关 射击 默认值
        Messenger.AddListener<bool>("MSG_AUTOFIRE_CONTROL", OnSetAutoFire);
        //设置全屏特效，已将所有特效功能转移只此
        Messenger.AddListener<UIEfxType, float>("MSG_PLAY_UI_FULLSCREEN_EFX", OnFullScreenEfx);

        //物品数量 发生改变时 传递
        Messenger.AddListener("MSG_DATA_UPDATE", OnBuyGoods);

        Messenger.AddListener<TrapTrigger.TrapMSGData>("MSG_TRAP_PROGRESS", OnTrapProgress);//读条

        Messenger.AddListener("MSG_WEAPON_DATA_UPDATE", WeaponDataUp);//武器 本身数据 刷新 

        // Static events outlive this object, so they are unsubscribed in OnDestroy. UpdateBranch
        // and OnBranchFinish also remove and re-add the rocker handler during an enemy intro.
        Rocker.RockerEvent += PlayerControlsMobile.OnRockerEvent;   //手机端 屏幕监听 转向
        Weapon_Selection.OnChangeGun += PlayerControlsMobile.OnChangeWeapon; //射击瞄点

        // When the intro camera finishes, branch.Show is called, and Branch.Finish then calls
        // OnBranchFinish to restore control.
        AppearLensMgr.toFinishCall += branch.Show;
        Branch.Finish += OnBranchFinish;
    }

    private void Start()
    {
        base.Start();
        // Fills the grenade and medkit counts at start, before any MSG_DATA_UPDATE arrives.
        OnBuyGoods();  //物品数量 发生改变时 传递
        // WeaponDataUp reads m_BlackBoard.GunData, so it is skipped when SetBlackBoard has not run
        // yet; MSG_WEAPON_DATA_UPDATE covers it later.
        if (m_BlackBoard != null)
        {
            WeaponDataUp(); //武器 本身数据 刷新 
        }
    }

    private void OnDestroy()
    {
        // Undoes Register's Messenger and static event links, empties the warning list and cancels
        // the pending escape countdown timer.
        base.OnDestroy();

        Messenger.RemoveListener("MSG_BATTLEUI_INITED", InitStatus); //初始化UI所需要的东西，游戏资源已加载完成之后才注册
        Messenger.RemoveListener<Agent>("MSG_BATTLEITEM_USE", OnBattleItemUse);//道具使用
        Messenger.RemoveListener<bool, int>("MSG_EARLYWARNING_ISENTER", ShowDanger);//红屏
        Messenger.RemoveListener<Agent>("MSG_ENEMY_BORN", IsNewBranch);        //s出将
        Messenger.RemoveListener<Agent>("MSG_PLAYER_REALIVE", OnPlayerRelive);    //角色返場

        //设置 开关 射击 默认值
        Messenger.RemoveListener<bool>("MSG_AUTOFIRE_CONTROL", OnSetAutoFire);
        Messenger.RemoveListener<UIEfxType, float>("MSG_PLAY_UI_FULLSCREEN_EFX", OnFullScreenEfx);
        //物品数量 发生改变时 传递
        Messenger.RemoveListener("MSG_DATA_UPDATE", OnBuyGoods);

        Messenger.RemoveListener<TrapTrigger.TrapMSGData>("MSG_TRAP_PROGRESS", OnTrapProgress);//读条
        Messenger.RemoveListener("MSG_WEAPON_DATA_UPDATE", WeaponDataUp);//武器 本身数据 刷新 

        Rocker.RockerEvent -= PlayerControlsMobile.OnRockerEvent; //手机端 屏幕监听 转向
        Weapon_Selection.OnChangeGun -= PlayerControlsMobile.OnChangeWeapon;  //射击瞄点

        AppearLensMgr.toFinishCall -= branch.Show;
        Branch.Finish -= OnBranchFinish;
        earlyWarnings.Clear();

        // Timer.Instance may already be gone during teardown, so the handle is only removed when
        // both exist.
        if (upEscapeTime != null && Timer.Instance != null)
        {
            Timer.Instance.Remove(upEscapeTime);
            upEscapeTime = null;
        }
    }

    private void Update()
    {
        // Nothing on the HUD can be read until SetBlackBoard supplies the player's blackboard.
        if (m_BlackBoard == null) return;
        UpdateDirect(); //更新距离导航
        UpdateBranch(); //更新 出将出场
        //到点就触发 射击补弹
        AutoMagazine();
        // A dangerous enemy without model data ends the frame here, so the reload bar and
        // weapon-change flag are not refreshed on that frame.
        if (m_BlackBoard.DangerousEnemy != null && m_BlackBoard.DangerousEnemy.BlackBoard.ModelData == null)
        {
            return;
        }
        // Non-boss enemies get the floating health bar, the frame and a red sight. A boss, or no
        // enemy, hides both and turns the sight white; FixedUpdate handles the boss bar on its
        // own.
        if (m_BlackBoard.DangerousEnemy != null && m_BlackBoard.DangerousEnemy.BlackBoard.ModelData.EAttr.boss != 1)
        {
            Agent enemy = m_BlackBoard.DangerousEnemy;
            blood.Show();
            frame.SetActive(true);
            SetBloodScale(enemy);
            ShowFrame(enemy);
            Sight.SetColor(Color.red);
        }
        else
        {
            if (blood != null) blood.Hide();
            if (frame != null) frame.SetActive(false);
            Sight.SetColor(Color.white);
        }

        //更新换弹进度条
        UpdateReloading();
        //小心有可能有空的
        Weapon_Selection.CanChange = m_BlackBoard.Owner.WeaponComponent.CanChangeWeapon();
    }

    public void FixedUpdate()
    {
        // Runs at the physics rate. It places the skulls, follows the guard-mode convoy and keeps
        // the boss bar in step with BattleMgr's boss.
        UpdateSkulls();
        if (LevelSys.Instance.GetCurOwner() != null && LevelSys.Instance.GetLevelType() == LevelType.Level_Guard_Type)
        {
            AgentOther tramcar = LevelSys.Instance.GetCurOwner() as AgentOther;
            if (tramcar != null && tramcar.Team == TeamType.Good && tramcar.AgentType == EAgentType.Tank
                && tramcar.BlackBoard.StayPoints.Count != 0 && prompt2.gameObject.activeSelf)
            {
                // InitPath uses the first two stay points; on later steps only RefreshUI runs.
                if (init)
                {
                    prompt2.InitPath(tramcar.BlackBoard.PatrolPoint, tramcar.BlackBoard.StayPoints[0], tramcar.BlackBoard.StayPoints[1]);
                    init = false;
                }
                prompt2.RefreshUI(tramcar);
            }
            // PlaySound returns at once when the cast left tramcar null.
            if (isUse)
            {
                PlaySound(tramcar);
            }
        }
        // The boss bar is set up when a boss first appears with the bar hidden, then refreshed
        // with current health on every fixed step; it is hidden when there is no boss.
        if (BattleMgr.Ins.GetBoss() != null)
        {
            if (!bossBlood.gameObject.activeSelf)
            {
                bossBlood.gameObject.SetActive(true);
                EnemyAttr attr = BattleMgr.Ins.GetBoss().BlackBoard.ModelData.EAttr;
                bossBlood.SetBossBlood(attr.name, 5, attr.hp);
            }
            bossBlood.Refresh(BattleMgr.Ins.GetBoss().BlackBoard.Health);
        }
        else
        {
            bossBlood.gameObject.SetActive(false);
        }

    }

    //用户信息
    void InitStatus()
    {
        // Runs when MSG_BATTLEUI_INITED arrives, so m_BlackBoard must already be set. It fills the
        // player status, resets the mode-specific widgets to hidden, then turns on what the
        // current level type needs.
        playerAttr = m_BlackBoard.ModelData.PAttr;
        PlayerStatus.Init(m_BlackBoard.Health, (int)m_BlackBoard.BaseSetup.MaxHealth, playerAttr.heroName);
        if (BattleMgr.Ins.GetBoss() != null)
        {
            EnemyAttr attr = BattleMgr.Ins.GetBoss().BlackBoard.ModelData.EAttr;
            bossBlood.SetBossBlood(attr.name, 5, attr.hp);
            bossBlood.gameObject.SetActive(true);
        }
        //防止其他模式下显示无尽UI
        m_highest_score.SetActive(false);
        // The score and wave groups are hidden for every mode first; only the escape case turns
        // them back on.
        m_waveBG.SetActive(false);
        m_tMarkedWords.text = string.Empty;  //初始化 文字
        m_battleItem.gameObject.SetActive(false);

        // Level types with only a break keep the default layout.
        switch (LevelSys.Instance.GetLevelType())
        {
            case LevelType.Level_Field_Type:
                break;
            case LevelType.Level_Normal_Type:
                break;
            case LevelType.Level_Endless_Type:
                {
                    // Endless mode swaps the task panel and level timer for the score and time
                    // groups, and starts the gold label empty.
                    taskPanel.transform.parent.gameObject.SetActive(false);
                    highScore.transform.parent.gameObject.SetActive(true);
                    lastScore.transform.parent.gameObject.SetActive(true);
                    timeCount.transform.parent.gameObject.SetActive(false);
                    endlessTime.transform.parent.gameObject.SetActive(true);

                    lblLevelTarget.gameObject.SetActive(false);
                    gold.GetComponentInChildren<UILabel>().text = string.Empty;
                    gold.SetActive(true);
                    treasure.SetActive(true);
                }
                break;
            case LevelType.Level_Guard_Type:
                prompt1.gameObject.SetActive(true);
                gold.SetActive(true);
                break;
            case LevelType.Level_PVP_Type:
                break;
            case LevelType.Level_Treasure_Type:
                break;
            case LevelType.Level_Melee_type:	 //近战模式
                break;
            case LevelType.Level_Boss_type:
                {
                    taskPanel.transform.parent.gameObject.SetActive(false);
                    lblLevelTarget.gameObject.SetActive(false);
                }
                break;
            case LevelType.Level_GunKing_type:
                break;
            case LevelType.Level_Weapon_Master:
                { //神枪手不能换枪
                    BtnChangeGun.gameObject.SetActive(false);
                    break;
                }
            case LevelType.Level_Team_Type:
                break;
            case LevelType.Level_Escape_Type:
                // Escape mode removes weapon switching and the task panel, shows the survivor,
                // airdrop and revive panels, and starts the once-a-second airdrop countdown.
                BtnChangeGun.gameObject.SetActive(false);
                taskPanel.transform.parent.gameObject.SetActive(false);
                lblLevelTarget.gameObject.SetActive(false);
                {               //突围
                    m_highest_score.SetActive(true);
                    m_waveBG.SetActive(true);
                    sprite_timeBG.SetActive(false);

                    m_drop = LevelSys.Instance.GetPlayMode().GetComponent<BattleDropComp>(ModeComponentType.COMP_BATTLEFIELD_DROP);
                    m_escape = LevelSys.Instance.GetPlayMode().GetComponent<EscapeComp>(ModeComponentType.COMP_ESCAPE);

                    // The handle is kept so UpEscapeTime can keep going and OnDestroy can cancel
                    // it.
                    upEscapeTime = Timer.Instance.Add(0f, 1, UpEscapeTime);
                    m_DefendEffect_defend.gameObject.SetActive(true);
                    m_DefendEffect_defend.transform.localPosition = new Vector3(0f, 227f, 0f);
                    m_DefendEffect_defend_title.text = "保全自己，击杀敌人";
                    m_DefendEffect_defend_title.fontSize = 24;
                    m_DefendEffect_defend_time.gameObject.SetActive(false);
                    //助战物资
                    ItemMgr.Instance.m_ShowBattleItem = GoodsFactory.Goods(4, 8001);
                    // InitBattleItem reads m_ShowBattleItem, so the line above must run first;
                    // UpEscapeData then fills the counters from m_escape.
                    InitBattleItem();
                    UpEscapeData();
                }
                break;
        }

        // Everything from here runs for every level type, after the mode switch.
        UpWeaponBag(); //启动需要显示 备用武器
        InitLevelTargetArrow(); //设置 寻路 箭头 

        // Grenade and medkit buttons follow what the level allows, whatever the item counts.
        btnBomb.SetActive(LevelSys.Instance.CanUseGrenades());
        btnCure.SetActive(LevelSys.Instance.CanUseCure());
        // Each bag button is visible while the other bag is equipped, so the shown button switches
        // to the bag not in use.
        m_bag1.SetActive(GunMgr.Instance.m_curEquipBag == GunMgr.BackpackId.B_No2);
        m_bag2.SetActive(GunMgr.Instance.m_curEquipBag == GunMgr.BackpackId.B_No1);
        string lockUnlockStr;
        // The switch group shows only when the level type allows bag switching and the second bag
        // is unlocked; the lock message is not used here.
        m_switchBag.gameObject.SetActive(GunMgr.Instance.isSwitchBackpack(LevelSys.Instance.GetLevelType()) &&
            GunMgr.Instance.isBackpackUnlocked(GunMgr.BackpackId.B_No2, out lockUnlockStr));
    }

    /// <summary>
    /// 初始化 寻路箭头
    /// </summary>
    void InitLevelTargetArrow()
    {
        // The level's trigger text always becomes the target label. Arrow targets come only from
        // the victory component's current condition.
        var levelAttr = LevelSys.Instance.GetCurLevelAttr();
        targetArrowList = new List<BaseSwitch>();

        string target = levelAttr.levelTrigger; //读表获得 目标
        lblLevelTarget.text = target;

        // Without a victory component the arrow is hidden. Conditions other than the three listed
        // leave it in whatever state it already has.
        var victory = LevelSys.Instance.GetPlayMode().GetComponent<CustomVictoryComp>(ModeComponentType.COMP_VICTORY);
        if (victory != null)//目标
        {
            var curCondition = victory.GetCurCondition();
            switch (curCondition.id)
            {
                case VictoryConditionType.KillApointEnemy:
                case VictoryConditionType.TriggerFinish:
                    AddLevelTargetPoint(levelAttr.triggerID);
                    break;
                case VictoryConditionType.KillEnemyNumber:
                    killNumberForWin.gameObject.SetActive(true);
                    int num = 0;
                    // A param that does not parse leaves num at 0, so the kill counter is set to
                    // 0.
                    int.TryParse(curCondition.param[0], out num);
                    killNumberForWin.SetNeedKillNumber(num);
                    break;
            }
        }
        else
        {
            // Hiding direct makes UpdateDirect return at once every frame.
            direct.SetActive(false);
        }
    }

    void AddLevelTargetPoint(string points)
    {
        // points is a comma-separated list of switch ids, for example "3,7". An empty entry such
        // as in "3,,7" makes int.Parse throw. Ids with no switch are skipped; if none resolve, the
        // arrow keeps its previous state.
        if (!string.IsNullOrEmpty(points))
        {
            // Split keeps the given order, which becomes the order UpdateDirect walks the targets
            // in.
            string[] pointArray = points.Split(',');
            for (int i = 0; i < pointArray.Length; i++)
            {
                BaseSwitch levelSwitch = LevelSwitchMgr.Instance.GetLevelSwitchByID(int.Parse(pointArray[i]));
                if (levelSwitch != null)
                {
                    targetArrowList.Add(levelSwitch);
                }
            }
            // The first resolved switch becomes the starting Aim; UpdateDirect moves on to the
            // next as each one finishes.
            if (targetArrowList.Count > 0)
            {
                direct.SetActive(true);
                Aim = targetArrowList[0].transform.position;
            }
        }
        else
        {
            direct.SetActive(false);
        }
    }

    //换弹
    void Magazine(GameObject go)
    {
        PlayerControlsMobile.OnReload(go);
    }

    void UseItem(GameObject go)
    {
        PlayerControlsMobile.UseItem(go);
    }
    void ChangeGun(GameObject go)
    {
        Weapon_Selection.ChangeNext();
    }
    //进炮
    public void OnEnterVehicler(GameObject go)
    {
        SoundMgr.Instance.PlayClip("Click");
        Messenger.Broadcast("MSG_DRIVE_VEHICLER", true);
    }
    //出炮
    public void OnExitVehicler(GameObject go)
    {
        Messenger.Broadcast("MSG_DRIVE_VEHICLER", false);
    }

    //收缩任务栏
    void HideTask(GameObject go)
    {
        // Exact float comparison against -202. Any other x, including a position partway through
        // the tween, plays the tween in reverse.
        if (tp.transform.localPosition.x == -202)
        {
            tp.PlayForward();
        }
        else
        {
            tp.PlayReverse();
        }
    }

    //设置面板
    void OnClickSetting(GameObject go)
    {
        UISettingMgr.Instance.LoadUI();
    }

    void CloseSniper(GameObject obj)
    {
        CloseSniper(false);
    }

    void ChangeFOVAngle(GameObject obj)
    {
    }
    void ResponseSwitchBag(GameObject go)
    {
        // The clicked object's name is parsed as a BackpackId, so the children must stay named "0"
        // and "1". On success the bag widgets refresh and the first weapon of the new bag is
        // equipped.
        if (GunMgr.Instance.ReplaceBackpack((GunMgr.BackpackId)int.Parse(go.name)))
        {
            UpWeaponBag();
            PlayerControlsMobile.OnChangeWeapon(GunMgr.Instance.GetEquipWeaponByIndex(0));
        }
        // Visibility is set again even when ReplaceBackpack refuses, so the buttons always match
        // the equipped bag.
        m_bag1.SetActive(GunMgr.Instance.m_curEquipBag == GunMgr.BackpackId.B_No2);
        m_bag2.SetActive(GunMgr.Instance.m_curEquipBag == GunMgr.BackpackId.B_No1);
    }

    void ClickAdd(GameObject go)
    {
        MaxSpeed++;
        showSpeed();
    }

    void ClickDel(GameObject go)
    {
        if (MaxSpeed > 1)
        {
            MaxSpeed--;
            showSpeed();
        }
    }

    void ClickTAdd(GameObject go)
    {
        Tscope += 0.05f;
        showTScord();
    }

    void ClickTDel(GameObject go)
    {
        if (Tscope > 0)
        {
            Tscope -= 0.05f;
            showTScord();
        }
    }

    void ClickLAdd(GameObject go)
    {
        if (LerpValue < 2)
        {
            LerpValue++;
            showLerp();
        }
    }

    void ClickLDel(GameObject go)
    {
        if (LerpValue > 0)
        {
            LerpValue--;
            showLerp();
        }
    }

    void ClickSmoothAdd(GameObject go)
    {
        SmoothValue++;
        showSmooth();
    }

    void ClickSmoothDel(GameObject go)
    {
        if (SmoothValue > 0)
        {
            SmoothValue--;
            showSmooth();
        }
    }

    void ClickLineAdd(GameObject go)
    {
        LineValue += 0.1f;
        showLine();
    }

    void ClickLineDel(GameObject go)
    {
        if (LineValue > 0)
        {
            LineValue -= 0.1f;
            showLine();
        }
    }

    void WeaponDataUp()
    {
        // Refreshes the weapon bar with live gun data on every call. The auto-fire and auto-reload
        // settings change only when the weapon type differs from the last one seen.
        Weapon_Selection.RefershRealTimeGunData(m_BlackBoard.GunData);
        m_CurWeaponType = m_BlackBoard.GunData.WeaponConfig.weaponType;
        // Example: going from a rifle to a sniper stores the current EnableAutoFire in
        // m_AutomaticAttack and forces the cvar off. Going back to the rifle restores it through
        // the else branch.
        if (m_LastWeaponType != m_CurWeaponType)
        {
            // Only a normal gun leaves the player's own auto-fire setting in the cvar; the scoped
            // and grenade branches below have set it to false.
            bool fromNormalGun = m_LastWeaponType != (int)MainWeaponType.Sniper && m_LastWeaponType != (int)MainWeaponType.Grenade;
            // Auto-reload waits reloadTime seconds of no firing before it acts.
            m_AutoMagazineCd = m_BlackBoard.GunData.WeaponConfig.reloadTime;
            // Threshold below which AutoMagazine refills. A magazine of 30 with reloadSize 1 gives
            // 30, so any partly used clip is refilled once idle.
            m_AutoAmmoInClip = m_BlackBoard.GunData.curAttr.magazineSize * m_BlackBoard.GunData.WeaponConfig.reloadSize;
            m_LastWeaponType = m_CurWeaponType;

            if (m_CurWeaponType == (int)MainWeaponType.Sniper)
            {
                if (fromNormalGun)
                    m_AutomaticAttack = CVar.GetSafeCvar("EnableAutoFire").Boolean;
                UIAutoFireSwitchs("kaijing", true, false, false, false);
            }
            else if (m_CurWeaponType == (int)MainWeaponType.Grenade)
            {
                if (fromNormalGun)
                    m_AutomaticAttack = CVar.GetSafeCvar("EnableAutoFire").Boolean;
                UIAutoFireSwitchs("shoulei", true, false, false, false);
            }
            else
            {
                // Normal guns show the fire stick only while auto-fire is off, and show the toggle
                // in every case.
                UIAutoFireSwitchs("kaihuo1_1", !m_AutomaticAttack, m_AutomaticAttack, true, m_AutomaticAttack);
            }
        }
    }

    public void OnAutoFireSwitch(bool isOn)
    {
        // Called by AutoFireSwitch when the player toggles it. The saved preference changes too,
        // so a later weapon change keeps the new choice.
        m_AutomaticAttack = isOn;
        UIAutoFireSwitchs("kaihuo1_1", !isOn, isOn, true, isOn);
    }

    //改变自动和手动按钮的状态
    void UIAutoFireSwitchs(string BtnFireImg, bool isBtnFire, bool isAutoFire, bool isBtnAutoFire, bool EnableAutoFire)
    {
        // Arguments in order: fire stick centre sprite, fire stick visible, toggle on/off state,
        // toggle visible, and the value written to the EnableAutoFire cvar.
        BtnFire.SetCenterSp(BtnFireImg);
        BtnFire.gameObject.SetActive(isBtnFire);
        AutoFireSwitch.SetOnOff(isAutoFire);
        AutoFireSwitch.gameObject.SetActive(isBtnAutoFire);
        // Writing the cvar here is what switches auto-fire for the rest of the game, not only the
        // widgets.
        CVar.GetSafeCvar("EnableAutoFire").Boolean = EnableAutoFire;
    }

    void OnTrapProgress(TrapTrigger.TrapMSGData data)
    {
        //避免寶箱使用這個接口，別的不影響，只是讓條跑的快，卻會被隱藏
        if (data.trapType != TrapTrigger.ETrapType.Treasure)
        {
            // A finished trap always hides the bar. Otherwise the bar is shown, a Stay event sets
            // its progress, and an Exit before allTime hides it again.
            if (data.isSuccess)
            {
                loadingBar.gameObject.SetActive(false);
            }
            else if (loadingBar != null && data != null)
            {
                if (!loadingBar.gameObject.activeSelf)
                {
                    loadingBar.gameObject.SetActive(true);
                }
                if (data.trapEvent == TrapTrigger.ETrapEvent.Stay)
                {
                    loadingBar.SetTime(data.passTime, data.allTime);
                }
                else if (data.trapEvent == TrapTrigger.ETrapEvent.Exit)
                {
                    // An Exit at or after allTime leaves the bar visible until the success message
                    // hides it.
                    if (data.passTime < data.allTime)
                    {
                        loadingBar.gameObject.SetActive(false);
                    }
                }
            }
        }
    }
    //角色返場
    void OnPlayerRelive(Agent agent)
    {
        // Only the local player's revival refills the status panel, from the blackboard's current
        // health and max health.
        if (agent.IsOwner)
        {
            playerAttr = m_BlackBoard.ModelData.PAttr;
            PlayerStatus.Init(m_BlackBoard.Health, (int)m_BlackBoard.BaseSetup.MaxHealth, playerAttr.heroName);
        }
    }

    //是否有将出现
    private void IsNewBranch(Agent agent)
    {
        // Marks an enemy for an intro when its id is in BattleMgr's branch table and it is alive.
        EnemyAttr attr = agent.BlackBoard.ModelData.EAttr;
        if (null != BattleMgr.Ins.BranchDic && BattleMgr.Ins.BranchDic.ContainsKey(attr.id) && agent.IsAlive)
        {
            // The lens state moves from 0 to 1 here, so each enemy id gets its intro at most once.
            // Later spawns of the same id skip this block.
            if (AppearLensMgr.Instance.GetEeneyLensState(attr.id) == 0)
            {
                AppearLensMgr.Instance.SetEeneyLensState(attr.id, 1);
                ABranch = BattleMgr.Ins.BranchDic[attr.id];
                VisibleBranch = agent;
                VisibleEnemyCloseConfig = BattleMgr.Ins.BranchDic[attr.id];
                // The intro labels are filled now, but the intro starts only when UpdateBranch
                // sees the enemy on screen.
                branch.transform.Find("info/info2/content").GetComponent<UILabel>().text = ABranch.enemyDesc;
                branch.transform.Find("info/info1/content").GetComponent<UILabel>().text = ABranch.name;
            }
        }
    }
    private void ShowDanger(bool isEnter, int earlyWarningId)//所能看到的最远地方 ，会出现红屏
    {
        // The red screen stays lit while any warning id remains in the list. It begins to fade
        // when the last one leaves.
        if (isEnter)
        {
            earlyWarnings.Add(earlyWarningId);
        }
        else if (earlyWarnings.Contains(earlyWarningId))
        {
            earlyWarnings.Remove(earlyWarningId);
        }

        // Example: enter 5, enter 5, exit 5 leaves one 5 in the list, so the screen stays red.
        if (earlyWarnings.Count > 0)
        {
            danger.SetActive(true);
            // The two sprites are fetched on the first non-empty update and reused afterwards.
            if (null == dangerBg)
            {
                dangerBg = danger.GetComponent<UISprite>();
                dangerSp = danger.transform.GetChild(0).GetComponent<UISprite>();
            }
            else
            {
                // Re-entering during a fade pauses it and puts both sprites back to full white at
                // once.
                if (null != tweener)
                {
                    tweener.Pause();
                }
                dangerBg.color = Color.white;
                dangerSp.color = Color.white;
            }
        }
        else
        {
            if (null != tweener)
            {
                // Reuses the kept tweener: the start is set back to opaque white and the tween
                // plays again. A negative duration leaves its 1-second length unchanged.
                tweener.ChangeStartValue(new Color(1f, 1f, 1f, 1f), -1f).Restart(true);
            }
            else
            {
                Color myColor = Color.white;
                // Built once: alpha goes from 1 to 0 over 1 second, both sprites copy the colour
                // on each update, and auto-kill is off so the tween can be restarted.
                tweener = DOTween.ToAlpha(() => myColor, x => myColor = x, 0f, 1f).OnUpdate(() =>
                {
                    dangerBg.color = myColor;
                    dangerSp.color = myColor;
                }).SetAutoKill(false);
            }
        }
    }

    public void OnBuyGoods()
    {
        int itemBombNum;
        int itemMedicalNum;
        // Escape levels count items carried in the battle; other levels count the general item
        // stock. The same two ids fill the bomb and medkit labels.
        if (LevelSys.Instance.GetLevelType() == LevelType.Level_Escape_Type)
        {
            itemBombNum = ItemMgr.Instance.GetBattleItemNum(1002);
            itemMedicalNum = ItemMgr.Instance.GetBattleItemNum(1001);
        }
        else
        {
            itemBombNum = ItemMgr.Instance.GetItemNum(1002);
            itemMedicalNum = ItemMgr.Instance.GetItemNum(1001);
        }
        // A zero count is written as "0"; any other count goes through UIHelper.Num.
        itemMedical.text = itemMedicalNum != 0 ? UIHelper.Num(itemMedicalNum) : "0";
        itemBombNumLabel.text = itemBombNum != 0 ? UIHelper.Num(itemBombNum) : "0";
    }

    private void OnBattleItemUse(Agent agent)
    {
        // Only the local player's item use refreshes the counts.
        if (agent.IsOwner)
        {
            OnBuyGoods();
        }
    }

    private void OnSetAutoFire(bool isOn)
    {
        // Sets the toggle state and hides the fire stick while auto-fire is on; it does not write
        // the cvar or m_AutomaticAttack.
        AutoFireSwitch.SetOnOff(isOn);
        BtnFire.gameObject.SetActive(!isOn);
    }

    //播放全屏特效
    private void OnFullScreenEfx(UIEfxType type, float time)
    {
        if (fullScreenEfx != null)
        {
            fullScreenEfx.ShowEfx(type, time);
        }
    }

    private void OnBranchFinish()
    {
        // Undoes UpdateBranch step by step: rocker input back, enemy flag cleared, lens closed, AI
        // resumed, auto-fire restored and sight shown. IsBranchPlaying goes false so another intro
        // can start.
        Rocker.RockerEvent += PlayerControlsMobile.OnRockerEvent;
        VisibleBranch.BlackBoard.bRealiving = false;
        AppearLensMgr.Instance.FinishLens();
        IsBranchPlaying = false;
        VisibleBranch = null;
        VisibleEnemyCloseConfig = null;
        //角色恢复
        AISystem.Instance.ResumeAllAI();
        // Restores the value saved just before the intro forced auto-fire off.
        CVar.GetSafeCvar("EnableAutoFire").Boolean = LastAutoFire;
        Sight.Show();
        Sight.gameObject.SetActive(true);
    }
    //红色骷髅头提示
    private void UpdateSkulls()
    {
        //突围之外显示骷髅头
        if (LevelSys.Instance.GetLevelType() != LevelType.Level_PVP_Type &&
            LevelSys.Instance.GetLevelType() != LevelType.Level_Team_Type &&
            LevelSys.Instance.GetLevelType() != LevelType.Level_Weapon_Master &&
            LevelSys.Instance.GetLevelType() != LevelType.Level_Escape_Type)
        {
            // PVP, team, weapon master and escape levels skip the multi-skull view; escape uses
            // the single-skull version below.
            if (LevelSys.Instance.GetAllAliveNPC().Count != 0)
            {
                // At most five off-screen enemies within 10 units, nearest first.
                List<Agent> aimAgents = GetAimEnemys(LevelSys.Instance.GetAllEnemysUnObj());

                if (aimAgents.Count > 0)
                {
                    // When the pool is shorter than the target list, a batch of clones of the hint
                    // skull is added, so the pool only grows. Skulls past the current count are
                    // left as they are.
                    if (Skulls.Count < aimAgents.Count)
                    {
                        for (int i = 0; i < aimAgents.Count; i++)
                        {
                            GameObject skull = GameObject.Instantiate(hint);
                            skull.transform.parent = hint.transform.parent;
                            skull.transform.localScale = Vector3.one;
                            skull.transform.localRotation = hint.transform.localRotation;
                            skull.transform.localPosition = hint.transform.localPosition;
                            Skulls.Add(skull);
                            SkullsTween.Add(skull.GetComponent<TweenAlpha>());
                        }
                    }

                    for (int i = 0; i < aimAgents.Count; i++)
                    {
                        Vector3 forward = aimAgents[i].Position - m_BlackBoard.Owner.Position;
                        // Start alpha falls with distance: 4 units gives 0.6 and 10 units gives 0.
                        // Targets come from within 10 units, so the value stays between 0 and 1.
                        SkullsTween[i].from = 1f - forward.magnitude / 10f;
                        forward.y = 0f;
                        Quaternion rot = Quaternion.LookRotation(forward);

                        Skulls[i].SetActive(true);
                        // Turns the skull around the sight by the player's yaw minus the enemy's
                        // bearing. Taking away its current z rotation makes the result absolute.
                        // The extra 180 degrees sets it opposite to the direct arrow, which uses
                        // the same formula without it.
                        Skulls[i].transform.RotateAround(Sight.transform.localPosition, Sight.transform.forward, m_BlackBoard.Owner.Transform.rotation.eulerAngles.y - rot.eulerAngles.y - Skulls[i].transform.rotation.eulerAngles.z + 180f);
                        SkullsTween[i].ResetToBeginning();
                        SkullsTween[i].PlayForward();
                    }
                }
            }
        }

        else if (LevelSys.Instance.GetLevelType() == LevelType.Level_Escape_Type && LevelSys.Instance.GetAllAliveNPC().Count != 0)
        {
            EscUpdateSkulls();
        }
    }
    public void EscUpdateSkulls()
    {
        // Picks the single best living enemy by squared distance, with BackDicf added when it is
        // off screen, and shows one skull for it.
        List<Agent> aimAgents = LevelSys.Instance.GetAllEnemysUnObj();
        Agent BestAgent = null;

        // Reset to 1000000 on each call so the nearest search starts fresh.
        EscMiniDicf = MiniDicf;      //测试
        for (int i = 0; i < aimAgents.Count; i++)
        {
            if (aimAgents[i].BlackBoard.Health > 0)                 //存活状态
            {
                //不可见也不可遍历 并 剔除身后
                var vctDis = aimAgents[i].Position - m_BlackBoard.Owner.Position;
                var fDis = vctDis.sqrMagnitude;
                if (!PlayerStatus.IsVisibleFrom(aimAgents[i].Bounds, GameCamera.Instance.MainCamera))
                {                                                      //不可见
                    // Example: a visible enemy at 15 units scores 225, and an off-screen one at 14
                    // units scores 196 + 25 = 221. The off-screen one wins.
                    fDis += BackDicf;
                }

                // Ties use <=, so the later enemy in the list wins.
                if (fDis <= EscMiniDicf)
                {
                    EscMiniDicf = fDis;                                  //更新最低值
                    BestAgent = aimAgents[i];                             //敌人最近
                }
            }
        }
        aimAgents.Clear();
        // The winner shows only when its score is under 400; otherwise every skull is hidden.
        if (EscMiniDicf < ShowDicF && BestAgent != null)
        {
            aimAgents.Add(BestAgent);
        }
        if (aimAgents.Count > 0)
        {
            if (Skulls.Count < aimAgents.Count)
            {
                for (int i = 0; i < aimAgents.Count; i++)
                {
                    GameObject skull = GameObject.Instantiate(hint);
                    skull.transform.parent = hint.transform.parent;
                    skull.transform.localScale = Vector3.one;
                    skull.transform.localRotation = hint.transform.localRotation;
                    skull.transform.localPosition = hint.transform.localPosition;
                    Skulls.Add(skull);
                    // Escape skulls do not fade, so each clone loses its alpha tween.
                    GameObject.DestroyImmediate(skull.GetComponent<TweenAlpha>());
                }
            }

            for (int i = 0; i < aimAgents.Count; i++)
            {
                Vector3 forward = aimAgents[i].Position - m_BlackBoard.Owner.Position;
                forward.y = 0f;
                Quaternion rot = Quaternion.LookRotation(forward);

                Skulls[i].SetActive(true);
                // Same rotation as the multi-skull path, including the 180-degree offset.
                Skulls[i].transform.RotateAround(Sight.transform.localPosition, Sight.transform.forward, m_BlackBoard.Owner.Transform.rotation.eulerAngles.y - rot.eulerAngles.y - Skulls[i].transform.rotation.eulerAngles.z + 180f);
            }
        }
        else
        {
            // With no enemy in range, every pooled skull is hidden.
            for (int i = 0; i < Skulls.Count; i++)           //不显示
            {
                Skulls[i].SetActive(false);
            }
        }
    }

    //武器背包（包括主武器与备用武器）
    void UpWeaponBag()
    {
        Weapon_Selection.UpWeaponBag();
    }

    //换弹
    void UpdateReloading()
    {
        // While the reload end time is still ahead, the bar shows the remaining seconds, the sight
        // is hidden and weapon switching is blocked.
        if (m_BlackBoard.ReloadEndTime - Time.timeSinceLevelLoad >= 0)
        {
            Reload.UpdatePro(m_BlackBoard.ReloadEndTime - Time.timeSinceLevelLoad, m_BlackBoard.GunData.curAttr.reloadSpeed);
            Sight.Hide();
            Weapon_Selection.CanChange = false;
            bReloadProj = true;
        }
        else if (bReloadProj)
        {
            // bReloadProj makes the close-and-show step run once after each reload, not every
            // frame.
            bReloadProj = false;
            Reload.Close();
            Sight.Show();
        }
    }

    //-------自动挂弹相关------//
    //自动装填弹药
    void AutoMagazine()
    {
        //如果武器类型是 开镜属性，则直接返回。
        if (m_BlackBoard.GunData != null && m_BlackBoard.GunData.WeaponConfig != null 
            && m_BlackBoard.GunData.WeaponConfig.weaponType == (int)MainWeaponType.Sniper)
        {
            return;
        }
        // A sniper returns before this line, so its idle timer never advances and it never
        // auto-reloads.
        m_AutoMagazineTime += Time.deltaTime;
        // Holding the trigger resets the idle timer, so reload only starts after m_AutoMagazineCd
        // seconds without firing.
        if (m_BlackBoard.Desires.WeaponTriggerOn)//开镜
        {
            m_AutoMagazineTime = 0f;
        }
        // Example: with a 3-second cooldown and a threshold of 30, a clip of 12 is refilled 3
        // seconds after the trigger is released, and a full clip is left alone. The timer resets
        // in both cases.
        if (m_AutoMagazineTime >= m_AutoMagazineCd)
        {
            m_AutoMagazineTime = 0f;
            // Passing null as the clicked object starts the same reload as the reload button.
            if (m_BlackBoard.GunData.AmmoInClip < m_AutoAmmoInClip)
            {
                PlayerControlsMobile.OnReload(null);
            }
        }
    }
    //对应出将 ，设置感叹号
    void UpdateBranch()     //绘图检测第一次接触到A后，停止游戏，播放A的动画，然后继续游戏。
    {
        // IsBranchPlaying stays true from here until OnBranchFinish. The intro therefore starts
        // once, even though the enemy stays visible on later frames.
        if (VisibleBranch != null && !IsBranchPlaying && PlayerStatus.IsVisibleFrom(VisibleBranch.Bounds, GameCamera.Instance.MainCamera))
        {
            // Freezes all AI, saves and disables auto-fire, hides the sight and detaches rocker
            // input. It then plays the intro camera on the enemy chosen by IsNewBranch.
            AISystem.Instance.PauseAllAI();
            IsBranchPlaying = true;
            // LastAutoFire is what OnBranchFinish writes back.
            LastAutoFire = CVar.GetSafeCvar("EnableAutoFire").Boolean;    //a前关闭 自动开火
            CVar.GetSafeCvar("EnableAutoFire").Boolean = false;
            Sight.gameObject.SetActive(false);
            // Removed here and added back in OnBranchFinish; this pair must stay balanced or the
            // handler is attached twice or lost.
            Rocker.RockerEvent -= PlayerControlsMobile.OnRockerEvent;
            VisibleBranch.BlackBoard.bRealiving = true;
            AppearLensMgr.Instance.ShowLens(VisibleBranch.GameObject, VisibleEnemyCloseConfig);
            Sight.Hide();
        }
    }

    private void UpdateDirect() //更新距离导航
    {
        // Does nothing while the arrow is hidden, so targetArrowList is only read when something
        // turned direct on.
        if (!direct.activeSelf) return;

        // Aim moves to the first unfinished switch. When all are finished, Aim keeps the last
        // position.
        for (int i = 0; i < targetArrowList.Count; ++i)
        {
            if (!targetArrowList[i].IsFinish())
            {
                Aim = targetArrowList[i].transform.position;
                break;
            }
        }

        // Finishing the last target hides the arrow, which stops further updates.
        if (targetArrowList.Count > 0 && targetArrowList[targetArrowList.Count - 1].IsFinish())
        {//赛季 敌人的后的动物走完后 防止自动隐藏
            direct.SetActive(false);
        }

        // A zero Aim means no target, for example after SetDistanceGuide was given Vector3.zero.
        if (Aim == Vector3.zero) return;

        int len = (int)Vector3.Distance(m_BlackBoard.Owner.Position, Aim);

        // The distance is cut to whole metres, so the label is rebuilt only when that number
        // changes.
        if (len != directLen)
        {
            directLen = len;
            directLabel.text = ConstStringTable.GetNumIntern(len) + "m";
        }

        Vector3 forward = Aim - m_BlackBoard.Owner.Position;
        forward.y = 0f;
        Quaternion rot = Quaternion.LookRotation(forward);
        // Same angle formula as the skulls without the 180 offset: the arrow turns about the sight
        // by player yaw minus target bearing, minus its current z.
        direct.transform.RotateAround(Sight.transform.localPosition, Sight.transform.forward, m_BlackBoard.Owner.Transform.rotation.eulerAngles.y - rot.eulerAngles.y - direct.transform.rotation.eulerAngles.z);
    }

    private void PlaySound(AgentOther tramcar)
    {
        // Follows the guard-mode convoy through its two stops. Each one counts as reached when the
        // car is within 3% of the distance from the first patrol point to that stop.
        if (tramcar == null) return;
        if (playSoundFirst)
        {
            float firstDis = Vector3.Distance(tramcar.Position, tramcar.BlackBoard.PatrolPoint[tramcar.BlackBoard.StayPoints[0]]);
            // The route length is cached on first use; zero is the "not yet computed" marker.
            if (dis1 == 0)
            {
                dis1 = Vector3.Distance(tramcar.BlackBoard.PatrolPoint[0], tramcar.BlackBoard.PatrolPoint[tramcar.BlackBoard.StayPoints[0]]);
            }
            // Example: a stop 200 units from the start triggers within 6 units. The stop sound
            // plays, the gold count rises from 0 to 250, and the second stop is armed.
            if (firstDis / dis1 < 0.03f)
            {
                tramcar.SoundPlay(tramcar.SoundSetup.Use[0]);
                playSoundFirst = false;
                playSoundSecond = true;
                // The second stop then counts from 250 to 500, so the two together show the total.
                StartCoroutine(playGoldAddAnim(0, 250));
            }

        }
        if (playSoundSecond)
        {
            float secondDis = Vector3.Distance(tramcar.Position, tramcar.BlackBoard.PatrolPoint[tramcar.BlackBoard.StayPoints[1]]);
            if (dis2 == 0)
            {
                dis2 = Vector3.Distance(tramcar.BlackBoard.PatrolPoint[0], tramcar.BlackBoard.PatrolPoint[tramcar.BlackBoard.StayPoints[1]]);      //路线长度
            }
            if (secondDis / dis2 < 0.03f)
            {
                tramcar.SoundPlay(tramcar.SoundSetup.Use[0]);
                playSoundSecond = false;
                StartCoroutine(playGoldAddAnim(250, 500));
            }
        }

        // With both stops done, isUse goes false and FixedUpdate stops calling this method.
        if (playSoundFirst == false && playSoundSecond == false)
        {
            isUse = false;
        }
    }

    private IEnumerator playGoldAddAnim(int count1, int count2)
    {
        int goldCount = count1;
        // The count runs for 2 seconds; the label is then set to count2, so it ends on the total
        // at any frame rate.
        float timer = 2f;
        while (timer > 0f)
        {
            timer -= Time.deltaTime;
            // Each frame adds 3 when the range is under 300, else 5, and clamps at count2. A range
            // of 250 needs 84 frames, which is more than 2 seconds at 30 fps, so the final line
            // completes it.
            if (goldCount <= count2)
            {
                if (count2 - count1 < 300)
                {
                    goldCount += 3;
                }
                else
                {
                    goldCount += 5;
                }

                if (goldCount >= count2)
                {
                    goldCount = count2;
                }
                // "D4" pads to four digits, so 250 shows as "0250".
                gold.GetComponentInChildren<UILabel>().text = goldCount.ToString("D4");
            }
            yield return null;
        }
        gold.GetComponentInChildren<UILabel>().text = count2.ToString("D4");
    }

    /*
    获取所有最的敌人（骷髅头提示）
    */
    private List<Agent> GetAimEnemys(List<Agent> list)
    {
        // Keeps enemies that are off screen and within 10 units (squared distance under 100).
        List<Agent> result = new List<Agent>();

        for (int i = 0; i < list.Count; i++)
        {
            if (!PlayerStatus.IsVisibleFrom(list[i].Bounds, GameCamera.Instance.MainCamera))
            {
                if ((list[i].Position - m_BlackBoard.Owner.Position).sqrMagnitude < 100)
                {
                    result.Add(list[i]);
                }
            }
        }
        // With more than five candidates, the list is sorted by distance and only the five nearest
        // are kept.
        if (result.Count > 5)
        {
            result.Sort(CompareEnemyDis);
            result.RemoveRange(5, result.Count - 5);
        }
        return result;
    }

    private int CompareEnemyDis(Agent left, Agent right)
    {
        // Orders by squared distance from the player, nearest first; equal distances compare as 0.
        Vector3 leftDir = left.Position - m_BlackBoard.Owner.Position;
        Vector3 rightDir = right.Position - m_BlackBoard.Owner.Position;

        if (leftDir.sqrMagnitude > rightDir.sqrMagnitude)
            return 1;
        if (leftDir.sqrMagnitude == rightDir.sqrMagnitude)
            return 0;

        return -1;
    }

    GameObject GetGebo()
    {
        // Returns the first body skinned mesh whose name ends in "gebo", or null when none
        // matches.
        for (int i = 0; i < m_BlackBoard.Owner.BodySkinnerMeshs.Length; i++)
        {
            if (m_BlackBoard.Owner.BodySkinnerMeshs[i].name.EndsWith("gebo"))
            {
                return m_BlackBoard.Owner.BodySkinnerMeshs[i].gameObject;
            }
        }
        return null;
    }

    //镜狙
    public void SniperUI()
    {
        // Enters the scoped view: overlay on, sight and the player's "gebo" mesh and hand hidden.
        // The camera field of view is divided by the gun's diffuseRatio, so a default of 60 with a
        // ratio of 4 gives 15.
        Sniper.SetActive(true);
        Sight.Hide();
        BtnFire.SetCenterSp("kaihuo1_1");
        if (m_gebo == null)
        {
            m_gebo = GetGebo();
        }
        m_gebo.SetActive(false);
        m_BlackBoard.Owner.WeaponComponent.hand.gameObject.SetActive(false);
        float zoomRatio = m_BlackBoard.GunData.curAttr.diffuseRatio;
        float orgFov = GameCamera.Instance.DefaultFOV;
        GameCamera.Instance.SetFov(orgFov / zoomRatio, 200); //镜狙
    }

    public void SniperContinueUI()
    {
        // Re-enters the scoped view with the same steps as SniperUI.
        SniperUI();
    }

    public void CloseSniper(bool fireShot = true)
    {
        // Leaves the scoped view and shows the sight, mesh and hand again. The camera returns to
        // the default field of view and the fire stick gets its scope sprite back.
        Sniper.SetActive(false);
        Sight.Show();
        if (m_gebo == null)
        {
            m_gebo = GetGebo();
        }
        m_gebo.SetActive(true);
        m_BlackBoard.Owner.WeaponComponent.hand.gameObject.SetActive(true);
        // Only a call with fireShot true fires a shot before leaving. The close button passes false.
        if (fireShot)
            PlayerControlsMobile.Fire(() =>
            {
                PlayerControlsMobile.OnChangeWeapon(m_BlackBoard.GunData);
            });
        // Called with one argument, so it takes SetFov's default for the second parameter rather
        // than the 200 that SniperUI passes.
        GameCamera.Instance.SetFov(GameCamera.Instance.DefaultFOV);
        BtnFire.SetCenterSp("kaijing");
    }

    //骷髅头的位置
    private void ShowFrame(Agent enemy)
    {
        //一開始解憂箱後frame不會關閉
        if (LevelSys.Instance != null && LevelSys.Instance.GetLevelType() == LevelType.Level_PVP_Type)
        {
            // In PVP the frame is turned off and never placed.
            if (frame.activeSelf)
            {
                frame.SetActive(false);
            }
            return;
        }

        if (enemy == null)
        {
            return;
        }
        // Places the frame over the enemy's bounds centre on the UI plane.
        Vector3 s = WorldToScreenPosition(enemy.BoundCenter);
        s.z = 0f;
        frame.transform.position = s;
    }

    //血条
    private void SetBloodScale(Agent enemy)
    {
        // Fills and places the floating health bar for a non-player enemy 1 unit above its bounds
        // centre. The bar is shown only when the enemy's boss value is -1.
        if (enemy.BlackBoard.ModelData == null)
        {
            Debugger.Log(enemy.name + " :UserModelData is NULL!");
            return;
        }
        // A model with player attributes is a player, and players get no floating bar.
        if (blood == null || enemy.BlackBoard.ModelData.PAttr != null)
            return;
        UIBloodItem item = blood.GetComponent<UIBloodItem>();
        EnemyAttr attr = enemy.BlackBoard.ModelData.EAttr;

        Vector3 s = Vector3.zero;

        if (item == null || attr == null) return;
        // PVP labels the bar with the matched opponent's name; other modes leave the name empty.
        if (LevelSys.Instance != null && LevelSys.Instance.GetLevelType() == LevelType.Level_PVP_Type)
        {

            PVPEnemyMgrComp mod = LevelSys.Instance.GetPlayMode().GetComponent(ModeComponentType.COMP_ENEMYMGR) as PVPEnemyMgrComp;
            if (mod != null)
            {
                string monsterName = mod.GetMatchData(enemy).name;
                item.Init(monsterName, enemy.BlackBoard.Health, attr.hp);
                // In PVP without the enemy manager, s stays zero, so the bar moves to the world
                // origin.
                s = WorldToScreenPosition(enemy.BoundCenter + Vector3.up);
            }
        }
        else
        {
            item.Init(string.Empty, enemy.BlackBoard.Health, attr.hp);
            s = WorldToScreenPosition(enemy.BoundCenter + Vector3.up);
        }
        s.z = 0f;
        blood.transform.position = s;
        // Update calls blood.Show before this method; this line makes the final choice for the
        // frame.
        if (attr.boss == -1)
            blood.Show();
        else
            blood.Hide();
    }

    #region 無盡小骨架提示

    /// <summary>
    /// Pool of skull clones shared by both skull paths. Clones are created and reused, never
    /// destroyed here.
    /// </summary>
    private List<GameObject> Skulls = new List<GameObject>();

    /// <summary>
    /// Filled only by the multi-skull path, so its indexes match Skulls for the clones that path
    /// created.
    /// </summary>
    private List<TweenAlpha> SkullsTween = new List<TweenAlpha>();
    #endregion

    #region 距離箭頭指針

    /// <summary>
    /// 指針框顯示
    /// </summary>
    /// <param name="isshow">是否顯示</param>
    /// <param name="pos">目標位置</param>
    /// <param name="Words">自定義文字</param>
    public void SetDistanceGuide(bool isshow, Vector3 pos, string Words)
    {
        // Lets other code point the arrow at any position with its own caption. UpdateDirect
        // replaces Aim again while targetArrowList holds unfinished switches.
        Aim = pos;
        direct.SetActive(isshow);
        m_tMarkedWords.text = Words;
    }


    #endregion

    #region 距離 距離偏移=》既 控制移動幅度/速度

    void showSpeed()
    {
        UILabel labe = value.GetComponent<UILabel>();
        labe.text = string.Format(MaxSpeed.ToString(), new object[] { });
    }



    void showTScord()
    {
        UILabel labe = Tvalue.GetComponent<UILabel>();
        labe.text = string.Format(Tscope.ToString(), new object[] { });
    }

    void showLerp()
    {
        UILabel labe = Lvalue.GetComponent<UILabel>();
        labe.text = string.Format(LerpValue.ToString(), new object[] { });
    }


    void showSmooth()
    {
        UILabel labe = SmoothLabel.GetComponent<UILabel>();
        labe.text = string.Format(SmoothValue.ToString(), new object[] { });
    }

    void showLine()
    {
        UILabel labe = LineLabel.GetComponent<UILabel>();
        labe.text = string.Format(LineValue.ToString(), new object[] { });
    }

    #endregion

    #region  初始化 临时辅助道具

    /// <summary>
    /// 初始化 设置图标显示
    /// </summary>
    public void InitBattleItem()
    {
        // Only fire-type items get the icon; the effect copy is set up with the same icon but kept
        // hidden until UpBattleItem.
        GoodsFactory.GoodsStandard goodsData = ItemMgr.Instance.m_ShowBattleItem;
        if (goodsData.GoodsType == GoodsFactory.Types.TFire_Item)
        {
            m_battleItem.gameObject.SetActive(true);
            UIHelper.SetTexture(m_battleItem, GoodsFactory.GetIconName(goodsData));
            UIHelper.SetTexture(m_battleItemEff, GoodsFactory.GetIconName(goodsData));
            m_battleItemEff.gameObject.SetActive(false);
            // The count comes from GetItemNum, not the battle item count that OnBuyGoods uses in
            // escape levels.
            m_battleItemNum.text = "x" + ItemMgr.Instance.GetItemNum(goodsData.GoodsID);
        }
    }
    /// <summary>
    /// 更新 相关内容
    /// </summary>
    public void UpBattleItem()
    {
        GoodsFactory.GoodsStandard goodsData = ItemMgr.Instance.m_ShowBattleItem;
        if (goodsData.GoodsType == GoodsFactory.Types.TFire_Item)
        {
            // Plays a use effect: the icon copy starts at (-245, -246) at double scale and moves
            // to the centre at normal scale over 0.4 seconds.
            m_battleItemEff.gameObject.SetActive(true);
            m_battleItemEff.transform.localPosition = new Vector3(-245f, -246f, 0);
            m_battleItemEff.transform.localScale = Vector3.one * 2;
            // The count label is refreshed only when the move finishes, so it changes as the
            // effect lands.
            TweenPosition.Begin(m_battleItemEff.gameObject, 0.4f, Vector3.zero).SetOnFinished(() =>
            {
                m_battleItemNum.text = "x" + ItemMgr.Instance.GetItemNum(goodsData.GoodsID);
                m_battleItemEff.gameObject.SetActive(false);
            });
            TweenScale.Begin(m_battleItemEff.gameObject, 0.4f, Vector3.one);
        }
    }
    #endregion

    #region 全局通用的输出语句

    public Vector3 WorldToScreenPosition(Vector3 position)
    {
        // Projects a world point through the main camera to the screen, then back through the UI
        // camera. A UI object placed there sits over the 3D point; callers zero z.
        return UICamera.currentCamera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(position));
    }
    public void SetBlackBoard(AgentBlackBoard userData)
    {
        // Entry point that turns on Update, which does nothing while the blackboard is null; the
        // sight gets the same blackboard.
        m_BlackBoard = userData;
        Sight.SetAgentBlackBoard(m_BlackBoard);
    }
    #endregion

    #region 大炮
    public void ShowEnterVehiclerBtn(bool isActive)
    {
        // Callers decide when vehicle entry and exit are offered; UIfresh hides both while in the
        // big-gun view.
        BtnEnterVehicler.SetActive(isActive);
    }

    public void ShowExitVehiclerBtn(bool isActive)
    {
        BtnExitVehicler.SetActive(isActive);
    }
    #endregion

    #region 大炮布娃娃专属操作UI
    public void UIfresh(bool newUI)
    {
        // true switches to the big-gun controls, false back to on-foot controls. Both branches use
        // playerAttr, so InitStatus must have run first.
        EnemyAttr attr = m_BlackBoard.ModelData.EAttr;
        if (newUI)//大炮
        {
            for (int i = 0; i < inputPanelBtn.Count; i++)
            {
                // Every stored input button except one named "btn_fire" is hidden.
                if (inputPanelBtn[i].name != "btn_fire")
                {
                    inputPanelBtn[i].gameObject.SetActive(false);
                }
            }
            m_switchBag.gameObject.SetActive(false);
            ShowEnterVehiclerBtn(false);
            ShowExitVehiclerBtn(false);
            // In both modes the fire stick shows only while auto-fire is off.
            BtnFire.gameObject.SetActive(!CVar.GetSafeCvar("EnableAutoFire").Boolean);
            Sight.SetSightType(MuzzleSight.SightType.VehiclerBigGun);
            Weapon_Selection.ForBidClick(true);
            if (attr != null && attr.pic != null)
            {
                PlayerStatus.Init(m_BlackBoard.Health, (int)m_BlackBoard.BaseSetup.MaxHealth, playerAttr.heroName);
            }
        }
        else//正常
        {
            for (int i = 0; i < inputPanelBtn.Count; i++)
            {
                inputPanelBtn[i].gameObject.SetActive(true);
            }
            BtnFire.gameObject.SetActive(!CVar.GetSafeCvar("EnableAutoFire").Boolean);
            if (m_BlackBoard != null)
            {
                Sight.DectSightType(m_BlackBoard.GunData);
            }
            Weapon_Selection.ForBidClick(false);
            // The on-foot branch always refreshes the status panel; the big-gun branch only does
            // so when the model has enemy attributes with a pic.
            PlayerStatus.Init(m_BlackBoard.Health, (int)m_BlackBoard.BaseSetup.MaxHealth, playerAttr.heroName);
        }
    }
    #endregion

    #region  功能组 隐藏与开启
    public void Show(bool bShow)
    {
        // Toggles the whole HUD object. When inactive, its Update and FixedUpdate stop running.
        gameObject.SetActive(bShow);
    }

    public void ShowInputPanel(bool bShow)
    {
        // Hides or shows the status panel, input panel and sight together.
        PlayerStatus.Show(bShow);
        objInputWidget.SetActive(bShow);
        if (bShow)
        {
            Sight.Show();
        }
        else
        {
            Sight.Hide();
        }
    }
    #endregion

    #region 逃生生存演练

    /// <summary>
    /// 更新突围数据
    /// </summary>
    public void UpEscapeData()
    {
        // Does nothing until InitStatus has set m_escape for an escape level; the pickup count
        // comes from BattleDropMgr.
        if (endlessWave == null || m_escape == null) return;
        int iCount = BattleDropMgr.Ins.GetPickupItemNum();
        endlessWave.text = string.Format("剩余玩家:{0}/{1}", m_escape.SurviveNum(), m_escape.MaxNumberPeople);
        endlessTime.text = string.Format("所持空投:{0}/{1}", iCount, m_escape.MaxDropNumber);
        highScore.text = string.Format("剩余复活次数:[00FF00]{0}", m_escape.GetHeroResetToBornNum());
    }
    /// <summary>
    /// Both are set only in the escape branch of InitStatus and stay null in other modes.
    /// </summary>
    private BattleDropComp m_drop;
    private EscapeComp m_escape;
    /// <summary>
    /// Handle of the pending countdown call. Null stops the chain, and OnDestroy removes it and
    /// sets it back to null.
    /// </summary>
    private object upEscapeTime;
    /// <summary>
    /// 计数器
    /// </summary>
    public void UpEscapeTime()
    {
        // Stops when the drop component or title is missing, or when the handle has been cleared.
        if (m_drop == null || highTitle == null || upEscapeTime == null) return;
        // Re-adds itself to Timer with 1f in place of the 0f used by InitStatus, keeping the new
        // handle so the next tick and OnDestroy refer to the pending call.
        upEscapeTime = Timer.Instance.Add(1f, 1, UpEscapeTime);
        int count = m_drop.GetParadropTime();
        // Minutes and seconds come from integer division and remainder, so 125 gives "2:05".
        highTitle.text = string.Format("空投倒计时:[FF0000]{0}:{1:D2}", count / 60, count % 60);
    }
    #endregion
}
