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
        cacheUI.MyItem.UpdateItem(netRes.my_rank.rank, netRes.my_rank.name, netRes.my_rank.score.ToString(), netRes.my_rank.fight_num, netRes.my_rank.mvp_num);
        cacheUI.slvMgr.itemDatas.Clear();
        for (int i = 0; i < netRes.query_rank_list.Count; i++)
        {
            cacheUI.slvMgr.itemDatas.Add(netRes.query_rank_list[i]);
        }
        cacheUI.slvMgr.RefreshLoopScrollView();
        cacheUI.grid.repositionNow = true;
        UIEventListener.Get(cacheUI.btnClose).onClick += Close;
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
