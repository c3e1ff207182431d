/*
 * Binds a summary panel's labels, icon and buttons by fixed child paths in Awake, then lets
 * callers push values through setters. SetAchievement fills the Achievement block, SetRank fills
 * the RightTop block, and SetTime and SetTimeTitle fill the Time block. Every setter writes to
 * fields cached in Awake, so Awake must run before any setter.
 */
using UnityEngine;

public class UIECSInfo : UIBase
{
    private Transform cacheTr;

    public GameObject btnAward;
    public GameObject btnRank;
    public GameObject btnShop;

    //TopLeft
    private UILabel lblKill;
    private UILabel lblVictory;
    private UILabel lblPercent;
    private UILabel lblMVP;

    //TopRight
    private UITexture txtScoreIcon;
    private UILabel lblScoreName;
    private UILabel lblScore;
    private UILabel lblRank;

    //Middle
    private UILabel lblTime;
    private UILabel lblTimeTitle;

    public GameObject particleEffect;

    void Awake()
	{
        base.Awake();
        // particleEffect is the "sprCanGet" child under btnAward; the button and the effect are
        // separate objects.
        particleEffect = transform.Find("btnAward/sprCanGet").gameObject;
        cacheTr = transform;

        btnAward = cacheTr.Find("btnAward").gameObject;
        btnRank = cacheTr.Find("btnRank").gameObject;
        btnShop = cacheTr.Find("btnShop").gameObject;

        // The field named lblKill is bound to "Achievement/lblRank", and SetAchievement writes its
        // rank argument here.
        lblKill = cacheTr.Find("Achievement/lblRank").GetComponent<UILabel>();
        lblVictory = cacheTr.Find("Achievement/lblBattleNum").GetComponent<UILabel>();
        lblPercent = cacheTr.Find("Achievement/lblPercent").GetComponent<UILabel>();
        lblMVP = cacheTr.Find("Achievement/lblMVP").GetComponent<UILabel>();

        txtScoreIcon = cacheTr.Find("RightTop/txtScoreIcon").GetComponent<UITexture>();
        lblScoreName = cacheTr.Find("RightTop/lblScoreName").GetComponent<UILabel>();
        lblScore = cacheTr.Find("RightTop/Score/lblNum").GetComponent<UILabel>();
        lblRank = cacheTr.Find("RightTop/Rank/lblNum").GetComponent<UILabel>();

        lblTime = cacheTr.Find("Time/lblTime").GetComponent<UILabel>();
        lblTimeTitle = cacheTr.Find("Time/Label").GetComponent<UILabel>();
    }
    
    public void SetAchievement(int rank, int battleNum, int percent, int mvp)
    {
        lblKill.text = ConstStringTable.GetNumIntern(rank);
        lblVictory.text = ConstStringTable.GetNumIntern(battleNum);
        // The percent needs no scaling: 45 becomes "45" plus "%", so "45%".
        lblPercent.text = ConstStringTable.GetNumIntern(percent) + "%";
        lblMVP.text = ConstStringTable.GetNumIntern(mvp);

    }
    /// <summary>
    /// The icon path goes to UIHelper.SetTexture, and the two numbers go through
    /// ConstStringTable.GetNumIntern, the same as in SetAchievement.
    /// </summary>
    public void SetRank(string icon, string name, int rank, int score)
    {
        UIHelper.SetTexture(txtScoreIcon, icon);
        lblScoreName.text = name;
        lblRank.text = ConstStringTable.GetNumIntern(rank);
        lblScore.text = ConstStringTable.GetNumIntern(score);
    }

    public void SetTime(string str)
    {
        lblTime.text = str;
    }

    public void SetTimeTitle(string str)
    {
        lblTimeTitle.text = str;
    }
}
