/*
 * Drives an achievement window. LoadUI records which task mode to show and requests the prefab
 * once; the load callback stores the window, hooks its close button and builds a row list for that
 * mode. Each Set...Task method copies the mode's entries from TaskMgr into a list, grows or hides
 * pooled UIAchievementItem rows to match the entry count, binds each row to an entry and to
 * OnGetReward, then re-lays out the grid and scroll view. Claiming a reward rebuilds the current
 * mode's rows. Close unhooks the button, closes the window and clears isExist so the next LoadUI
 * loads again.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIAchievementMgr
{

    /// <summary>
    /// Created lazily by Instance on first access and then reused; creation has no locking.
    /// </summary>
    static UIAchievementMgr instance;
    /// <summary>
    /// Set by the load callback and cleared by Close. The Set...Task methods, AddEvent and
    /// RemoveEvent dereference it, so they need it to be non-null.
    /// </summary>
    public UIAchievement achievement;

    /// <summary>
    /// Holds a TaskType as an int. It chooses which list InitUI builds and which one OnGetReward
    /// rebuilds.
    /// </summary>
    int curType = (int)TaskType.Endless;
    /// <summary>
    /// True from the first LoadUI until Close, so the prefab is not requested twice while a window
    /// exists.
    /// </summary>
    bool isExist = false;

    /// <summary>
    /// Pools of row items, one per mode. The Escape mode also stores its rows in
    /// masterTaskItemList.
    /// </summary>
    private List<UIAchievementItem> endlessTaskItemList;
    private List<UIAchievementItem> bossTaskItemList;
    private List<UIAchievementItem> masterTaskItemList;

    public UIAchievementMgr()
    {
    }

    public static UIAchievementMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIAchievementMgr();
            }
            return instance;
        }
    }

    public void LoadUI(System.Action finish, TaskType curMode)
    {
        // curType is updated before the isExist check, so a call while the window exists changes
        // the mode used by later reward refreshes without rebuilding the rows.
        curType = (int) curMode;
        if(isExist)
        {
            return;
        }
        // Set before the load request, so a repeated call made before Close returns early.
        isExist = true;
        UIManager.Instance.LoadUI("UI/Prefab/Achievement", OnLoadAchievement);
    }

    void OnLoadAchievement(UIBase obj)
    {
        // The as cast yields null if the loaded UIBase is not a UIAchievement.
        achievement = obj as UIAchievement;
        InitUI();
    }

    void InitUI()
    {
        AddEvent();

        // Each mode gets a new, empty list here, so its Set...Task call creates one row per entry.
        if(curType == (int) TaskType.Endless)
        {
            endlessTaskItemList = new List<UIAchievementItem>();
            SetEndlessTask();
        }
        else if(curType == (int) TaskType.Boss)
        {
            bossTaskItemList = new List<UIAchievementItem>();
            SetBossTask();
        }
        else if (curType == (int)TaskType.MasterPVP)
        {
            masterTaskItemList = new List<UIAchievementItem>();
            SetMasterTask();
        }
        else if (curType == (int)TaskType.Escape)
        {
            masterTaskItemList = new List<UIAchievementItem>();
            SetEscapeTask();
        }
    }

    void SetMasterTask()
    {
        Dictionary<int, TaskEntry> all = TaskMgr.Instance.GetMasterShowAchieveList();
        Dictionary<int, TaskEntry>.Enumerator its = all.GetEnumerator();
        List<TaskEntry> taskEntryList = new List<TaskEntry>();

        while (its.MoveNext())
        {
            taskEntryList.Add(its.Current.Value);
        }
        // With 5 entries and 3 existing rows, rows Task3 and Task4 are created. With 2 entries and
        // 5 rows, rows 2 to 4 are hidden. Equal counts change nothing here.
        if (masterTaskItemList.Count < all.Count)
        {
            for (int i = masterTaskItemList.Count; i < all.Count; i++)
            {
                UIAchievementItem item = achievement.CreateAchieveTaskItem();
                item.gameObject.name = "Task" + i;
                masterTaskItemList.Add(item);
            }
        }
        else
        {
            for (int i = all.Count; i < masterTaskItemList.Count; i++)
            {
                masterTaskItemList[i].gameObject.SetActive(false);
            }
        }

        // Rows are paired with entries in the dictionary's enumeration order. The sizing step
        // above guarantees at least taskEntryList.Count rows.
        for (int i = 0; i < taskEntryList.Count; i++)
        {
            masterTaskItemList[i].RefresUI(taskEntryList[i]);
            masterTaskItemList[i].GetRewardCall = OnGetReward;
        }
        // The template row is hidden. The grid then re-lays out its children and the scroll view
        // resets its position to match the new row set.
        achievement.taskItemPrafab.gameObject.SetActive(false);
        achievement.taskGrid.Reposition();
        achievement.svTask.ResetPosition();
    }

    void SetEscapeTask()
    {
        Dictionary<int, TaskEntry> all = TaskMgr.Instance.GetEsacpeShowAchieveList();
        Dictionary<int, TaskEntry>.Enumerator its = all.GetEnumerator();
        List<TaskEntry> taskEntryList = new List<TaskEntry>();
        // The window's GameObject name gets the entry count appended. For example, 4 entries gives
        // EsacapeTask4.
        achievement.gameObject.name = "EsacapeTask" + all.Count;
        while (its.MoveNext())
        {
            taskEntryList.Add(its.Current.Value);
        }
        // Same grow-or-hide sizing as the master mode, but new rows keep their default names.
        if (masterTaskItemList.Count < all.Count)
        {
            for (int i = masterTaskItemList.Count; i < all.Count; i++)
            {
                UIAchievementItem item = achievement.CreateAchieveTaskItem();
                masterTaskItemList.Add(item);
            }
        }
        else
        {
            for (int i = all.Count; i < masterTaskItemList.Count; i++)
            {
                masterTaskItemList[i].gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < taskEntryList.Count; i++)
        {
            masterTaskItemList[i].RefresUI(taskEntryList[i]);
            masterTaskItemList[i].GetRewardCall = OnGetReward;
        }
        achievement.taskItemPrafab.gameObject.SetActive(false);
        achievement.taskGrid.Reposition();
        achievement.svTask.ResetPosition();
    }

    void CloseThis(GameObject go)
    {
        SoundMgr.Instance.PlayClip("Click");
        Close();
    }

    public void Close()
    {
        // RemoveEvent runs before achievement is cleared because it reads btnClose from it. The
        // guard lets Close run when no window was loaded.
        if (achievement != null)
        {
            RemoveEvent();
            achievement.Close(20f);
            achievement = null;
        }
        // Reset even when no window exists, so the next LoadUI requests the prefab.
        isExist = false;
    }

    void AddEvent()
    {
        // Subscribed once per load. RemoveEvent in Close removes the same delegate.
        UIEventListener.Get(achievement.btnClose.gameObject).onClick += CloseThis;
    }

    void RemoveEvent()
    {
        UIEventListener.Get(achievement.btnClose.gameObject).onClick -= CloseThis;
    }

    /// <summary>
    /// Public, but endlessTaskItemList and achievement must already be set through InitUI before it
    /// is called.
    /// </summary>
    public void SetEndlessTask()
    {
        Dictionary<int,TaskEntry> all = TaskMgr.Instance.GetEndlessShowAchieveList();
        Dictionary<int, TaskEntry>.Enumerator its = all.GetEnumerator();
        List<TaskEntry> taskEntryList = new List<TaskEntry>();

        while(its.MoveNext()){
            taskEntryList.Add(its.Current.Value);
        }
        if (endlessTaskItemList.Count < all.Count)
        {
            for (int i = endlessTaskItemList.Count; i < all.Count; i++)
            {
                UIAchievementItem item = achievement.CreateAchieveTaskItem();
                item.gameObject.name = "Task" + i;
                endlessTaskItemList.Add(item);
            }
        }
        else {
            for(int i=all.Count;i< endlessTaskItemList.Count; i++)
            {
                endlessTaskItemList[i].gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < taskEntryList.Count; i++)
        {
            endlessTaskItemList[i].RefresUI(taskEntryList[i]);
            endlessTaskItemList[i].GetRewardCall = OnGetReward;
        }
        achievement.taskItemPrafab.gameObject.SetActive(false);
        achievement.taskGrid.Reposition();
        achievement.svTask.ResetPosition();
    }

    /// <summary>
    /// Same steps as SetEndlessTask, applied to boss achievements and bossTaskItemList.
    /// </summary>
    public void SetBossTask()
    {
        Dictionary<int, TaskEntry> all = TaskMgr.Instance.GetBossShowAchieveList();
        Dictionary<int, TaskEntry>.Enumerator its = all.GetEnumerator();
        List<TaskEntry> taskEntryList = new List<TaskEntry>();

        while (its.MoveNext())
        {
            taskEntryList.Add(its.Current.Value);
        }
        if (bossTaskItemList.Count < all.Count)
        {
            for (int i = bossTaskItemList.Count; i < all.Count; i++)
            {
                UIAchievementItem item = achievement.CreateAchieveTaskItem();
                item.gameObject.name = "Task" + i;
                bossTaskItemList.Add(item);
            }
        }
        else
        {
            for (int i = all.Count; i < bossTaskItemList.Count; i++)
            {
                bossTaskItemList[i].gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < taskEntryList.Count; i++)
        {
            bossTaskItemList[i].RefresUI(taskEntryList[i]);
            bossTaskItemList[i].GetRewardCall = OnGetReward;
        }
        achievement.taskItemPrafab.gameObject.SetActive(false);
        achievement.taskGrid.Reposition();
        achievement.svTask.ResetPosition();
    }


    /// <summary>
    /// Claims the entry's reward through TaskMgr, then rebuilds the current mode's rows from
    /// TaskMgr's lists so they show the claimed state. The MasterPVP and Escape modes also ask
    /// UIPVPMgr to refresh their red-dot indicators.
    /// </summary>
    void OnGetReward(TaskEntry entry)
    {
        SoundMgr.Instance.PlayClip("Click");
        TaskMgr.Instance.GetRewardGoods(entry);
        if (curType == (int) TaskType.Endless)
        {
            SetEndlessTask();
        }
        else if (curType == (int)TaskType.Boss)
        {
            SetBossTask();
        }
        else if (curType == (int)TaskType.MasterPVP)
        {
            SetMasterTask();
            UIPVPMgr.Instance.RefreshMasterRedDot();
        }
        else if (curType == (int)TaskType.Escape)
        {
            SetEscapeTask();
            UIPVPMgr.Instance.RefreshEscapeRedDot();
        }
    }
}
