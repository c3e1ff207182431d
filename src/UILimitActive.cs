/*
 * Window view for the timed-challenge activity: Awake binds every widget by its child path under
 * the window, overriding values set in the inspector. The rank and reward rows are cloned from
 * template rows that sit inside their own grids, and the caller hides the templates after cloning.
 * SetMyRank fills the player's own row, choosing between a medal sprite and a text label by rank.
 */
using UnityEngine;
using tf;

public class UILimitActive : UIBase
{
    public GameObject btnRule;              //规则
    public GameObject rewardInfo;           //排名信息
    public GameObject btnParticipation;     //参与
    public UILabel lblTime;                 //倒计时
    public UILabel lblRankTitle;            //排位标题
    [HideInInspector]
    public UILabel m_hintLabelT;

    public UIScrollView rankInfoView;       //排行榜
    public UIScrollView rewardView;         //竞猜奖品列表
    public UIGrid rankGrid;                 //排行榜table
    public UIGrid rewardGrid;               //竞猜奖品列表table

    //PlayerInfo
    UILabel lblMyName;                      //排行榜item姓名
    UILabel lblRankNum;                     //排行榜item数值
    UISprite sprIcon;                       //排行榜item图标
    UILabel lblRank;                        //排行榜item排行

    //预制体
    public UILimitRankItem rankItemPrefab;             //排行榜Item
    public UILimitRewardItem rewardItemPrefab;             //奖励Item
    public LoopScrollViewManager loopScrollView;

    /// <summary>
    /// All paths are fixed child names; a renamed child makes Find return null and the GetComponent
    /// call after it fails.
    /// </summary>
    void Awake()
    {
        base.Awake();
        Transform t = this.transform;
        btnRule = t.Find("btnRule").gameObject;
        rewardInfo = t.Find("PlayerRankInfo").gameObject;
        btnParticipation = t.Find("btnParticipation").gameObject;
        lblTime = t.Find("lblTime").GetComponent<UILabel>();

        rankInfoView = t.Find("RankInfoView").GetComponent<UIScrollView>();
        rewardView = t.Find("RewardInfo/RewardView").GetComponent<UIScrollView>();
        rankGrid = t.Find("RankInfoView/RankGrid").GetComponent<UIGrid>();
        rewardGrid = t.Find("RewardInfo/RewardView/RewardGrid").GetComponent<UIGrid>();

        lblRankTitle = t.Find("Title/lblRankTitle").GetComponent<UILabel>();
        m_hintLabelT = t.Find("HintLabel").GetComponent<UILabel>();

        lblMyName = t.Find("PlayerRankInfo/lblMyName").GetComponent<UILabel>();
        lblRankNum = t.Find("PlayerRankInfo/lblRankNum").GetComponent<UILabel>();
        sprIcon = t.Find("PlayerRankInfo/sprRankIcon").GetComponent<UISprite>();
        lblRank = t.Find("PlayerRankInfo/lblRank").GetComponent<UILabel>();

        rankItemPrefab = t.Find("RankInfoView/RankGrid/RankItem").GetComponent<UILimitRankItem>();
        rewardItemPrefab = t.Find("RewardInfo/RewardView/RewardGrid/RewardItem").GetComponent<UILimitRewardItem>();
        loopScrollView = t.Find("RankInfoView").GetComponent<LoopScrollViewManager>();
    }

    /// <summary>
    /// Clones the template as a grid child and activates the copy, since the template itself may be
    /// hidden.
    /// </summary>
    public UILimitRankItem CreateRankItem()
    {
        var go = NGUITools.AddChild(rankGrid.gameObject, rankItemPrefab.gameObject);
        go.SetActive(true);
        return go.GetComponent<UILimitRankItem>();
    }

    public UILimitRewardItem CreateRewardItem()
    {
        var go = NGUITools.AddChild(rewardGrid.gameObject, rewardItemPrefab.gameObject);
        go.SetActive(true);
        return go.GetComponent<UILimitRewardItem>();
    }

    /// <summary>
    /// A missing my_rank is replaced by a new RankInfo so the labels can still be filled.
    /// </summary>
    public void SetMyRank(CSQueryRankRes res)
    {
        var data = res.my_rank;
        if (data == null)
        {
            data = new RankInfo();
        }
        lblMyName.text = data.name;
        lblRankNum.text = data.score.ToString();

        // Rank 0 shows the text at size 24; ranks up to 3 show the sprite "icon_" plus the rank,
        // for example "icon_2"; higher ranks show the number at size 48.
        if (data.rank == 0)
        {
            sprIcon.gameObject.SetActive(false);
            lblRank.gameObject.SetActive(true);
            lblRank.fontSize = 24;
            lblRank.text = "未上榜";
        }
        else if (data.rank <= 3)
        {
            sprIcon.gameObject.SetActive(true);
            lblRank.gameObject.SetActive(false);
            sprIcon.spriteName = "icon_" + data.rank;
        }
        else
        {
            sprIcon.gameObject.SetActive(false);
            lblRank.gameObject.SetActive(true);
            sprIcon.gameObject.SetActive(false);
            lblRank.gameObject.SetActive(true);
                lblRank.fontSize = 48;
            lblRank.text = data.rank.ToString();
        }
    }
}
