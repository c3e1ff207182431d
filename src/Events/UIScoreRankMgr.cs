using UnityEngine;

/// <summary>
/// PVP leaderboard window of the lobby, filled from the board reply MatchDataMgr holds. It uses
/// the rank-list view (UIMeleeRank) on its own prefab.
/// </summary>
public class UIScoreRankMgr
{
    static UIScoreRankMgr instance;
    public static UIScoreRankMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIScoreRankMgr();
            }
            return instance;
        }
    }

    UIMeleeRank cacheUI;
    bool isExist;
    tf.CSQueryRankRes netRes;

    public void LoadUI(tf.CSQueryRankRes res)
    {
        if (isExist)
        {
            return;
        }
        netRes = res;
        isExist = true;
        UIManager.Instance.LoadUI("UI/Prefab/ScoreRank", OnLoadScoreRank);
    }

    void OnLoadScoreRank(UIBase obj)
    {
        cacheUI = obj as UIMeleeRank;
        ShowBoard(cacheUI, netRes);
        UIEventListener.Get(cacheUI.btnClose).onClick += Close;
    }

    /// <summary>
    /// Fills a rank-list view with a board reply: the player's own row, then the board's rows.
    /// </summary>
    public static void ShowBoard(UIMeleeRank view, tf.CSQueryRankRes res)
    {
        view.MyItem.UpdateItem(res.my_rank.rank, res.my_rank.name, res.my_rank.score.ToString(), res.my_rank.fight_num, res.my_rank.mvp_num);
        view.slvMgr.itemDatas.Clear();
        for (int i = 0; i < res.query_rank_list.Count; i++)
        {
            view.slvMgr.itemDatas.Add(res.query_rank_list[i]);
        }
        view.slvMgr.RefreshLoopScrollView();
        view.grid.repositionNow = true;
    }

    void Close(GameObject go)
    {
        CloseSelf();
    }

    public void CloseSelf()
    {
        if (cacheUI != null)
        {
            UIEventListener.Get(cacheUI.btnClose).onClick -= Close;
            cacheUI.Close();
            cacheUI = null;
        }
        isExist = false;
    }
}
