/*
 * Shows the matching screen for the roster MatchDataMgr has built and then moves into the selected
 * level. LoadUI stores the finish callback and loads the screen prefab. The loaded handler sets up
 * the screen for the current match type and subscribes to the screen's events and the enter-fight
 * reply. When the screen finishes, server modes request entry and wait for OnEnterFight, while
 * local modes enter at once. Entering runs the callback and loads the scene; a failure only closes
 * the screen.
 */
using UnityEngine;
using System;

public class PVPMatchingMgr
{
	private static PVPMatchingMgr instance;
    UIMatching matchingUI;
    /// <summary>
    /// Stays true from the load request until CloseSelf, so a second LoadUI call in between only
    /// replaces the callback and level ID.
    /// </summary>
    bool isExist;
	Action OnLoadFinish;

    public int m_levelID;
	public static PVPMatchingMgr Instance
	{
		get { if (instance == null) { instance = new PVPMatchingMgr(); } return instance; }
    }

    public void LoadUI(Action finish,int levelID)
    {
        OnLoadFinish = finish;
        m_levelID = levelID;
        if (isExist)
        {
            return;
        }
        isExist = true;
        UIManager.Instance.LoadUI("UI/Prefab/Matching", OnLoadUIMatching);
    }

    void OnLoadUIMatching(UIBase obj)
    {
        matchingUI = obj as UIMatching;
        matchingUI.ClearMatchInfo();

        if (MatchDataMgr.Instance.GetMatchType() == MatchDataMgr.MatchType.Melee)
        {
            matchingUI.sprVS.SetActive(false);
        }

        if (MatchDataMgr.Instance.GetMatchType() == MatchDataMgr.MatchType.PVP)
        {
            matchingUI.isPvpRank = true;
        }
        else
        {
            matchingUI.isPvpRank = false;
        }

        if (MatchDataMgr.Instance.GetMatchType() == MatchDataMgr.MatchType.GunKing)
        {
            matchingUI.grid.SetActive(false);
            matchingUI.kingGrid.SetActive(true);
            // GunKing uses the six-slot grid. Master and Escape have their own views, and the
            // other modes use the ten-slot grid.
            matchingUI.ShowSixMatch(MatchDataMgr.Instance.GetMatchDataList());
        }
        else if (MatchDataMgr.Instance.GetMatchType() == MatchDataMgr.MatchType.Master)
        {
            matchingUI.grid.SetActive(true);
            matchingUI.kingGrid.SetActive(false);
            matchingUI.ShowMatchForMaster();
        }
        else if (MatchDataMgr.Instance.GetMatchType() == MatchDataMgr.MatchType.Escape)
        {
            matchingUI.Multitude();
            matchingUI.ShowMultitudeMaster();
        }
        else
        {
            matchingUI.grid.SetActive(true);
            matchingUI.kingGrid.SetActive(false);
            matchingUI.ShowTenMatch(MatchDataMgr.Instance.GetMatchDataList());
        }


        // The map name comes from MatchDataMgr's level ID, not from m_levelID.
        matchingUI.lblMap.text = DataCenter.Instance.LevelAttrDB[MatchDataMgr.Instance.GetLevelID()].name;
        AddEvent();
    }


    void AddEvent()
    {
        // Every subscription here is removed in RemoveEvent, which CloseSelf calls on both the
        // enter path and the failure path.
        Net.HttpHelper.HH.AddListener(tf.CSCmdType.CS_ENTER_FIGHT_RES, OnEnterFight);
        matchingUI.MatchingFinish += OnUIMatchingWillClose;
        matchingUI.MatchingInterrupt += Close;
    }

    void RemoveEvent()
    {
        Net.HttpHelper.HH.RemoveListener(tf.CSCmdType.CS_ENTER_FIGHT_RES, OnEnterFight);
        matchingUI.MatchingFinish -= OnUIMatchingWillClose;
        matchingUI.MatchingInterrupt -= Close;
    }

    void OnUIMatchingWillClose()
    {
        // For server modes the scene is entered only after the server accepts the enter-fight
        // request; local modes skip that request.
        if (MatchDataMgr.Instance.IsServerMode())
        {
            tf.CSEnterFightReq req = new tf.CSEnterFightReq();
            switch (MatchDataMgr.Instance.GetMatchType())
            {
                case MatchDataMgr.MatchType.PVP:
                    req.type = 1;
                    break;
                case MatchDataMgr.MatchType.Melee:
                    req.type = 3;
                    break;
                case MatchDataMgr.MatchType.GunKing:
                    req.type = 3;
                    break;
            }
            Net.HttpHelper.HH.SendMsg(tf.CSCmdType.CS_ENTER_FIGHT_REQ, req);
        }
        else
        {
            EnterScenes();
        }
    }

    /// <summary>
    /// A null message, a null body or an error code closes the screen without running the callback;
    /// an error code also shows a tip.
    /// </summary>
    void OnEnterFight(Net.Message message)
    {
        if (message != null)
        {
            tf.CSEnterFightRes res = message.Body<tf.CSEnterFightRes>();
            if (res != null && res.RetCode == 0)
            {
                switch (MatchDataMgr.Instance.GetMatchType())
                {
                    case MatchDataMgr.MatchType.PVP:
                        DataStatistics.recordTime = Time.time;
                        DataStatistics.StatisticsPvpEnter(ChapterState.Enter);
                        break;
                    default:
                        break;
                }
                EnterScenes();
            }
            else
            {
                if (res != null)
                {
                    TipMgr.Instance.SetNetTipInfo(res.RetCode);
                }
                Close();
            }
        }
        else
        {
            Close();
        }
    }

    /// <summary>
    /// The screen closes and the callback runs before the scene load starts.
    /// </summary>
    void EnterScenes()
    {
        CloseSelf();
        if (OnLoadFinish != null)
        {
            OnLoadFinish();
        }
        LevelSys.Instance.GotoScene(MatchDataMgr.Instance.GetLevelID());
    }

    void Close()
    {
        CloseSelf();
    }

    /// <summary>
    /// Unsubscribes before closing the screen, and resets isExist so the next LoadUI call loads the
    /// screen again.
    /// </summary>
    void CloseSelf()
    {
        RemoveEvent();
        if(matchingUI != null)
        {
            matchingUI.Close();
            matchingUI = null;
        }
        isExist = false;
    }
}
