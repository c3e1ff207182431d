using UnityEngine;

/// <summary>
/// One leaderboard row: rank, name, score, battles and MVPs. As a loop-scroll row it is filled
/// from a tf.RankInfo.
/// </summary>
public class UIScoreRankItem : MonoBehaviour
{
    public UILabel lblRank;
    public UILabel lblName;
    public UILabel lblScore;
    public UILabel lblFightNum;
    public UILabel lblMvpNum;

    void Awake()
    {
        lblRank = transform.Find("lblRank").GetComponent<UILabel>();
        lblName = transform.Find("lblName").GetComponent<UILabel>();
        lblScore = transform.Find("lblScore").GetComponent<UILabel>();
        lblFightNum = transform.Find("lblFightNum").GetComponent<UILabel>();
        lblMvpNum = transform.Find("lblMvpNum").GetComponent<UILabel>();
    }

    /// <summary>
    /// A rank of 0 or less means not ranked.
    /// </summary>
    public void UpdateItem(int rank, string name, string score)
    {
        lblRank.text = rank > 0 ? rank.ToString() : "未上榜";
        lblName.text = name;
        lblScore.text = score;
    }

    public void UpdateItem(int rank, string name, string score, int fightNum, int mvpNum)
    {
        UpdateItem(rank, name, score);
        lblFightNum.text = fightNum.ToString();
        lblMvpNum.text = mvpNum.ToString();
    }

    /// <summary>
    /// Row refresh for the loop scroll view.
    /// </summary>
    public void UpdateData(object data)
    {
        tf.RankInfo info = data as tf.RankInfo;
        UpdateItem(info.rank, info.name, info.score.ToString(), info.fight_num, info.mvp_num);
    }
}
