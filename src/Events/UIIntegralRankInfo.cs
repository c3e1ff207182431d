using UnityEngine;

/// <summary>
/// Cool-summer ranking window: dates, the rank list, the player's own row, the rule text and the
/// award button.
/// </summary>
public class UIIntegralRankInfo : UIBase
{
    public GameObject m_btnClose;
    public GameObject m_btnAward;
    public UILabel m_lblTime;
    public LoopScrollViewManager m_loopScrollView;
    public UIScoreRankItem m_myitem;
    public UITextList m_text;

    void Awake()
    {
        base.Awake();
        m_btnClose = transform.Find("BtnClose").gameObject;
        m_btnAward = transform.Find("BtnAward").gameObject;
        m_lblTime = transform.Find("LblTime").GetComponent<UILabel>();
        m_loopScrollView = transform.Find("LoopScrollView").GetComponent<LoopScrollViewManager>();
        m_myitem = transform.Find("MyRank").GetComponent<UIScoreRankItem>();
        m_text = transform.Find("Rule").GetComponent<UITextList>();
    }
}
