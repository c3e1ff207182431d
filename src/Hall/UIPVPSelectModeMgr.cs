using System;
using Net;
using tf;
using UnityEngine;

/// <summary>
/// Manager of the PVP mode select screen.
/// The screen itself is not part of this build: LoadUI opens its view ("UI/Prefab/PVPSelectMode"),
/// whose return button closes it and shows the main menu again, and whose buttons open the
/// robot, PVP and melee lobbies with the server data each needs, as the hall does after a match:
/// the PVP rank list, the melee boxes.
/// </summary>
public class UIPVPSelectModeMgr : PlainScreenMgr
{
    private static UIPVPSelectModeMgr instance;

    public static UIPVPSelectModeMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIPVPSelectModeMgr();
            }
            return instance;
        }
    }

    public void LoadUI(Action finish)
    {
        LoadUI("UI/Prefab/PVPSelectMode", finish);
    }

    protected override void OnLoad()
    {
        UIEventListener.Get(screen.transform.Find("btnRobot").gameObject).onClick = OnClickRobot;
        UIEventListener.Get(screen.transform.Find("btnPVP").gameObject).onClick = OnClickPVP;
        UIEventListener.Get(screen.transform.Find("btnMelee").gameObject).onClick = OnClickMelee;
    }

    /// <summary>
    /// Each button opens its lobby once the mode is unlocked; else a tip names the level to clear.
    /// </summary>
    void OnClickRobot(GameObject go)
    {
        if (LevelTypeMgr.IsModeUnLock(LevelType.Level_PVP_Type, true))
        {
            OpenLobby(MatchDataMgr.MatchType.Robot, UIPVPMgr.UIPVPType.Robot);
        }
    }

    void OnClickPVP(GameObject go)
    {
        if (LevelTypeMgr.IsModeUnLock(LevelType.Level_PVP_Type, true))
        {
            HttpHelper.HH.SendMsg(CSCmdType.CS_QUERY_RANK_REQ, new CSQueryRankReq() { rank_type = 1, start = 1, end = 100 }, OnQueryRankRes, true);
        }
    }

    void OnQueryRankRes(Message msg)
    {
        CSQueryRankRes res = Reply<CSQueryRankRes>(msg, r => r.RetCode);
        if (res != null)
        {
            MatchDataMgr.Instance.ServerTime = msg.Head.timestamp;
            MatchDataMgr.Instance.SetNetBoard(res);
            OpenLobby(MatchDataMgr.MatchType.PVP, UIPVPMgr.UIPVPType.PVP);
        }
    }

    void OnClickMelee(GameObject go)
    {
        if (LevelTypeMgr.IsModeUnLock(LevelType.Level_Melee_type, true))
        {
            HttpHelper.HH.SendMsg(CSCmdType.CS_QUERY_SCUFFLE_BOX_REQ, new CSQueryScuffleBoxReq(), OnQueryScuffleBoxRes, true);
        }
    }

    void OnQueryScuffleBoxRes(Message msg)
    {
        CSQueryScuffleBoxRes res = Reply<CSQueryScuffleBoxRes>(msg, r => r.RetCode);
        if (res != null)
        {
            MatchDataMgr.Instance.SetNetScuffleBox(res);
            OpenLobby(MatchDataMgr.MatchType.Melee, UIPVPMgr.UIPVPType.Melee);
        }
    }

    /// <summary>
    /// A successful reply while the screen is open, else null (a failure shows its tip).
    /// </summary>
    T Reply<T>(Message msg, Func<T, int> retCode) where T : class
    {
        T res = msg == null ? null : msg.Body<T>();
        if (res == null || screen == null)
        {
            return null;
        }
        if (retCode(res) != 0)
        {
            TipMgr.Instance.SetNetTipInfo(retCode(res));
            return null;
        }
        return res;
    }

    void OpenLobby(MatchDataMgr.MatchType matchType, UIPVPMgr.UIPVPType type)
    {
        Leave();
        MatchDataMgr.Instance.SetMatchType(matchType);
        UIPVPMgr.Instance.LoadUI(null, type);
    }
}
