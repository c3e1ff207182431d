/*
 * Melee ranking window, made up of a LoopScrollViewManager for the list, a pinned MyRank row and
 * the list grid.
 */
using UnityEngine;

public class UIMeleeRank : UIBase
{
	public GameObject btnClose;

    public UIScoreRankItem ItemPrefab;
    public UIScoreRankItem MyItem;
    public UIGrid grid;

	Transform cacheTr;

	void Awake()
	{
		base.Awake();

		cacheTr = transform;

        btnClose = cacheTr.Find("btnClose").gameObject;

        ItemPrefab = cacheTr.Find("LoopScrollView/Grid/RankItem").GetComponent<UIScoreRankItem>();
        MyItem = cacheTr.Find("MyRank").GetComponent<UIScoreRankItem>();
        grid = cacheTr.Find("LoopScrollView/Grid").GetComponent<UIGrid>();

        slvMgr = cacheTr.Find("LoopScrollView").GetComponent<LoopScrollViewManager>();
	}

	public LoopScrollViewManager slvMgr;

    /// <summary>
    /// Clones the RankItem template found inside the grid as a new grid child and returns its
    /// UIScoreRankItem. The template itself stays in place.
    /// </summary>
    public UIScoreRankItem CreateItem()
    {
        var obj = NGUITools.AddChild(grid.gameObject, ItemPrefab.gameObject);
        return obj.GetComponent<UIScoreRankItem>();
    }
}
