/*
 * PVP active-reward window. Awake caches the title and rank labels, the award-item template and
 * its grid, the get and finish buttons, the HaveReward and NoReward groups, and the close button.
 * UIPVPActiveRewardMgr fills these and wires their clicks.
 */
using UnityEngine;

public class UIPVPActiveReward :UIBase
{

    public UILabel lblTitle;
    public UILabel lblRank;
    public UIAwardItem itemPrefab;
    public UIGrid Grid;
    public GameObject btnGet;
    public GameObject btnFinish;
    Transform cacheTr;

    public GameObject haveReward;

    public GameObject noReward;

    public GameObject btnClose;

	void Awake()
	{
		base.Awake();

        cacheTr = transform;

        lblTitle = cacheTr.Find("lblTitle").GetComponent<UILabel>();
        lblRank = cacheTr.Find("lblRank").GetComponent<UILabel>();
        itemPrefab = cacheTr.Find("HaveReward/Grid/item").GetComponent<UIAwardItem>();
        Grid = cacheTr.Find("HaveReward/Grid").GetComponent<UIGrid>();
        btnGet = cacheTr.Find("HaveReward/btnGet").gameObject;
        btnFinish = cacheTr.Find("HaveReward/btnFinish").gameObject;
        haveReward = cacheTr.Find("HaveReward").gameObject;
        noReward = cacheTr.Find("NoReward").gameObject;
        btnClose = cacheTr.Find("btnClose").gameObject;
	}
}
