using UnityEngine;

/// <summary>
/// Achievement panel: a close button and a scroll view whose grid holds the row template.
/// </summary>
public class UIAchievement : UIBase
{
    public GameObject btnClose;
    public UIAchievementItem taskItemPrafab;
    public UIGrid taskGrid;
    public UIScrollView svTask;

    void Awake()
    {
        base.Awake();
        btnClose = transform.Find("btnClose").gameObject;
        svTask = transform.Find("svTask").GetComponent<UIScrollView>();
        taskGrid = transform.Find("svTask/taskGrid").GetComponent<UIGrid>();
        taskItemPrafab = transform.Find("svTask/taskGrid/taskItem").GetComponent<UIAchievementItem>();
    }

    /// <summary>
    /// Clones the row template under the grid and shows the copy.
    /// </summary>
    public UIAchievementItem CreateAchieveTaskItem()
    {
        GameObject go = NGUITools.AddChild(taskGrid.gameObject, taskItemPrafab.gameObject);
        go.SetActive(true);
        return go.GetComponent<UIAchievementItem>();
    }
}
