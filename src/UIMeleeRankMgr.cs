/*
 * Lazily created singleton that opens the melee rank window from a query response. LoadUI stores
 * the response and requests the prefab. OnLoadMeleeRank fills the own-rank row and hands every
 * list entry to the scroll view. CloseSelf unhooks the close button and drops the singleton.
 */
using UnityEngine;

public class UIMeleeRankMgr
{
	private static UIMeleeRankMgr instance;

    UIMeleeRank cacheUI;

	private bool isExist;
    tf.CSQueryRankRes netRes;

    public static UIMeleeRankMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIMeleeRankMgr();
            }
            return instance;
        }
    }

    public void LoadUI( tf.CSQueryRankRes res)
	{
        // Blocks a second load from the first call until CloseSelf runs, including while the
        // prefab is still loading.
        if (isExist)
        {
            return;
        }

        this.netRes = res;
		isExist = true;

        UIManager.Instance.LoadUI("UI/Prefab/MeleeRank", OnLoadMeleeRank);
	}

    private void OnLoadMeleeRank(UIBase obj)
    {
		cacheUI = obj as UIMeleeRank;

        cacheUI.MyItem.UpdateItem(netRes.my_rank.rank, netRes.my_rank.name, netRes.my_rank.score.ToString(),netRes.my_rank.fight_num,netRes.my_rank.mvp_num);

        // Clears the scroll data first so entries are never appended to old ones. The scroll view
        // is then rebuilt and the grid repositioned.
        cacheUI.slvMgr.itemDatas.Clear();
        for (int i=0;i<netRes.query_rank_list.Count;i++)
        {
            cacheUI.slvMgr.itemDatas.Add(netRes.query_rank_list[i]);
        }
        cacheUI.slvMgr.RefreshLoopScrollView();
        cacheUI.grid.repositionNow = true;

        AddEvent();
    }

    void AddEvent()
    {
        UIEventListener.Get(cacheUI.btnClose).onClick += Close;
    }

    void RemoveEvent()
    {
        UIEventListener.Get(cacheUI.btnClose).onClick -= Close;
    }

    void Close(GameObject go)
    {
        CloseSelf();
    }

	public void CloseSelf()
	{
		if (cacheUI != null)
		{
			RemoveEvent();
			cacheUI.Close();
			cacheUI = null;
			// Nulling instance means the next Instance access builds a fresh manager with empty
			// state.
			instance = null;
		}
		isExist = false;
	}
}
