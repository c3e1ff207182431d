using System;

/// <summary>
/// Manager of the task (jobs) screen: LoadUI opens its view ("UI/Prefab/Jobs"), which lists the
/// daily tasks to claim; its return button closes it and shows the main menu again.
/// </summary>
public class UIJobsMgr : TaskListScreenMgr
{
    private static UIJobsMgr instance;

    private UIJobsMgr() : base(TaskType.Daily)
    {
    }

    public static UIJobsMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIJobsMgr();
            }
            return instance;
        }
    }

    public void LoadUI(Action finish)
    {
        LoadUI("UI/Prefab/Jobs", finish);
    }
}
