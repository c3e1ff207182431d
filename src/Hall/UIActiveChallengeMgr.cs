using System;

/// <summary>
/// Manager of the seven-day challenge screen.
/// The screen itself is not part of this build: LoadUI opens its view ("UI/Prefab/ActiveChallenge"),
/// whose return button closes it and shows the main menu again.
/// </summary>
public class UIActiveChallengeMgr : PlainScreenMgr
{
    private static UIActiveChallengeMgr instance;

    /// <summary>
    /// The server time the screen was opened with.
    /// </summary>
    private int curServerTime;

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
