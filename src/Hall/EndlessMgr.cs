using System;
using tf;

/// <summary>
/// Manager of the endless mode screen.
/// The screen itself is not part of this build: LoadUI opens its view ("UI/Prefab/Endless"),
/// whose return button closes it and shows the main menu again.
/// </summary>
public class EndlessMgr : CombatScreenMgr
{
    private static EndlessMgr instance;

    /// <summary>
    /// The endless rank list the screen was opened with.
    /// </summary>
    private CSQueryRankRes rankInfo;

    public static EndlessMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new EndlessMgr();
            }
            return instance;
        }
    }

    public void LoadUI(Action finish, CSQueryRankRes rankRes)
    {
        rankInfo = rankRes;
        LoadUI("UI/Prefab/Endless", finish);
    }
}
