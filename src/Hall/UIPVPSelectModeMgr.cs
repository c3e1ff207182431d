using System;

/// <summary>
/// Manager of the PVP mode select screen.
/// The screen itself is not part of this build: LoadUI opens its view ("UI/Prefab/PVPSelectMode"),
/// whose return button closes it and shows the main menu again.
/// </summary>
public class UIPVPSelectModeMgr : PlainScreenMgr
{
    private static UIPVPSelectModeMgr instance;

    public static UIPVPSelectModeMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIPVPSelectModeMgr();
            }
            return instance;
        }
    }

    public void LoadUI(Action finish)
    {
        LoadUI("UI/Prefab/PVPSelectMode", finish);
    }
}
