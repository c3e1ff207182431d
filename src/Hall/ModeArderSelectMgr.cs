using System;

/// <summary>
/// Manager of the challenge (treasure / master / escape) mode select screen.
/// The screen itself is not part of this build: LoadUI opens its view ("UI/Prefab/ModeArderSelect"),
/// whose return button closes it and shows the main menu again.
/// </summary>
public class ModeArderSelectMgr : PlainScreenMgr
{
    private static ModeArderSelectMgr instance;

    public static ModeArderSelectMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ModeArderSelectMgr();
            }
            return instance;
        }
    }

    public void LoadUI(Action finish)
    {
        LoadUI("UI/Prefab/ModeArderSelect", finish);
    }
}
