/*
 * Loads the PVP leaderboard window once and keeps it until it is closed. LoadUI stores the server
 * time and board in MatchDataMgr on every call, but starts a window load only while isExist is
 * false. OnLoadRank fills the view and hooks the close button. Closing clears isExist and shows
 * the main menu.
 */
using UnityEngine;

/// <summary>
/// PVP leaderboard opened from the main menu: stores the board in MatchDataMgr, shows it with the
/// rank-list view (UIMeleeRank), and its close button brings the main menu back.
/// </summary>
public class PVPRankMgr
{
    static PVPRankMgr instance;
    public static PVPRankMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PVPRankMgr();
            }
            return instance;
        }
    }

    UIMeleeRank cacheUI;
    bool isExist;
    tf.CSQueryRankRes netRes;
    System.Action OnLoadFinish;

    public void LoadUI(System.Action finish, tf.CSQueryRankRes res, uint timestamp)
    {
        OnLoadFinish = finish;
        netRes = res;
        MatchDataMgr.Instance.ServerTime = timestamp;
        MatchDataMgr.Instance.SetNetBoard(res);
        // isExist makes later calls, made while a load is pending or the window is open, stop here
        // after updating the callback, result and MatchDataMgr.
        if (isExist)
        {
            return;
        }
        isExist = true;
        UIManager.Instance.LoadUI("UI/Prefab/PVPRank", OnLoadRank);
    }

    void OnLoadRank(UIBase obj)
    {
        cacheUI = obj as UIMeleeRank;
        if (OnLoadFinish != null)
        {
            // The caller's callback runs before the board is filled.
            OnLoadFinish();
        }
        UIScoreRankMgr.ShowBoard(cacheUI, netRes);
        UIEventListener.Get(cacheUI.btnClose).onClick += Close;
    }

    void Close(GameObject go)
    {
        SoundMgr.Instance.PlayClip("Click");
        CloseSelf();
        HallSys.Instance.ShowMainUI(true);
    }

    public void CloseSelf()
    {
        if (cacheUI != null)
        {
            UIEventListener.Get(cacheUI.btnClose).onClick -= Close;
            cacheUI.Close();
            cacheUI = null;
        }
        // Cleared so the next LoadUI loads the window again.
        isExist = false;
    }
}
