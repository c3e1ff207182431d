using System;

/// <summary>
/// Manager of the challenge (arder) mode screen.
/// The screen itself is not part of this build: LoadUI opens its view ("UI/Prefab/Arder"),
/// whose return button closes it and shows the main menu again.
/// </summary>
public class UIArderMgr : PlainScreenMgr
{
    private static UIArderMgr instance;

    public enum UIArderType
    {
        Treasure,
    }

    private UIArderType curType;

    public static UIArderMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIArderMgr();
            }
            return instance;
        }
    }

    public void LoadUI(Action finish, UIArderType type)
    {
        curType = type;
        LoadUI("UI/Prefab/Arder", finish);
    }
}
