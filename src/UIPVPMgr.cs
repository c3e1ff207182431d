/*
 * Runs the player-versus-player lobby for six match modes by loading three screens in a chain: a
 * shared level panel, then the common level-selection panel, then one info panel for the chosen
 * mode. Each step starts from the previous load's callback. The mode stored in curUIType drives
 * every switch below: which level IDs form the random-map pool, which buttons and network
 * listeners are wired, and which match type is entered. Map buttons change curLevelID. The battle
 * event either enters a match room directly or first uploads currency figures and enters once the
 * server accepts them. CloseSelf unhooks through the same mode switch, so curUIType must not
 * change while the screen is open.
 */
using System.Collections.Generic;
using UnityEngine;
using tf;
using CodeStage.AntiCheat.ObscuredTypes;

public class UIPVPMgr
{
	/// <summary>
	/// Created lazily on first access to Instance and then kept for the whole run, so every field
	/// below carries over from one opening of the screen to the next.
	/// </summary>
	private static UIPVPMgr instance;
	public static UIPVPMgr Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new UIPVPMgr();
			}
			return instance;
		}
	}

	/// <summary>
	/// True from LoadUI until CloseSelf, and blocks a second load while the screen is open.
	/// </summary>
	private bool isExist = false;
	/// <summary>
	/// Caller's callback, run once the shared level panel has been cached.
	/// </summary>
	private System.Action OnLoadFinish = null;

	#region UIPVP
	/// <summary>
	/// Each value picks one info panel prefab, one level pool in SetLevelType and one battle
	/// handler in AddEvent.
	/// </summary>
	public enum UIPVPType
	{
		Robot,
		PVP,
		Melee,
		GunKing,
		Master,
		Escape
	}
	private UIPVPType curUIType = UIPVPType.Robot;
	/// <summary>
	/// Shared level panel. It stays null until OnLoadUIPVPlevel runs, and RefreshCombat, InitUI and
	/// RemoveEvent all read it.
	/// </summary>
	private UIPVPLevel cacheUIPVPLevel = null;
	#endregion

	#region UIECS
	/// <summary>
	/// Only the info panel that matches curUIType is loaded in a session, and the other cached
	/// panels stay null until CloseSelf resets them all.
	/// </summary>
	private UIECSInfo cacheUIECSInfo = null;
	#endregion

	#region UIMelee
	private UIMeleeInfo cacheUIMeleeInfo = null;
	#endregion

	#region UIRobot
	private UIRobotInfo cacheUIRobotInfo = null;
	#endregion

	#region UIGunKin
	private UIBkingInfo cacheUIGunKingInfo = null;
	#endregion

	#region UIMaster
	private UIMasterInfo cacheUIMasterInfo = null;
	#endregion

	#region UIEscape
	private UIEscapeInfo cacheUIEscapeInfo = null;
	#endregion

    /// <summary>
    /// The callback is stored before the guard. A call made while the screen is open therefore only
    /// replaces the stored callback and returns, leaving the mode as first set.
    /// </summary>
    public void LoadUI(System.Action finish,UIPVPType uiType)
    {
        OnLoadFinish = finish;
		if(isExist )
		{
			return;
		}
		isExist = true;
		curUIType=uiType;
		LoadUIPVPLevel();
    }

	/// <summary>
	/// Needs the shared panel to be loaded, or this dereferences null.
	/// </summary>
	public void RefreshCombat()
	{
		cacheUIPVPLevel.top.RefreshCombat();
	}

    /// <summary>
    /// The sibling screens are closed and events removed before the cached panels are nulled,
    /// because RemoveEvent reads those panels to unhook their buttons.
    /// </summary>
    private void CloseSelf()
    {
		UILevelCommonMgr.Instance.Close();
		UIBagCommonMgr.Instance.CloseSelf();
        HonorShopMgr.Instance.Close();
		HonorAwardMgr.Instance.Close();
		ExchangeShopMag.Ins.Close();
		RemoveEvent();
		isExist = false;

        if (cacheUIPVPLevel != null)
        {
			cacheUIPVPLevel.Close(20f);
            cacheUIPVPLevel = null;
        }
        if (cacheUIECSInfo!=null)
        {
			// Only the PVP path starts the countdown timer, and PVP is the mode that fills
			// cacheUIECSInfo, so the timer handle is removed here.
			Timer.Instance.Remove(countDownObj);
			cacheUIECSInfo.Close(20f);
            cacheUIECSInfo = null;
        }
        if (cacheUIMeleeInfo!=null)
        {
			cacheUIMeleeInfo.Close(20f);
            cacheUIMeleeInfo = null;
        }
        if (cacheUIRobotInfo!=null)
        {
			cacheUIRobotInfo.Close(20f);
            cacheUIRobotInfo = null;
        }
		if (cacheUIGunKingInfo!=null)
		{
			cacheUIGunKingInfo.Close(20f);
			cacheUIGunKingInfo = null;
		}
		if (cacheUIMasterInfo!=null)
		{
			cacheUIMasterInfo.Close(20f);
			cacheUIMasterInfo = null;
		}
		if (cacheUIEscapeInfo!=null)
		{
			cacheUIEscapeInfo.Close(20f);
			cacheUIEscapeInfo = null;
		}
    }

	private void LoadUIPVPLevel()
	{
		// The loaded panel comes back through OnLoadUIPVPlevel, which continues the chain.
		UIManager.Instance.LoadUI("UI/Prefab/PVPLevel", OnLoadUIPVPlevel);
	}

	/// <summary>
	/// When this opens the common level panel, curLevelID still holds its previous value (160101 on
	/// first use). The real pick happens in SetLevelType, once that panel reports it has loaded.
	/// </summary>
	private void OnLoadUIPVPlevel(UIBase obj)
	{
		cacheUIPVPLevel = obj as UIPVPLevel;

		if (OnLoadFinish != null)
		{
			OnLoadFinish();
		}
		
		switch(curUIType)
		{
		// Robot and PVP share the same level type and differ only in the pool and panel chosen
		// later.
		case UIPVPType.Robot:
			UILevelCommonMgr.Instance.LoadUI(LevelType.Level_PVP_Type,curLevelID,SetLevelType);
			break;
		case UIPVPType.PVP:
			UILevelCommonMgr.Instance.LoadUI(LevelType.Level_PVP_Type, curLevelID, SetLevelType);
			break;
		case UIPVPType.Melee:
			UILevelCommonMgr.Instance.LoadUI(LevelType.Level_Melee_type,curLevelID,SetLevelType);
			break;
		case UIPVPType.GunKing:
			UILevelCommonMgr.Instance.LoadUI(LevelType.Level_GunKing_type,curLevelID,SetLevelType);
			break;
		case UIPVPType.Master:
			UILevelCommonMgr.Instance.LoadUI(LevelType.Level_Weapon_Master,curLevelID,SetLevelType);
			break;
		case UIPVPType.Escape:
			UILevelCommonMgr.Instance.LoadUI(LevelType.Level_Escape_Type,curLevelID,SetLevelType);
			break;
		}
	}
	/// <summary>
	/// Runs after the common level panel has loaded. pvpMaps must be set before RandomLevelID is
	/// called below. InitUI runs later from the mode panel's load callback.
	/// </summary>
	private void SetLevelType()
	{	
		switch(curUIType)
		{
		case UIPVPType.Robot:
			pvpMaps = new int[]{220101,220201,220301};
			LoadUIRobotInfo();
			break;
		case UIPVPType.PVP:
			pvpMaps = new int[]{160101,160102,160103};
			LoadUIECSInfo();
			break;
		case UIPVPType.Melee:
			pvpMaps = new int[]{160201,160202,160203};
			LoadUIMeleeInfo();
			break;
		case UIPVPType.GunKing:
			pvpMaps = new int[]{190101,190201,190301};
			LoadUIGunKingInfo();
			break;
		case UIPVPType.Master:
			pvpMaps = new int[]{200101,200201,200301};
			LoadUIMasterInfo();
			break;
		case UIPVPType.Escape:
			// A single-entry pool, so RandomLevelID always returns 160204 here.
			pvpMaps = new int[]{160204};
			LoadUIEscapeInfo();
			break;
		}
		// With a three-entry pool, Range(0, 3) yields index 0, 1 or 2, since the integer upper
		// bound is exclusive.
		curLevelID = RandomLevelID();
		UILevelCommonMgr.Instance.RefreshUIOfPVP(curLevelID);
	}
	/// <summary>
	/// Parameter order (pvp, melee, gunking, master, robot, escape) differs from the enum order, so
	/// callers must pass IDs in this order. The default branch leaves curLevelID unchanged.
	/// </summary>
	private int GetMapLevelID(int pvp,int melee,int gunking,int master,int robot,int escape)
	{
		switch (curUIType)
		{
		case UIPVPType.Robot:
			return robot;
		case UIPVPType.PVP:
			return pvp;
		case UIPVPType.Melee:
			return melee;
		case UIPVPType.GunKing:
			return gunking;
		case UIPVPType.Master:
			return master;
		case UIPVPType.Escape:
			return escape;
		default:
			return curLevelID;
		}
	}
	/// <summary>
	/// Each loader and callback pair below works the same way: it caches the panel with an 'as'
	/// cast (null if the prefab's component has another type) and then runs InitUI.
	/// </summary>
	private void LoadUIMasterInfo()
	{
		UIManager.Instance.LoadUI("UI/Prefab/MasterInfo", OnLoadUIMasterInfo);
	}
	private void OnLoadUIMasterInfo(UIBase obj)
	{
		cacheUIMasterInfo = obj as UIMasterInfo;
		InitUI();
	}
	private void LoadUIECSInfo()
	{
		UIManager.Instance.LoadUI("UI/Prefab/ECSInfo", OnLoadUIECSInfo);
	}
	private void OnLoadUIECSInfo(UIBase obj)
	{
		cacheUIECSInfo = obj as UIECSInfo;
		InitUI();
	}
	private void LoadUIMeleeInfo()
	{
		UIManager.Instance.LoadUI("UI/Prefab/MeleeInfo", OnLoadUIMeleeInfo);
	}
	private void OnLoadUIMeleeInfo(UIBase obj)
	{
		cacheUIMeleeInfo = obj as UIMeleeInfo;
		InitUI();
	}
	private void LoadUIEscapeInfo()
	{
		UIManager.Instance.LoadUI("UI/Prefab/EscapeInfo", OnLoadUIEscapeInfo);
	}
	private void OnLoadUIEscapeInfo(UIBase obj)
	{
		cacheUIEscapeInfo = obj as UIEscapeInfo;
		InitUI();
	}

	private void LoadUIRobotInfo()
	{
		UIManager.Instance.LoadUI("UI/Prefab/RobotInfo", OnLoadUIRobotInfo);
	}
	private void OnLoadUIRobotInfo(UIBase obj)
	{
		cacheUIRobotInfo = obj as UIRobotInfo;
		InitUI();
	}

	private void LoadUIGunKingInfo()
	{
		// GunKing mode loads the BKingInfo prefab and caches it as UIBkingInfo.
		UIManager.Instance.LoadUI("UI/Prefab/BKingInfo", OnLoadUIGunKingInfo);
	}
	private void OnLoadUIGunKingInfo(UIBase obj)
	{
		cacheUIGunKingInfo = obj as UIBkingInfo;
		InitUI();
	}

    /// <summary>
    /// Opens the selection screen for the mode's group before closing itself. GunKing goes to the
    /// challenge select, Master and Escape go to ModeArderSelectMgr, and every other mode goes to
    /// the PVP select.
    /// </summary>
    private void ReturnSelectMode()
    {
		if(curUIType==UIPVPType.GunKing)
		{
			UIChallengeModeSelectMgr.Instance.LoadUI(null);
		}
		else if (curUIType==UIPVPType.Master)
		{
			ModeArderSelectMgr.Instance.LoadUI(null);
		}
		else if(curUIType == UIPVPType.Escape)
        {
			ModeArderSelectMgr.Instance.LoadUI(null);
		}
		else
		{
			UIPVPSelectModeMgr.Instance.LoadUI(null);
		}
		CloseSelf();
    }
	
    /// <summary>
    /// Level pool for the current mode. It stays null until SetLevelType fills it, so RandomLevelID
    /// must not run earlier.
    /// </summary>
    private int[] pvpMaps = null;
	/// <summary>
	/// Level passed to the matching room. Map buttons and random draws overwrite it.
	/// </summary>
	private int curLevelID = 160101;
	private bool IsRamdom = false;
	/// <summary>
	/// Picks one pool entry with equal chance.
	/// </summary>
	private int RandomLevelID()
	{
		return pvpMaps[UnityEngine.Random.Range(0, pvpMaps.Length)];
	}
	//得到段位信息
	private PVPGrad GetGrad(int score)
	{
		// A grade matches when pointDown <= score and pointUp is either -1 (no upper limit) or >=
		// score. Later matches overwrite earlier ones, so the last match in list order wins, and
		// null comes back when nothing matches. Example: grades [0,100] and [100,199] with score
		// 100 both match, so the second is returned.
		PVPGrad pvpGrad=null;
		List<PVPGrad> grades = DataCenter.Instance.PVPGradDB.GetAllList();
		for (int i = 0; i < grades.Count; i++)
		{
			if (grades[i].pointDown <= score)
			{
				if (grades[i].pointUp == -1)
				{
					pvpGrad = grades[i];
				}
				else if (grades[i].pointUp >= score)
				{
					pvpGrad = grades[i];
				}
			}
		}

		return pvpGrad;
	}

	/// <summary>
	/// Needs the Master panel. The dot is shown when TaskMgr reports a reward that can be taken.
	/// </summary>
	public void RefreshMasterRedDot()
	{
		cacheUIMasterInfo.redDot.SetActive(TaskMgr.Instance.CanGetReawrd());
	}

	/// <summary>
	/// Needs the Escape panel. The box sprite follows the escape reward check.
	/// </summary>
	public void RefreshEscapeRedDot()
    {
		cacheUIEscapeInfo.meleeBoxArray.EnableSpr(TaskMgr.Instance.CanEsacpeGetReawrd());
	}

	//init
	private void InitUI()
	{
		// Puts the shared panel back to the random-map state, which matches the random pick
		// already made in SetLevelType.
		cacheUIPVPLevel.top.Awake();
		cacheUIPVPLevel.btnRamdom.Set(true, true);
		cacheUIPVPLevel.SetMapName("随机地图");
		cacheUIPVPLevel.SetMapTexture("UI/Texture/mapIconsuijiditu");
		tf.CSQueryMyRankRes.MyRankInfo myRankInfo = null;
		tf.RankInfo rankInfo = null;
		PVPGrad pvpGrad = null;
		switch (curUIType)
		{
		case UIPVPType.Robot:
			break;
		case UIPVPType.PVP:
			{
				//排位
				myRankInfo = MatchDataMgr.Instance.GetNetOwnerRankInfo(EnmRankType.EnmRankPvp);
				// Assumes MatchDataMgr already holds the player's PVP rank info, since rank_info
				// is read without a null check.
				rankInfo = myRankInfo.rank_info;
				pvpGrad = GetGrad(rankInfo.score);
				//SetInfo
				cacheUIECSInfo.SetAchievement(rankInfo.rank, rankInfo.fight_num, rankInfo.win_rate, rankInfo.mvp_num);
				cacheUIECSInfo.SetRank(pvpGrad.gradIcon, pvpGrad.gradName, rankInfo.rank, rankInfo.score);

				// BeginCountdown treats this difference as seconds, formatting it as hours,
				// minutes and seconds.
				surplusTime = (int)(HallSys.Instance.pvpActiveInfo.end_time_stamp - MatchDataMgr.Instance.ServerTime);
				// The handle is kept so that BeginCountdown can remove the timer at zero and
				// CloseSelf can remove it on close.
				countDownObj = Timer.Instance.Add(1.0f, -1, BeginCountdown);
				SdkSys.Instance.RequestPush("pvpPush", LevelPatternMgr.Instance.GetNormalLevelID());
				// state 1 makes the coming reward-state reply only toggle the particle effect
				// instead of opening the award screen.
				state = 1;
				Net.HttpHelper.HH.SendMsg(CSCmdType.CS_QUERY_REWARD_STATE_REQ, new tf.CSQueryRewardStateReq(), true);
			}
			break;
		case UIPVPType.Melee:
			myRankInfo = MatchDataMgr.Instance.GetNetOwnerRankInfo(EnmRankType.EnmRankScuffle);
			rankInfo = myRankInfo.rank_info;
			pvpGrad = GetGrad(rankInfo.score);
			//Melee
			cacheUIMeleeInfo.SetAchievement(rankInfo.rank, rankInfo.score, rankInfo.fight_num, rankInfo.mvp_num);
			SetScuffleBoxiesState(rankInfo.score);
			SdkSys.Instance.RequestPush("luandouPush", LevelPatternMgr.Instance.GetNormalLevelID());
			break;
		case UIPVPType.GunKing:
			// Losses are total fights minus wins. Example: 4 wins of 6 gives 2 losses, so
			// enrolment stays open. With 4 wins of 7 there are 3 losses and it closes, and it also
			// closes at 10 wins.
			int win = MatchDataMgr.Instance.GunKingRes.win_num;
			int failed = MatchDataMgr.Instance.GunKingRes.total_num - win;
			MatchDataMgr.Instance.isEnroll = failed < 3 && win < 10;//报名
			MatchDataMgr.Instance.GunkingWin = win;
			MatchDataMgr.Instance.GunkingFaile = failed;
			cacheUIGunKingInfo.SetScore(win, failed);
			break;
		case UIPVPType.Master:
			RefreshMasterRedDot();
			break;
		case UIPVPType.Escape:
			RefreshEscapeRedDot();
			break;
		}
		// Events are hooked only after the mode panel is cached, because AddEvent reads its
		// buttons.
		AddEvent();
		cacheUIPVPLevel.top.SetReturn(ReturnSelectMode);
	}
	#region 事件相关
	//事件相关
	private void AddEvent()
	{
		//强化
		UIBagCommonItem.ClosePresentMainUI += CloseSelf;
		//地图选择
		UIEventListener.Get(cacheUIPVPLevel.btnRamdom.gameObject).onClick += SelectRandomMap;
		// These map buttons are subscribed in every mode, and GetMapLevelID resolves the
		// mode-specific level when one is clicked.
		UIEventListener.Get(cacheUIPVPLevel.btnTen.gameObject).onClick += SelectTenMap;
		UIEventListener.Get(cacheUIPVPLevel.btnDeath.gameObject).onClick += SelectDeathMap;
		UIEventListener.Get(cacheUIPVPLevel.btnBoat.gameObject).onClick += SelectBoatMap;
		UIEventListener.Get(cacheUIPVPLevel.btnSubway.gameObject).onClick += SelectSubwayMap;

		// Each mode attaches its own handler to the static UILevelCommon.GotoBattle event.
		// RemoveEvent must mirror these branches exactly, or handlers stay attached after close.
		switch (curUIType)
		{
		case UIPVPType.Robot:
			UILevelCommon.GotoBattle += GotoRobotBattle;
			break;
		case UIPVPType.PVP:
			//AddListener
			cacheUIPVPLevel.btnSubway.gameObject.SetActive(false);
			// The shop, reward-state and player-data replies drive the honor-shop and award
			// chains. The upload reply finishes the battle start.
			Net.HttpHelper.HH.AddListener(CSCmdType.CS_QUERY_SHOP_RES, GotoHonorShop);
			Net.HttpHelper.HH.AddListener(CSCmdType.CS_QUERY_REWARD_STATE_RES, GotoAthReward);
			Net.HttpHelper.HH.AddListener(CSCmdType.CS_GET_PLAYER_DATA_RES, OnGetHonor);
			Net.HttpHelper.HH.AddListener(CSCmdType.UPLOAD_ROLE_RES, OnUpLoadRoleRes);
			//AddEvent
			UIEventListener.Get(cacheUIECSInfo.btnShop).onClick += GotoPVPShop;
			UIEventListener.Get(cacheUIECSInfo.btnAward).onClick += GotoPVPAward;
			UIEventListener.Get(cacheUIECSInfo.btnRank).onClick += GotoPVPRank;

			UILevelCommon.GotoBattle += GotoPVPBattle;
			break;
		case UIPVPType.Melee:
			cacheUIPVPLevel.btnSubway.gameObject.SetActive(false);

			//AddListener
			Net.HttpHelper.HH.AddListener(CSCmdType.UPLOAD_ROLE_RES, OnUpLoadRoleRes);
			Net.HttpHelper.HH.AddListener(CSCmdType.CS_SCUFFLE_DAILY_REWARD_RES, OnScuffleDailyRewardRes);
			Net.HttpHelper.HH.AddListener(CSCmdType.CS_QUERY_RANK_RES, OnQueryRankRes);
			//AddEvent
			UIEventListener.Get(cacheUIMeleeInfo.btnRank).onClick += GotoMeleeRank;

			UILevelCommon.GotoBattle += GotoMeleeBattle;
			break;
		case UIPVPType.GunKing:
			cacheUIPVPLevel.btnSubway.gameObject.SetActive(false);

			//AddListener
			Net.HttpHelper.HH.AddListener(CSCmdType.UPLOAD_ROLE_RES, OnUpLoadRoleRes);
			UILevelCommon.GotoBattle += GotoGunKingBattle;
			break;
		case UIPVPType.Master:
			UILevelCommon.GotoBattle += GotoMasterBattle;
			cacheUIPVPLevel.btnSubway.gameObject.SetActive(false);
			UIEventListener.Get(cacheUIMasterInfo.btnTask).onClick += ShowMasterTask;
			break;
		case UIPVPType.Escape:
            UILevelCommon.GotoBattle += GotoEscapeBattle;
            // Escape mode shows only the random and subway buttons, and Reposition lays out the
            // button container again after the visibility change.
            cacheUIPVPLevel.btnTen.gameObject.SetActive(false);
			cacheUIPVPLevel.btnDeath.gameObject.SetActive(false);
			cacheUIPVPLevel.btnBoat.gameObject.SetActive(false);
			cacheUIPVPLevel.btnSubway.gameObject.SetActive(true);
			cacheUIPVPLevel.gButtonCon.Reposition();
            UIEventListener.Get(cacheUIEscapeInfo.meleeBoxArray.gameObject).onClick += ShowEscapeTask;
            UIEventListener.Get(cacheUIEscapeInfo.box2.gameObject).onClick += ShowEscapeShop;
            break;

		}
	}

	/// <summary>
	/// Unsubscribes the same method groups that AddEvent added. The cached panels must still be
	/// set, so CloseSelf calls this before clearing them.
	/// </summary>
	private void RemoveEvent()
	{
		UIBagCommonItem.ClosePresentMainUI -= CloseSelf;

		//地图选择
		UIEventListener.Get(cacheUIPVPLevel.btnRamdom.gameObject).onClick -= SelectRandomMap;
		UIEventListener.Get(cacheUIPVPLevel.btnTen.gameObject).onClick -= SelectTenMap;
		UIEventListener.Get(cacheUIPVPLevel.btnDeath.gameObject).onClick -= SelectDeathMap;
		UIEventListener.Get(cacheUIPVPLevel.btnBoat.gameObject).onClick -= SelectBoatMap;
		UIEventListener.Get(cacheUIPVPLevel.btnSubway.gameObject).onClick -= SelectSubwayMap;

		switch (curUIType)
		{
		case UIPVPType.Robot:
			UILevelCommon.GotoBattle -= GotoRobotBattle;
			break;
		case UIPVPType.PVP:
			//event
			UIEventListener.Get(cacheUIECSInfo.btnShop).onClick -= GotoPVPShop;
			UIEventListener.Get(cacheUIECSInfo.btnAward).onClick -= GotoPVPAward;
			UIEventListener.Get(cacheUIECSInfo.btnRank).onClick -= GotoPVPRank;
			
			//listener
			Net.HttpHelper.HH.RemoveListener(CSCmdType.CS_QUERY_SHOP_RES, GotoHonorShop);
			Net.HttpHelper.HH.RemoveListener(CSCmdType.CS_QUERY_REWARD_STATE_RES, GotoAthReward);
			Net.HttpHelper.HH.RemoveListener(CSCmdType.CS_GET_PLAYER_DATA_RES, OnGetHonor);
			Net.HttpHelper.HH.RemoveListener(CSCmdType.UPLOAD_ROLE_RES, OnUpLoadRoleRes);

			UILevelCommon.GotoBattle -= GotoPVPBattle;
			break;
		case UIPVPType.Melee:
			//event
			UIEventListener.Get(cacheUIMeleeInfo.btnRank).onClick -= GotoMeleeRank;

			//Listener
			Net.HttpHelper.HH.RemoveListener(CSCmdType.UPLOAD_ROLE_RES, OnUpLoadRoleRes);
			Net.HttpHelper.HH.RemoveListener(CSCmdType.CS_SCUFFLE_DAILY_REWARD_RES, OnScuffleDailyRewardRes);
			Net.HttpHelper.HH.RemoveListener(CSCmdType.CS_QUERY_RANK_RES, OnQueryRankRes);

			UILevelCommon.GotoBattle -= GotoMeleeBattle;
			break;
		case UIPVPType.GunKing:
			//Listener
			Net.HttpHelper.HH.RemoveListener(CSCmdType.UPLOAD_ROLE_RES, OnUpLoadRoleRes);
			UILevelCommon.GotoBattle -= GotoGunKingBattle;
			break;
		case UIPVPType.Master:
			UILevelCommon.GotoBattle -= GotoMasterBattle;
			UIEventListener.Get(cacheUIMasterInfo.btnTask).onClick -= ShowMasterTask;
			break;
		case UIPVPType.Escape:
            UILevelCommon.GotoBattle -= GotoEscapeBattle;
            UIEventListener.Get(cacheUIEscapeInfo.meleeBoxArray.gameObject).onClick -= ShowEscapeTask;
            UIEventListener.Get(cacheUIEscapeInfo.box2.gameObject).onClick -= ShowEscapeShop;
            break;

		}
	}

    /// <summary>
    /// Opens the achievement screen filtered to the Master tasks.
    /// </summary>
    private void ShowMasterTask(GameObject go)
    {
        SoundMgr.Instance.PlayClip("Click");
        UIAchievementMgr.Instance.LoadUI(null, TaskType.MasterPVP);
    }

	/// <summary>
	/// Opens the achievement screen filtered to the Escape tasks.
	/// </summary>
	private void ShowEscapeTask(GameObject go)
    {
        SoundMgr.Instance.PlayClip("Click");
        UIAchievementMgr.Instance.LoadUI(null, TaskType.Escape);
    }
	/// <summary>
	/// Opens the exchange shop, which CloseSelf closes again.
	/// </summary>
	private void ShowEscapeShop(GameObject go)
    {
        SoundMgr.Instance.PlayClip("Click");
		ExchangeShopMag.Ins.Show();
	}
	/// <summary>
	/// Passes CloseSelf as the matching screen's callback together with the chosen level.
	/// </summary>
	private void LoadMatchingUI()
	{
		PVPMatchingMgr.Instance.LoadUI(CloseSelf,curLevelID);
	}
	/// <summary>
	/// Draws from the pool again, so clicking again can land on a different level.
	/// </summary>
	private void SelectRandomMap(GameObject go)
	{
		curLevelID = RandomLevelID();
		UILevelCommonMgr.Instance.RefreshUIOfPVP(curLevelID);
		cacheUIPVPLevel.SetMapName("随机地图");
		cacheUIPVPLevel.SetMapTexture("UI/Texture/mapIconsuijiditu");
	}

	/// <summary>
	/// Arguments follow GetMapLevelID's order. Melee mode, for example, resolves to 160201, and
	/// Escape always resolves to 160204 whichever button is pressed.
	/// </summary>
	private void SelectTenMap(GameObject go)
	{
		curLevelID = GetMapLevelID(160101, 160201, 190301,200301,220101,160204);
		UILevelCommonMgr.Instance.RefreshUIOfPVP(curLevelID);
		cacheUIPVPLevel.SetMapName("生死十字");
		cacheUIPVPLevel.SetMapTexture("UI/Texture/mapIconshengsishizi");
	}
	private void SelectDeathMap(GameObject go)
	{
		curLevelID = GetMapLevelID(160102, 160202, 190101,200101,220201,160204);
		UILevelCommonMgr.Instance.RefreshUIOfPVP(curLevelID);
		cacheUIPVPLevel.SetMapName("死亡回廊");
		cacheUIPVPLevel.SetMapTexture("UI/Texture/mapIconsiwanghuilang");
	}
	private void SelectBoatMap(GameObject go)
	{
		curLevelID = GetMapLevelID(160103, 160203, 190201,200201,220301,160204);
		UILevelCommonMgr.Instance.RefreshUIOfPVP(curLevelID);
		cacheUIPVPLevel.SetMapName("运输船");
		cacheUIPVPLevel.SetMapTexture("UI/Texture/mapIconyunshuchuan");
	}
	private void SelectSubwayMap(GameObject go)
    {
		// In Escape mode, the only mode that explicitly shows this button, this resolves to
		// 160204.
		curLevelID = GetMapLevelID(160103, 160203, 190201, 200201, 220301, 160204);
		UILevelCommonMgr.Instance.RefreshUIOfPVP(curLevelID);
		cacheUIPVPLevel.SetMapName("地铁站");
		cacheUIPVPLevel.SetMapTexture("UI/Texture/mapIconditiezhan");
	}
	#endregion

	#region ECS
	//倒计时
	private object countDownObj = null;
	private int surplusTime = 0;
	/// <summary>
	/// Runs on each timer tick. Example: 3725 seconds splits into 1 hour, 2 minutes and 5 seconds
	/// before the decrement. Hours are not wrapped at 24. At zero or below it shows the
	/// season-ended title and removes its own timer.
	/// </summary>
	private void BeginCountdown()
    {
		if (surplusTime <= 0)
		{
			cacheUIECSInfo.SetTimeTitle("赛季已结束");
			Timer.Instance.Remove(countDownObj);
		}
		else
		{
			string strh = ConstStringTable.GetTimeIntern(surplusTime / 3600);
			string strm = ConstStringTable.GetTimeIntern(surplusTime % 3600 / 60);
			string strs = ConstStringTable.GetTimeIntern(surplusTime % 60);
			string strAll = strh + ":" + strm + ":" + strs;
			cacheUIECSInfo.SetTime(strAll);
			surplusTime--;
		}
    }

	//商店(荣誉商店)
	private void GotoPVPShop(GameObject go)
	{
		// First step of a two-request chain: the shop reply reaches GotoHonorShop, which asks for
		// honor data, and OnGetHonor then opens the honor shop with both replies.
		CSQueryShopReq pac = new CSQueryShopReq();
		pac.packge_id = 0;
		Net.HttpHelper.HH.SendMsg(CSCmdType.CS_QUERY_SHOP_REQ, pac, true);
	}

	private void GotoHonorShop(Net.Message message)
	{
		if (message != null)
		{
			// Kept in a field because OnGetHonor needs this reply when the second response
			// arrives.
			queryShopRes = message.Body<CSQueryShopRes>();
			if (queryShopRes != null)
			{
				if (queryShopRes.RetCode == 0)
				{
					CSGetPlayerDataReq pa = new CSGetPlayerDataReq();
					pa.data_type.Add(CSGetPlayerDataReq.DataType.EnmHonor);
					Net.HttpHelper.HH.SendMsg(CSCmdType.CS_GET_PLAYER_DATA_REQ, pa, true);
				}
				else
				{
					TipMgr.Instance.SetNetTipInfo(queryShopRes.RetCode);
				}
			}
		}
	}
	CSQueryShopRes queryShopRes = null;
	private void OnGetHonor(Net.Message message)
	{
		if (message != null)
		{
			CSGetPlayerDataRes pvpHonorRes = message.Body<CSGetPlayerDataRes>();
			if (pvpHonorRes != null)
			{
				if (pvpHonorRes.RetCode == 0)
				{
					// queryShopRes is the reply stored by GotoHonorShop for this chain.
					HonorShopMgr.Instance.LoadUI(queryShopRes, pvpHonorRes);
				}
				else
				{
					TipMgr.Instance.SetNetTipInfo(pvpHonorRes.RetCode);
				}
			}
		}
	}
	//奖励
	private void GotoPVPAward(GameObject go)
	{
		// state 2 makes the coming reply open the award screen.
		state = 2;
		Net.HttpHelper.HH.SendMsg(CSCmdType.CS_QUERY_REWARD_STATE_REQ, new tf.CSQueryRewardStateReq(), true);
	}
	//排位赛领取
	public void RefreshPVPAwardDot()
	{
		// Needs the PVP panel and hides the unclaimed-reward effect.
		cacheUIECSInfo.particleEffect.SetActive(false);
	}
	//领赛季奖励
	private int state = 0;
	/// <summary>
	/// The same response is handled according to the last state set: 1 from InitUI shows the effect
	/// while the reward is unreceived, and 2 from the award button opens HonorAwardMgr. state is
	/// not reset afterwards.
	/// </summary>
	private void GotoAthReward(Net.Message msg)
	{
		if (msg != null)
		{
			CSQueryRewardStateRes queryRewardStateRes = msg.Body<CSQueryRewardStateRes>();
			if (queryRewardStateRes != null)
			{
				if (queryRewardStateRes.RetCode == 0)
				{
					if (state == 1)
					{
						cacheUIECSInfo.particleEffect.SetActive(!queryRewardStateRes.is_receive);
					}
					else if (state == 2)
					{
						HonorAwardMgr.Instance.LoadUI(MatchDataMgr.Instance.GetNetBoardData(), queryRewardStateRes);
					}
				}
				else
				{
					TipMgr.Instance.SetNetTipInfo(queryRewardStateRes.RetCode);
				}
			}
		}
	}
	//排行
	private void GotoPVPRank(GameObject go)
	{
		// Opens the score ranking with the board data MatchDataMgr already holds.
		UIScoreRankMgr.Instance.LoadUI(MatchDataMgr.Instance.GetNetBoardData());
	}
	//战斗
	private void GotoPVPBattle()
	{
		// PVP does not enter the room here. It uploads the currency totals, cast to uint, and
		// OnUpLoadRoleRes enters the room once RetCode is 0.
		tf.UploadRoleReq uploadRoleReq = new tf.UploadRoleReq();
		uploadRoleReq.cheat_info = new CheatInfo();
		uploadRoleReq.cheat_info.diamonds = (uint)CurrencyMgr.Instance.Diamond;
		uploadRoleReq.cheat_info.gold = (uint)CurrencyMgr.Instance.Gold;
		uploadRoleReq.cheat_info.consume_diamond = (uint)CurrencyMgr.Instance.TotalCostDiamond;
		uploadRoleReq.cheat_info.consume_gold = (uint)CurrencyMgr.Instance.TotalCostGold;
		Net.HttpHelper.HH.SendMsg(CSCmdType.UPLOAD_ROLE_REQ, uploadRoleReq, true);
	}
	#endregion

	#region UIMelee
	private void GotoMeleeRank(GameObject go)
	{
		// Asks for scuffle ranking positions 1 through 100.
		tf.CSQueryRankReq pac = new tf.CSQueryRankReq();
		pac.rank_type = (int)EnmRankType.EnmRankScuffle;
		pac.start = 1;
		pac.end = 100;
		Net.HttpHelper.HH.SendMsg(CSCmdType.CS_QUERY_RANK_REQ, pac, true);
	}
	private void OnQueryRankRes(Net.Message msg)
	{
		if (msg != null)
		{
			CSQueryRankRes packet = msg.Body<CSQueryRankRes>();
			if (packet != null)
			{
				if (packet.RetCode == 0)
				{
					// The server timestamp and board are stored before the rank screen opens. Only
					// the scuffle rank type opens one.
					MatchDataMgr.Instance.ServerTime = msg.Head.timestamp;
					MatchDataMgr.Instance.SetNetBoard(packet);
					switch (packet.rank_type)
					{
						case (int)EnmRankType.EnmRankScuffle:
							MatchDataMgr.Instance.SetMatchType(MatchDataMgr.MatchType.Melee);
							UIMeleeRankMgr.Instance.LoadUI(packet);
							break;
						default:
							break;
					}
				}
				else
				{
					TipMgr.Instance.SetNetTipInfo(packet.RetCode);
				}
			}
		}
	}
	//战斗
	private void GotoMeleeBattle()
	{
		// Same upload-first start as PVP, finished by OnUpLoadRoleRes.
		tf.UploadRoleReq uploadRoleReq = new tf.UploadRoleReq();
		uploadRoleReq.cheat_info = new CheatInfo();
		uploadRoleReq.cheat_info.diamonds = (uint)CurrencyMgr.Instance.Diamond;
		uploadRoleReq.cheat_info.gold = (uint)CurrencyMgr.Instance.Gold;
		uploadRoleReq.cheat_info.consume_diamond = (uint)CurrencyMgr.Instance.TotalCostDiamond;
		uploadRoleReq.cheat_info.consume_gold = (uint)CurrencyMgr.Instance.TotalCostGold;
		Net.HttpHelper.HH.SendMsg(CSCmdType.UPLOAD_ROLE_REQ, uploadRoleReq, true);
	}


	//宝箱请求
	private void SetScuffleBoxiesState(int dayKill)
	{
		// The argument comes from the rank score passed in InitUI. Each box's list index becomes
		// its ID, so meleeBoxArray must be at least as long as box_info_list. Claimed boxes (state
		// 1) show no text. Otherwise a box lets the player claim it once the value reaches
		// kill_num, for example 25 against 20, and only lets them preview it below that. onClick
		// is assigned rather than added, replacing any earlier handler.
		CSQueryScuffleBoxRes r = MatchDataMgr.Instance.ScuffleBoxRes;
		if (r != null)
		{
			for (int i = 0; i < r.box_info_list.Count; i++)
			{
				cacheUIMeleeInfo.meleeBoxArray[i].ID = i;
				if (r.box_info_list[i].state == 1)//领取过的
				{
					cacheUIMeleeInfo.meleeBoxArray[i].SetDes(string.Empty);
					cacheUIMeleeInfo.meleeBoxArray[i].EnableSpr(true);
					cacheUIMeleeInfo.meleeBoxArray[i].effect.gameObject.SetActive(false);
				}
				else
				{
					cacheUIMeleeInfo.meleeBoxArray[i].SetDes("杀敌" + r.box_info_list[i].kill_num + "人");
					cacheUIMeleeInfo.meleeBoxArray[i].EnableSpr(false);
					if (dayKill >= r.box_info_list[i].kill_num)
					{
						cacheUIMeleeInfo.meleeBoxArray[i].effect.gameObject.SetActive(true);
						UIEventListener.Get(cacheUIMeleeInfo.meleeBoxArray[i].btnSelf).onClick = GetScuffleAward;
					}
					else
					{
						cacheUIMeleeInfo.meleeBoxArray[i].effect.gameObject.SetActive(false);
						UIEventListener.Get(cacheUIMeleeInfo.meleeBoxArray[i].btnSelf).onClick = LookAtScuffleAward;
					}
				}
			}

		}
	}
	/// <summary>
	/// Box index shared between the click and the reply, so the reply updates whichever box was
	/// clicked last.
	/// </summary>
	private int curMeleeBoxIndex = 0;
	private void LookAtScuffleAward(GameObject go)
	{
		// Copies the box's goods list into GoodsStandard entries and shows them in view-only mode.
		curMeleeBoxIndex = go.GetComponent<UIMeleeBox>().ID;
		CSQueryScuffleBoxRes r = MatchDataMgr.Instance.ScuffleBoxRes;
		GoodsFactory.GoodsStandard[] showItem = new GoodsFactory.GoodsStandard[r.box_info_list[curMeleeBoxIndex].goods_info_list.Count];
		for (int i = 0; i < showItem.Length; i++)
		{
			showItem[i] = new GoodsFactory.GoodsStandard();
			showItem[i].GoodsID = r.box_info_list[curMeleeBoxIndex].goods_info_list[i].goods_id;
			showItem[i].GoodsType = (GoodsFactory.Types)r.box_info_list[curMeleeBoxIndex].goods_info_list[i].goods_type;
			showItem[i].Number = r.box_info_list[curMeleeBoxIndex].goods_info_list[i].goods_num;
		}
		UIRewardMgr.Instance.LoadUIByReward(showItem, null, false, "乱斗宝箱", UIRewardMgr.ShowState.ViewReward);
	}
	//请求得到宝箱
	private void GetScuffleAward(GameObject go)
	{
		// Sends the server's box_order for the clicked box rather than its list index.
		curMeleeBoxIndex = go.GetComponent<UIMeleeBox>().ID;
		CSQueryScuffleBoxRes r = MatchDataMgr.Instance.ScuffleBoxRes;
		CSScuffleDailyRewardReq scuffleDailyRewardReq = new CSScuffleDailyRewardReq();
		scuffleDailyRewardReq.box_order = r.box_info_list[curMeleeBoxIndex].box_order;
		Net.HttpHelper.HH.SendMsg(CSCmdType.CS_SCUFFLE_DAILY_REWARD_REQ, scuffleDailyRewardReq, true);
	}
	private void OnScuffleDailyRewardRes(Net.Message msg)
	{
		if (msg != null)
		{
			CSScuffleDailyRewardRes packet = msg.Body<CSScuffleDailyRewardRes>();
			if (packet != null)
			{
				if (packet.RetCode == 0)
				{
					// Marks the box claimed in both the panel and the cached MatchDataMgr data, so
					// a later SetScuffleBoxiesState also shows it claimed. The click handler is
					// cleared, and the goods are added before the reward screen opens.
					cacheUIMeleeInfo.meleeBoxArray[curMeleeBoxIndex].SetDes(string.Empty);
					cacheUIMeleeInfo.meleeBoxArray[curMeleeBoxIndex].EnableSpr(true);
					cacheUIMeleeInfo.meleeBoxArray[curMeleeBoxIndex].effect.gameObject.SetActive(false);
					UIEventListener.Get(cacheUIMeleeInfo.meleeBoxArray[curMeleeBoxIndex].btnSelf).onClick = null;
					MatchDataMgr.Instance.ScuffleBoxRes.box_info_list[curMeleeBoxIndex].state = 1;
					GoodsFactory.GoodsStandard[] packList = new GoodsFactory.GoodsStandard[packet.goods_info_list.Count];
					for (int i = 0; i < packList.Length; i++)
					{
						packList[i] = new GoodsFactory.GoodsStandard();
						packList[i].GoodsID = packet.goods_info_list[i].goods_id;
						packList[i].GoodsType = (GoodsFactory.Types)packet.goods_info_list[i].goods_type;
						packList[i].Number = packet.goods_info_list[i].goods_num;
					}
					GoodsFactory.AddGoods(packList);
					UIRewardMgr.Instance.LoadUIByReward(packList, null, true, "乱斗宝箱", UIRewardMgr.ShowState.Get);
				}
				else
				{
					TipMgr.Instance.SetNetTipInfo(packet.RetCode);
				}
			}
		}
	}
	#endregion

	#region UIRobot
	private void GotoRobotBattle()
	{
		// Robot mode enters the match room directly, without the upload step.
		MatchDataMgr.Instance.EnterMatchRoom(MatchDataMgr.MatchType.Robot, curLevelID,LoadMatchingUI);
	}
	#endregion

	#region UIMaster
	private void GotoMasterBattle()
	{
		// Master mode also enters the room directly.
		MatchDataMgr.Instance.EnterMatchRoom(MatchDataMgr.MatchType.Master, curLevelID,LoadMatchingUI);
	}
	#endregion

	#region UIEscape
	private void GotoEscapeBattle()
	{
		// Escape mode also enters the room directly.
		MatchDataMgr.Instance.EnterMatchRoom(MatchDataMgr.MatchType.Escape, curLevelID,LoadMatchingUI);
	}
	#endregion


	#region MatchingRes
	//统一
	private void OnUpLoadRoleRes(Net.Message msg)
	{
		// Finishes the upload-first start for PVP, Melee and GunKing by entering the room of the
		// current mode. Other modes fall through with no action.
		if (msg != null)
		{
			tf.UploadRoleRes res = msg.Body<tf.UploadRoleRes>();
			if (res != null)
			{
				if (res.RetCode == 0)
				{
					switch (curUIType)
					{
						case UIPVPType.PVP:
							MatchDataMgr.Instance.EnterMatchRoom(MatchDataMgr.MatchType.PVP, curLevelID, LoadMatchingUI);
							break;
						case UIPVPType.Melee:
							MatchDataMgr.Instance.EnterMatchRoom(MatchDataMgr.MatchType.Melee, curLevelID, LoadMatchingUI);
							break;
						case UIPVPType.GunKing:
							MatchDataMgr.Instance.EnterMatchRoom(MatchDataMgr.MatchType.GunKing, curLevelID, LoadMatchingUI);
							break;
						default:
							break;
					}
				}
				else
				{
					TipMgr.Instance.SetNetTipInfo(res.RetCode);
				}

			}
		}
	}

	//转轮战斗
	private void GotoGunKingBattle()
	{
		// Same upload-first start as PVP, finished by OnUpLoadRoleRes.
		tf.UploadRoleReq uploadRoleReq = new tf.UploadRoleReq();
		uploadRoleReq.cheat_info = new CheatInfo();
		uploadRoleReq.cheat_info.diamonds = (uint)CurrencyMgr.Instance.Diamond;
		uploadRoleReq.cheat_info.gold = (uint)CurrencyMgr.Instance.Gold;
		uploadRoleReq.cheat_info.consume_diamond = (uint)CurrencyMgr.Instance.TotalCostDiamond;
		uploadRoleReq.cheat_info.consume_gold = (uint)CurrencyMgr.Instance.TotalCostGold;
		Net.HttpHelper.HH.SendMsg(CSCmdType.UPLOAD_ROLE_REQ, uploadRoleReq, true);
	}
	#endregion
}
