/*
 * One ranking row: RefreshUI shows the name and score, plus a medal sprite named "icon_" and the
 * rank for ranks up to 3 or the rank number as text above that.
 */
using UnityEngine;
using tf;

/// <summary>
/// 排行榜item
/// </summary>
public class UILimitRankItem : MonoBehaviour
{
    UILabel lblName;
    UILabel lblRankNum;
    UILabel lblRank;
    UISprite sprRankIcon;
    RankInfo RankInfo;

    void Awake()
    {
        Transform t = this.transform;
        lblName = t.Find("lblName").GetComponent<UILabel>();
        lblRankNum = t.Find("lblRankNum").GetComponent<UILabel>();
        lblRank = t.Find("lblRank").GetComponent<UILabel>();
        sprRankIcon = t.Find("sprRankIcon").GetComponent<UISprite>();
    }

    public void RefreshUI(RankInfo info)
    {
        RankInfo = info;
        lblName.text = info.name;
        lblRankNum.text = info.score.ToString();
        if (info.rank <= 3)
        {
            sprRankIcon.gameObject.SetActive(true);
            lblRank.gameObject.SetActive(false);
            sprRankIcon.spriteName = "icon_" + info.rank;
        }
        else
        {
            sprRankIcon.gameObject.SetActive(false);
            lblRank.gameObject.SetActive(true);
            lblRank.text = info.rank.ToString();
        }
    }
}
