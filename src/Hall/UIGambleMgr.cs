using System;
using Net;

/// <summary>
/// Manager of the gamble (lottery) screen.
/// The screen itself is not part of this build: LoadUI opens its view ("UI/Prefab/Gamble"),
/// whose return button closes it and shows the main menu again.
/// </summary>
public class UIGambleMgr : PlainScreenMgr
{
    private static UIGambleMgr instance;

    /// <summary>
    /// The event info reply it was opened with (null when opened from the weapon screen) and the
    /// entry mode: 1 from the main menu, 2 from the weapon screen.
    /// </summary>
    private Message activeInfo;
    private int curMode;

    public static UIGambleMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIGambleMgr();
            }
            return instance;
        }
    }

    public void LoadUI(Action finish, Message activeMsg, int mode)
    {
        activeInfo = activeMsg;
        curMode = mode;
        LoadUI("UI/Prefab/Gamble", finish);
    }
}
