using UnityEngine;

/// <summary>
/// The reward window only holds references. UIPVPActiveRewardMgr fills it and handles its buttons.
/// </summary>
public class UIPVPActiveReward :UIBase
{

    public UILabel lblTitle;
    public UILabel lblRank;
    public UIAwardItem itemPrefab;
    public UIGrid Grid;
    public GameObject btnGet;
    public GameObject btnFinish;
    Transform caechTr;

    public GameObject haveReward;

    public GameObject noReward;

    public GameObject btnClose;

	void Awake()
	{
		base.Awake();

        caechTr = transform;

        lblTitle = caechTr.Find("lblTitle").GetComponent<UILabel>();
        lblRank = caechTr.Find("lblRank").GetComponent<UILabel>();
        // The item is a template inside Grid. The manager clones it once per reward and then hides
        // it.
        itemPrefab = caechTr.Find("HaveReward/Grid/item").GetComponent<UIAwardItem>();
        Grid = caechTr.Find("HaveReward/Grid").GetComponent<UIGrid>();
        btnGet = caechTr.Find("HaveReward/btnGet").gameObject;
        btnFinish = caechTr.Find("HaveReward/btnFinish").gameObject;
        haveReward = caechTr.Find("HaveReward").gameObject;
        noReward = caechTr.Find("NoReward").gameObject;
        btnClose = caechTr.Find("btnClose").gameObject;
	}
}
