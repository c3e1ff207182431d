using System;

/// <summary>
/// Manager of the task (jobs) screen.
/// The screen itself is not part of this build: LoadUI opens its view ("UI/Prefab/Jobs"),
/// whose return button closes it and shows the main menu again.
/// </summary>
public class UIJobsMgr : PlainScreenMgr
{
    private static UIJobsMgr instance;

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
