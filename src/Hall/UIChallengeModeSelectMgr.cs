using System;
using Net;
using tf;
using UnityEngine;

/// <summary>
/// Manager of the challenge mode select screen (UIChallengeModeSelect, "UI/Prefab/ChallengeModeSelect").
/// The screen's top bar return calls Close, which shows the main menu again.
/// </summary>
public class UIChallengeModeSelectMgr
{
    private static UIChallengeModeSelectMgr instance;
    private UIChallengeModeSelect modeSelect;
    private Action OnLoadFinish;
    private bool isExist = false;

    public static UIChallengeModeSelectMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIChallengeModeSelectMgr();
            }
            return instance;
        }
    }

    /// <summary>
    /// The server date the challenges are entered on, as an int of the form yyyyMMdd.
    /// </summary>
    public int CurDate { get; private set; }

    public void SetData(int date)
    {
        CurDate = date;
    }

    public void LoadUI(Action finish)
    {
        // A repeat call while the screen is open or loading only swaps the callback.
        OnLoadFinish = finish;
        if (isExist)
        {
            return;
        }
        isExist = true;
        UIManager.Instance.LoadUI("UI/Prefab/ChallengeModeSelect", OnLoadModeSelect);
    }

    void OnLoadModeSelect(UIBase obj)
    {
        modeSelect = obj as UIChallengeModeSelect;
        modeSelect.lockBossChallenge.SetActive(!LevelTypeMgr.IsModeUnLock(LevelType.Level_BossChallenge_Type, false));
        modeSelect.lockGunKing.SetActive(!LevelTypeMgr.IsModeUnLock(LevelType.Level_GunKing_type, false));
        UIEventListener.Get(modeSelect.btnBoss.gameObject).onClick = OnClickBoss;
        UIEventListener.Get(modeSelect.btnEndless.gameObject).onClick = OnClickEndless;
        UIEventListener.Get(modeSelect.btnBking.gameObject).onClick = OnClickGunKing;
        if (OnLoadFinish != null)
        {
            OnLoadFinish();
        }
    }

    /// <summary>
    /// Once the boss mode is unlocked (else a tip names the level to clear), the boss challenge
    /// screen replaces this one.
    /// </summary>
    void OnClickBoss(GameObject go)
    {
        if (!LevelTypeMgr.IsModeUnLock(LevelType.Level_BossChallenge_Type, true))
        {
            return;
        }
        modeSelect.Close(20);
        modeSelect = null;
        isExist = false;
        UIBossChallengeMgr.Instance.LoadUI(null);
    }

    /// <summary>
    /// The endless screen replaces this one once the server's endless ranking (type 2, the top six,
    /// as the hall asks for it) has come.
    /// </summary>
    void OnClickEndless(GameObject go)
    {
        HttpHelper.HH.SendMsg(CSCmdType.CS_QUERY_RANK_REQ, new CSQueryRankReq() { rank_type = 2, start = 1, end = 6 }, OnQueryRankRes, true);
    }

    void OnQueryRankRes(Message msg)
    {
        CSQueryRankRes res = msg == null ? null : msg.Body<CSQueryRankRes>();
        if (res == null || modeSelect == null)
        {
            return;
        }
        if (res.RetCode != 0)
        {
            TipMgr.Instance.SetNetTipInfo(res.RetCode);
            return;
        }
        modeSelect.Close(20);
        modeSelect = null;
        isExist = false;
        EndlessMgr.Instance.LoadUI(null, res);
    }

    /// <summary>
    /// Once the gun king mode is unlocked (else a tip names the level to clear), its lobby replaces
    /// this one, with the gun king record (wins, matches) that the game stores from the matches played.
    /// </summary>
    void OnClickGunKing(GameObject go)
    {
        if (!LevelTypeMgr.IsModeUnLock(LevelType.Level_GunKing_type, true))
        {
            return;
        }
        StorageAthleticsData record = LocalStorageMgr.Instance.GetLocalData<StorageAthleticsModel>(GoodsFactory.Types.TFire_Athletics).GetLocalData(StorageAthleticsModel.AthleticsMode.GunKing);
        MatchDataMgr.Instance.SetNetData(new CSGetDoubletapRecordRes { win_num = record.TotalVictory, total_num = record.TotalBattle });
        modeSelect.Close(20);
        modeSelect = null;
        isExist = false;
        UIPVPMgr.Instance.LoadUI(null, UIPVPMgr.UIPVPType.GunKing);
    }

    /// <summary>
    /// Closes the screen and shows the main menu again.
    /// </summary>
    public void Close()
    {
        if (modeSelect != null)
        {
            modeSelect.Close(20);
            modeSelect = null;
        }
        isExist = false;
        HallSys.Instance.ShowMainUI(true);
    }
}
