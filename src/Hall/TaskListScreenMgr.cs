using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Manager of a screen that lists one of TaskMgr's lists (the daily tasks, the seven-day tasks) in
/// the achievement panel's rows: description, progress, reward and a claim button. A claim pays the
/// task once and the rows show it claimed.
/// </summary>
public abstract class TaskListScreenMgr : PlainScreenMgr
{
    private readonly TaskType type;
    private readonly List<UIAchievementItem> rows = new List<UIAchievementItem>();

    protected TaskListScreenMgr(TaskType type)
    {
        this.type = type;
    }

    protected override void OnLoad()
    {
        rows.Clear();
        RefreshRows();
    }

    /// <summary>
    /// Clones the row template under the grid for each task not shown yet and refreshes every row.
    /// </summary>
    void RefreshRows()
    {
        UIAchievementItem template = screen.transform.Find("svTask/taskGrid/taskItem").GetComponent<UIAchievementItem>();
        int i = 0;
        foreach (TaskEntry entry in TaskMgr.Instance.GetShowList(type).Values)
        {
            if (rows.Count <= i)
            {
                GameObject go = NGUITools.AddChild(template.transform.parent.gameObject, template.gameObject);
                go.name = "Task" + i;
                go.SetActive(true);
                rows.Add(go.GetComponent<UIAchievementItem>());
            }
            rows[i].RefresUI(entry);
            rows[i].GetRewardCall = OnGetReward;
            i++;
        }
        template.gameObject.SetActive(false);
        template.transform.parent.GetComponent<UIGrid>().Reposition();
    }

    void OnGetReward(TaskEntry entry)
    {
        SoundMgr.Instance.PlayClip("Click");
        TaskMgr.Instance.GetRewardGoods(entry);
        RefreshRows();
    }
}
