using System;

/// <summary>
/// Manager of the seven-day challenge screen: LoadUI opens its view ("UI/Prefab/ActiveChallenge"),
/// which lists the seven-day tasks to claim; its return button closes it and shows the main menu again.
/// </summary>
public class UIActiveChallengeMgr : TaskListScreenMgr
{
    private static UIActiveChallengeMgr instance;

    /// <summary>
    /// The server time the screen was opened with.
    /// </summary>
    private int curServerTime;

    private UIActiveChallengeMgr() : base(TaskType.SevenDay)
    {
    }

    public static UIActiveChallengeMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIActiveChallengeMgr();
            }
            return instance;
        }
    }

    public void LoadUI(Action finish, int serverTime)
    {
        curServerTime = serverTime;
        LoadUI("UI/Prefab/ActiveChallenge", finish);
    }
}
