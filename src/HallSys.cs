/*
 * Routes the player back into the hall scene and opens the right screen there. GotoScene stores a
 * target type in m_type and loads the "Main" scene, and Init reads that type to open the shop,
 * storage, role or equipment UI. For any other type, Init opens the UI that matches the level type
 * last played. Several level types first chain HTTP requests: server time, PVP activity info, own
 * rank, then a leaderboard or the scuffle box. Each handler adds its listener before sending and
 * removes it once the reply is handled, and any failed or empty reply falls back to
 * ShowMainUI(false). ShowMainUI loads the main menu prefab only while isExist is false, and
 * CloseMainUI clears that flag again.
 */
using DG.Tweening;
using LuaInterface;
using Net;
using System;
using tf;
using UnityEngine;
using ProtoBuf;

public class HallSys
{
    /// <summary>
    /// Set by the constructor to the newest object and cleared by Dispose, so constructing a second
    /// HallSys replaces the first as the shared instance.
    /// </summary>
    public static HallSys Instance;
    /// <summary>
    /// Holds the menu handed to OnLoadMainUI; it stays null between ShowMainUI and that callback,
    /// and again after CloseMainUI.
    /// </summary>
    private UIMainMenu mainUI;
    /// <summary>
    /// Copied from the current level's levelType in Init; GotoLevelTypeUI, OnQueryMyRankRes and
    /// OnGetServerTimeRes all branch on it. If no current level is found, it keeps its earlier
    /// value, which is 0 on a new object.
    /// </summary>
    private int LevelMode;
    /// <summary>
    /// Becomes true as soon as the prefab load is requested, not when it finishes, so repeated
    /// ShowMainUI calls during the asynchronous load do not start a second load.
    /// </summary>
    private bool isExist = false;
    public bool Once;
    /// <summary>
    /// Chosen by GotoScene: 1 shop, 2 storage, 3 role, 4 equipment; any other value sends Init to
    /// GotoLevelTypeUI.
    /// </summary>
    private int m_type;
    /// <summary>
    /// Records the argument of the most recent ShowMainUI call; every network fallback in this
    /// class passes false.
    /// </summary>
    public bool ReturnMain = false;

    public NoticeInfo noticeInfo;
    public PvpRankActiveInfo pvpActiveInfo;

    public HallSys()
    {
        Instance = this;
    }

    #region Init

    public void Init()
    {
        AccountInfo account = DataCenter.Instance.AccountInfoDB[1];
        // A guide flag of 1 either resumes the guide on an existing GuideMgr or starts it fresh.
        if (account.guide == 1)
        {
            if (GuideMgr.IsCreate)
                GuideMgr.Instance.ContinuGuide();
            else 
                GuideMgr.Instance.start();
        }
        if (LevelSys.Instance.GetCurLevelAttr() != null)
        {
            LevelMode = LevelSys.Instance.GetCurLevelAttr().levelType;
        }

        // GetSafeCvar is given true as its fallback value, so music plays unless EnableMusic is
        // explicitly off.
        if (CVar.GetSafeCvar("EnableMusic", true).Boolean)
            SoundMgr.Instance.Play("Audio/Music/BG_out_music", true);

        if (m_type == 1)
            UIShopMgr.Instance.LoadUI();
        else if (m_type == 2)
            StorageMgr.Instance.LoadUI(null);
        else if (m_type == 3)
            UIRoleMgr.Instance.LoadUI(new Action(() => 
            {
                PlayerDataComp playerData = DataCenter.Instance.GetPlayerDataComp();
                UIRoleMgr.Instance.TurnSelectItem(playerData.GetConfigID());
            })
            , 1);
        else if (m_type == 4)
            EquipMentMgr.Instance.LoadUI();
        else 
            GotoLevelTypeUI();
    }

    public void UnInit()
    {
        CloseMainUI();
    }
    #endregion

    /// <summary>
    /// The default of 0 matches none of the Init branches, so Init ends up in the level-type route.
    /// </summary>
    public void GotoScene(int type = 0)
    {
        m_type = type;
        SceneMgr.Instance.LoadLevel("Main");
    }

    void OnLoadMainUI(UIBase ui)
    {

        // The as cast leaves mainUI null if the loaded object is not a UIMainMenu.
        mainUI = ui as UIMainMenu;
        GuideMgr.Instance.DoInstruction();
        Messenger.Broadcast<string>("MSG_LOAD_MAIN_FINISH", "MSG_LOAD_MAIN_FINISH");

    }

    public void ShowMainUI(bool isReturn)
    {
        ReturnMain = isReturn;
        if (isExist == false)
        {
            isExist = true;
            // OnLoadMainUI receives the loaded UI through a callback, so mainUI is set only after
            // this call returns.
            UIManager.Instance.LoadUI("UI/Prefab/MainMenu", OnLoadMainUI);
        }
    }

    public void CloseMainUI()
    {
        if (mainUI != null)
        {
            mainUI.Close(20.0f);
            mainUI = null;
        }

        // The flag is reset and the exit message is broadcast even when no menu was ever loaded,
        // so the next ShowMainUI always loads again.
        isExist = false;

        Messenger.Broadcast<string>("MSG_LOAD_MAIN_EXIT", "MSG_LOAD_MAIN_EXIT");        
        GuideMgr.Instance.FinishInstruction();
    }

    public void Dispose()
    {
        CloseMainUI();

        // The menu is closed first, because CloseMainUI still goes through GuideMgr and Messenger
        // before the shared reference is dropped.
        Instance = null;
    }

    public UIMainMenu GetUIMainMenu()
    {
        return mainUI;
    }

    public void SetPVPActiveInfo(PvpRankActiveInfo data)
    {
        // A null argument is ignored and leaves the earlier pvpActiveInfo in place.
        if (data != null)
        {
            StorageLevelRewardActionModel localData = LocalStorageMgr.Instance.GetLocalData<StorageLevelRewardActionModel>(GoodsFactory.Types.TFire_LevelRewardAction);
            StorageLevelRewardActionData rewardData = localData.GetLocalData(data.rank_id);
            // The local reward state is seeded with data.state only the first time a rank_id is
            // seen. Later calls keep the stored state, but pvpActiveInfo is still replaced.
            if (rewardData == null)
            {
                localData.AddLocalData(data.rank_id, data.state);
            }
            pvpActiveInfo = data;
        }
    }

    private void GotoLevelTypeUI()
    {

        // Endless and Boss need the server date first, and PVP and Melee need the activity info
        // first. Treasure, Weapon Master and Escape open their UI directly, and any other value
        // opens the main menu.
        switch (LevelMode)
        {
            case (int)LevelType.Level_Normal_Type:
                UIStoryLevelMgr.Instance.LoadUI();
                DataStatistics.StatisticsChapterState(ChapterState.ExiteFinish, LevelSys.Instance.GetCurLevelID());
                break;
            case (int)LevelType.Level_Endless_Type:
                DataStatistics.StatisticsEndlessEnter(ChapterState.ExiteFinish);
                RequestServerTime();
                break;
            case (int)LevelType.Level_Boss_type:
                RequestServerTime();
                break;
            case (int)LevelType.Level_PVP_Type:
                DataStatistics.StatisticsPvpEnter(ChapterState.ExiteFinish);
                RequestPVPActive();
                break;
            case (int)LevelType.Level_Melee_type:
                RequestPVPActive();
                break;
            case (int)LevelType.Level_Treasure_Type:
                UIArderMgr.Instance.LoadUI(null, UIArderMgr.UIArderType.Treasure);
                break;
            case (int)LevelType.Level_Weapon_Master:
                UIPVPMgr.Instance.LoadUI(null, UIPVPMgr.UIPVPType.Master);
                break;
            case (int)LevelType.Level_Escape_Type:
                MatchDataMgr.Instance.SetMatchType(MatchDataMgr.MatchType.Escape);
                UIPVPMgr.Instance.LoadUI(null, UIPVPMgr.UIPVPType.Escape);
                break;
            default:
                ShowMainUI(false);
                break;
        }
    }

    #region Endless

    private void RequestRank(int type)
    {
        // The listener is registered before sending so the reply cannot be missed, and
        // OnQueryRankRes removes it after handling.
        HttpHelper.HH.AddListener(CSCmdType.CS_QUERY_RANK_RES, new HttpHelper.HandlerDelegate(OnQueryRankRes));
        CSQueryRankReq body = new CSQueryRankReq();
        body.rank_type = type;
        body.start = 1;
        // Asks for ranks 1 to 100 for the PVP rank type and 1 to 6 otherwise. For example,
        // RequestRank(2) from the endless path requests ranks 1 to 6.
        body.end = type == (int)EnmRankType.EnmRankPvp ? 100 : 6;
        HttpHelper.HH.SendMsg(CSCmdType.CS_QUERY_RANK_REQ, body);
    }

    private void OnQueryRankRes(Message msg)
    {
        if (msg != null)
        {
            CSQueryRankRes response = msg.Body<CSQueryRankRes>();
            if (response != null && response.RetCode == 0)
            {
                // A rank_type of 2 is the reply to RequestRank(2) from the endless path and opens
                // the endless UI. Any other rank type is treated as the PVP leaderboard.
                if (response.rank_type == 2)
                {
                    EndlessMgr.Instance.LoadUI(() =>
                    {
                    }, response);
                }
                else
                {
                    // The server time for matching is taken from the message header, not from the
                    // body.
                    MatchDataMgr.Instance.ServerTime = msg.Head.timestamp;
                    MatchDataMgr.Instance.SetNetBoard(response);
                    MatchDataMgr.Instance.SetMatchType(MatchDataMgr.MatchType.PVP);
                    UIPVPMgr.Instance.LoadUI(null, UIPVPMgr.UIPVPType.PVP);
                }
            }
            else
            {
                ShowMainUI(false);
            }
        }
        else
        {
            ShowMainUI(false);
        }
        // A new delegate over the same method and object compares equal to the one added in
        // RequestRank, and this is how the earlier registration is matched for removal.
        HttpHelper.HH.RemoveListener(CSCmdType.CS_QUERY_RANK_RES, new HttpHelper.HandlerDelegate(OnQueryRankRes));
    }

    #endregion

    #region Match
    /// <summary>
    /// This step starts a chain: ReceivePVPActive, then RequestMyPVPRank, then OnQueryMyRankRes.
    /// That handler opens the robot UI, calls RequestRank for the PVP board, or queries the scuffle
    /// box.
    /// </summary>
    private void RequestPVPActive()
    {
        HttpHelper.HH.AddListener(CSCmdType.CS_GET_ACTIVEINFO_RES, new HttpHelper.HandlerDelegate(ReceivePVPActive));
        CSGetActiveInfoReq body = new CSGetActiveInfoReq();
        body.active_type = (int)EnmActiveType.EnmActiveType_PVPRank;
        HttpHelper.HH.SendMsg(CSCmdType.CS_GET_ACTIVEINFO_REQ, body);
    }

    private void ReceivePVPActive(Message msg)
    {
        if (msg != null)
        {
            CSGetActiveInfoRes response = msg.Body<CSGetActiveInfoRes>();
            if (response != null && response.RetCode == 0)
            {
                // Only the PVP rank activity continues the chain; any other active_type ends here
                // without opening a UI.
                switch (response.active_type)
                {
                    case (int)EnmActiveType.EnmActiveType_PVPRank:
                        SetPVPActiveInfo(response.pvp_rank_info);
                        RequestMyPVPRank();
                        break;
                    default:
                        break;
                }
            }
            else
            {
                if (response != null)
                {
                    // A reply with a nonzero RetCode shows a network tip before falling back. A
                    // null body falls back without a tip.
                    TipMgr.Instance.SetNetTipInfo(response.RetCode);
                }
                ShowMainUI(false);
            }
        }
        else
        {
            ShowMainUI(false);
        }
        HttpHelper.HH.RemoveListener(CSCmdType.CS_GET_ACTIVEINFO_RES, new HttpHelper.HandlerDelegate(ReceivePVPActive));
    }

    private void RequestMyPVPRank()
    {
        HttpHelper.HH.AddListener(CSCmdType.CS_QUERY_MYRANK_RES, new HttpHelper.HandlerDelegate(OnQueryMyRankRes));
        CSQueryMyRankReq body = new CSQueryMyRankReq();
        // Both the PVP and the scuffle ranks are requested together, so one reply serves both the
        // PVP and the Melee level modes.
        body.rank_type.Add((int)EnmRankType.EnmRankPvp);
        body.rank_type.Add((int)EnmRankType.EnmRankScuffle);
        HttpHelper.HH.SendMsg(CSCmdType.CS_QUERY_MYRANK_REQ, body);
    }

    private void OnQueryMyRankRes(Message msg)
    {
        if (msg != null)
        {
            CSQueryMyRankRes response = msg.Body<CSQueryMyRankRes>();
            if (response != null && response.RetCode == 0)
            {
                MatchDataMgr.Instance.SetNetData(response.my_rank_info);
                if (LevelMode == (int)LevelType.Level_PVP_Type)
                {
                    // When the stored match type equals the enum's default (zero) value, the robot
                    // match UI opens directly. Any other stored type fetches the PVP leaderboard
                    // first, which then opens the PVP UI.
                    if (MatchDataMgr.Instance.GetMatchType() == default(MatchDataMgr.MatchType))
                    {
                        MatchDataMgr.Instance.SetMatchType(MatchDataMgr.MatchType.Robot);
                        UIPVPMgr.Instance.LoadUI(null, UIPVPMgr.UIPVPType.Robot);
                    }
                    else
                    {
                        RequestRank((int)EnmRankType.EnmRankPvp);
                    }
                }
                else if (LevelMode == (int)LevelType.Level_Melee_type)
                {
                    // For Melee, the scuffle box listener is added here and removed by
                    // OnQueryScuffleBoxRes after it handles the reply.
                    HttpHelper.HH.AddListener(CSCmdType.CS_QUERY_SCUFFLE_BOX_RES, new HttpHelper.HandlerDelegate(OnQueryScuffleBoxRes));
                    CSQueryScuffleBoxReq sendData = new CSQueryScuffleBoxReq();
                    HttpHelper.HH.SendMsg(CSCmdType.CS_QUERY_SCUFFLE_BOX_REQ, sendData);
                }
            }
            else
            {
                if (response != null)
                {
                    TipMgr.Instance.SetNetTipInfo(response.RetCode);
                }
                ShowMainUI(false);
            }
        }
        else
        {
            ShowMainUI(false);
        }
        HttpHelper.HH.RemoveListener(CSCmdType.CS_QUERY_MYRANK_RES, new HttpHelper.HandlerDelegate(OnQueryMyRankRes));
    }

    private void OnQueryScuffleBoxRes(Message msg)
    {
        if (msg != null)
        {
            CSQueryScuffleBoxRes response = msg.Body<CSQueryScuffleBoxRes>();
            if (response != null)
            {
                if (response.RetCode == 0)
                {
                    // The match type and box data are set before the UI is loaded, so the Melee UI
                    // can read them when it opens.
                    MatchDataMgr.Instance.SetMatchType(MatchDataMgr.MatchType.Melee);
                    MatchDataMgr.Instance.SetNetScuffleBox(response);
                    UIPVPMgr.Instance.LoadUI(null, UIPVPMgr.UIPVPType.Melee);
                }
                else
                {
                    TipMgr.Instance.SetNetTipInfo(response.RetCode);
                    ShowMainUI(false);
                }
            }
            else
            {
                ShowMainUI(false);
            }
        }
        else
        {
            ShowMainUI(false);
        }
        HttpHelper.HH.RemoveListener(CSCmdType.CS_QUERY_SCUFFLE_BOX_RES, new HttpHelper.HandlerDelegate(OnQueryScuffleBoxRes));
    }
    #endregion

    #region ModeChallenge

    private void RequestServerTime()
    {
        HttpHelper.HH.AddListener(CSCmdType.GET_SERVER_TIME_RES, new HttpHelper.HandlerDelegate(OnGetServerTimeRes));
        GetServerTimeReq body = new GetServerTimeReq();
        HttpHelper.HH.SendMsg(CSCmdType.GET_SERVER_TIME_REQ, body);
    }

    private void OnGetServerTimeRes(Message msg)
    {
        if (msg != null)
        {
            GetServerTimeRes response = msg.Body<GetServerTimeRes>();
            if (response != null && response.RetCode == 0)
            {
                DateTime dateTime = UnGfx.ConvertIntDateTime(response.cur_timestamp_ins);
                // The server timestamp becomes an eight-digit year-month-day number. Later days
                // therefore always compare larger as plain integers.
                int date = Int32.Parse(dateTime.ToString("yyyyMMdd"));
                switch (LevelMode)
                {
                    case (int)LevelType.Level_Endless_Type:
                        ModeChallengeDataMgr.Instance.SetData(date);
                        // Requesting rank type 2 makes OnQueryRankRes open the endless UI once the
                        // rank reply arrives.
                        RequestRank(2);
                        break;
                    case (int)LevelType.Level_Boss_type:
                        UIChallengeModeSelectMgr.Instance.SetData(date);
                        UIBossChallengeMgr.Instance.LoadUI(() =>
                        {
                        });
                        break;
                    default:
                        break;
                }
            }
            else
            {
                if (response != null)
                {
                    TipMgr.Instance.SetNetTipInfo(response.RetCode);
                }
                ShowMainUI(false);
            }
        }
        else
        {
            ShowMainUI(false);
        }
        HttpHelper.HH.RemoveListener(CSCmdType.GET_SERVER_TIME_RES, new HttpHelper.HandlerDelegate(OnGetServerTimeRes));
    }

    #endregion

}
