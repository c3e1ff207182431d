using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level clearance screen (UI/Prefab/LevelClearance): win or lose, the title of the mode
/// (endless score or normal), the task panel, the place in an escape match, and a button back to
/// the hall. A story level also lists its missions (met or not) and the reward granted.
/// </summary>
public class UIClearance : UIBase
{
    [HideInInspector]
    public LevelType levelType;

    public GameObject endlessTitle;     //无尽标题 (子节点 score)
    public GameObject normalTitle;      //普通标题
    public GameObject task;             //任务面板
    public GameObject win;              //胜利
    public GameObject lose;             //失败
    public UILabel rankLabel;           //突围名次
    public UILabel[] missionLabels;     //任务 1-3
    public UILabel rewardLabel;         //奖励

    public override void Awake()
    {
        base.Awake();
        UIHelper.AddClickCallback(transform, "btn_back", OnClickBack);
    }

    public void Show(bool bSucc)
    {
        gameObject.SetActive(true);
        win.SetActive(bSucc);
        lose.SetActive(!bSucc);
        rankLabel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Escape mode: shows the hero's place; only first place is a win. An escape match keeps no
    /// missions, so the task rows are hidden.
    /// </summary>
    public void Escape(int rank)
    {
        Show(rank == 1);
        normalTitle.SetActive(false);
        endlessTitle.SetActive(false);
        task.SetActive(false);
        rankLabel.gameObject.SetActive(true);
        rankLabel.text = "第" + rank.ToString() + "名";
    }

    /// <summary>
    /// One line per mission: its text from the level's row (mission1explain..3) and whether it
    /// was met, e.g. "1.击杀3名敌人 完成".
    /// </summary>
    public void ShowMissions(LevelAttr attr, List<LevelMissionCondition> missions)
    {
        string[] texts = { attr.mission1explain, attr.mission2explain, attr.mission3explain };
        for (int i = 0; i < missionLabels.Length; i++)
        {
            missionLabels[i].gameObject.SetActive(i < missions.Count);
            if (i < missions.Count)
            {
                bool met = missions[i].number >= missions[i].finishNumber;
                missionLabels[i].text = (i + 1) + "." + texts[i] + (met ? " 完成" : " 未完成");
            }
        }
    }

    public void ShowReward(params GoodsFactory.GoodsStandard[] rewards)
    {
        string[] lines = new string[rewards.Length];
        for (int i = 0; i < rewards.Length; i++)
        {
            lines[i] = GoodsFactory.GetGoodsName(rewards[i]) + " x" + rewards[i].Number;
        }
        rewardLabel.text = string.Join("  ", lines);
    }

    private void OnClickBack(GameObject go)
    {
        Close();
        HallSys.Instance.GotoScene();
    }
}
