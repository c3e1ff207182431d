using UnityEngine;

public class UIMeleeRank : UIBase
{
	public GameObject btnClose;

    public UIScoreRankItem ItemPrefab;
    public UIScoreRankItem MyItem;
    public UIGrid grid;

	public UIMeleeRank()
	{
	}

	Transform caechTr;

	void Awake()
	{
		base.Awake();

		caechTr = transform;

        btnClose = caechTr.Find("btnClose").gameObject;

        // The row template is itself a child of Grid, so it stays in the grid beside its clones.
        ItemPrefab = caechTr.Find("LoopScrollView/Grid/RankItem").GetComponent<UIScoreRankItem>();
        MyItem = caechTr.Find("MyRank").GetComponent<UIScoreRankItem>();
        grid = caechTr.Find("LoopScrollView/Grid").GetComponent<UIGrid>();

        slvMgr = caechTr.Find("LoopScrollView").GetComponent<LoopScrollViewManager>();
	}

	public LoopScrollViewManager slvMgr;

    /// <summary>
    /// Clones the row template under the grid. Repositioning the grid is left to the caller.
    /// </summary>
    public UIScoreRankItem CreateItem()
    {
        UIScoreRankItem newItem = null;

        var obj = NGUITools.AddChild(grid.gameObject, ItemPrefab.gameObject);
        newItem = obj.GetComponent<UIScoreRankItem>();

        return newItem;
    }
}
