using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tasks and achievements of every mode, from the config table TaskConfig. Counters per
/// TaskTarget are fed by the battle code (BossAchieveComp, MatchDataMgr) and by the
/// MSG_BATTLE_VICTORY broadcast; a finished task is claimed once for its goods. Counters, claims
/// and the daily reset day are kept in PlayerPrefs.
/// </summary>
public class TaskMgr
{
    const string TargetKey = "TFire_TaskTarget";
    const string GotKey = "TFire_TaskGot";
    const string DayKey = "TFire_TaskDay";

    static TaskMgr instance;
    public static TaskMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new TaskMgr();
            }
            return instance;
        }
    }

    List<TaskEntry> allTask = new List<TaskEntry>();

    public TaskMgr()
    {
        List<TaskConfig> rows = DataCenter.Instance.TaskConfigDB.GetAllList();
        for (int i = 0; i < rows.Count; i++)
        {
            TaskConfig row = rows[i];
            TaskEntry entry = new TaskEntry(row.id, (TaskType)row.type, (TaskTarget)row.target, row.goal, row.desc, (GoodsFactory.Types)row.rewardType, row.rewardId, row.rewardNum);
            entry.isGot = PlayerPrefs.GetInt(GotKey + entry.id, 0) == 1;
            allTask.Add(entry);
        }

        Messenger.AddListener<LevelType, int>("MSG_BATTLE_VICTORY", OnBattleVictory);
    }

    /// <summary>
    /// A won battle counts for its mode's list and for the daily and seven-day lists; the daily
    /// list has a counter of its own, which the daily reset zeroes.
    /// </summary>
    void OnBattleVictory(LevelType type, int levelID)
    {
        // An escape ends with this broadcast won or lost; a lost one counts for nothing.
        if (!EscapeComp.CountsAsVictory(type))
        {
            return;
        }
        switch (type)
        {
            case LevelType.Level_Endless_Type:
                AddMissionTypeDate((int)TaskTarget.ENDLESS_VICTORY, 1);
                break;
            case LevelType.Level_Weapon_Master:
                AddMissionTypeDate((int)TaskTarget.MASTER_VICTORY, 1);
                break;
            case LevelType.Level_Escape_Type:
                AddMissionTypeDate((int)TaskTarget.ESCAPE_VICTORY, 1);
                break;
        }
        AddMissionTypeDate((int)TaskTarget.BATTLE_VICTORY, 1);
        // The daily counter counts for the day it is kept under.
        DectDailyTask();
        AddMissionTypeDate((int)TaskTarget.DAILY_VICTORY, 1);
    }

    /// <summary>
    /// Claimable daily tasks of today (the red dot of the task button).
    /// </summary>
    public int canGetCount
    {
        get
        {
            DectDailyTask();
            return CountCanGet(TaskType.Daily);
        }
    }

    /// <summary>
    /// Claimable seven-day tasks (the red dot of the seven-day button).
    /// </summary>
    public int GetTotalActiveCanGet()
    {
        return CountCanGet(TaskType.SevenDay);
    }

    int CountCanGet(TaskType type)
    {
        int count = 0;
        for (int i = 0; i < allTask.Count; i++)
        {
            if (allTask[i].type == type && allTask[i].CanGet)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// On a new calendar day the daily counter and the daily claims start again.
    /// </summary>
    public void DectDailyTask()
    {
        string today = DateTime.Now.ToString("yyyyMMdd");
        if (PlayerPrefs.GetString(DayKey, string.Empty) == today)
        {
            return;
        }
        PlayerPrefs.SetString(DayKey, today);
        for (int i = 0; i < allTask.Count; i++)
        {
            if (allTask[i].type == TaskType.Daily)
            {
                allTask[i].isGot = false;
                PlayerPrefs.SetInt(GotKey + allTask[i].id, 0);
                PlayerPrefs.SetInt(TargetKey + (int)allTask[i].target, 0);
            }
        }
        PlayerPrefs.Save();
        Messenger.Broadcast("MSG_UP_TASK_UI");
    }

    public int GetTaskTypeDate(int target)
    {
        return PlayerPrefs.GetInt(TargetKey + target, 0);
    }

    public void AddMissionTypeDate(int target, int add)
    {
        SetMissionTypeDate(target, GetTaskTypeDate(target) + add);
    }

    public void SetMissionTypeDate(int target, int value)
    {
        PlayerPrefs.SetInt(TargetKey + target, value);
        PlayerPrefs.Save();
        Messenger.Broadcast("MSG_UP_TASK_UI");
    }

    /// <summary>
    /// The PVP grade reached; the counter keeps the highest grade id.
    /// </summary>
    public void On_Up_Dan_Grading(int gradId)
    {
        if (gradId > GetTaskTypeDate((int)TaskTarget.UP_DAN_GRADING))
        {
            SetMissionTypeDate((int)TaskTarget.UP_DAN_GRADING, gradId);
        }
    }

    public Dictionary<int, TaskEntry> GetShowList(TaskType type)
    {
        Dictionary<int, TaskEntry> list = new Dictionary<int, TaskEntry>();
        for (int i = 0; i < allTask.Count; i++)
        {
            if (allTask[i].type == type)
            {
                list.Add(allTask[i].id, allTask[i]);
            }
        }
        return list;
    }

    public Dictionary<int, TaskEntry> GetEndlessShowAchieveList()
    {
        return GetShowList(TaskType.Endless);
    }

    public Dictionary<int, TaskEntry> GetBossShowAchieveList()
    {
        return GetShowList(TaskType.Boss);
    }

    public Dictionary<int, TaskEntry> GetMasterShowAchieveList()
    {
        return GetShowList(TaskType.MasterPVP);
    }

    public Dictionary<int, TaskEntry> GetEsacpeShowAchieveList()
    {
        return GetShowList(TaskType.Escape);
    }

    public bool CanGetReawrd()
    {
        return CountCanGet(TaskType.MasterPVP) > 0;
    }

    public bool CanEsacpeGetReawrd()
    {
        return CountCanGet(TaskType.Escape) > 0;
    }

    /// <summary>
    /// Gives a finished, unclaimed task's goods once and shows them.
    /// </summary>
    public void GetRewardGoods(TaskEntry entry)
    {
        if (!entry.CanGet)
        {
            return;
        }
        entry.isGot = true;
        PlayerPrefs.SetInt(GotKey + entry.id, 1);
        PlayerPrefs.Save();
        GoodsFactory.AddGoods(entry.reward);
        UIRewardMgr.Instance.LoadUIByReward(new GoodsFactory.GoodsStandard[] { entry.reward }, null, true, "任务奖励", UIRewardMgr.ShowState.Get);
        Messenger.Broadcast("MSG_UP_TASK_UI");
        // The goods held changed (the main menu's seven-day dot follows this).
        Messenger.Broadcast("MSG_DATA_UPDATE");
    }
}
