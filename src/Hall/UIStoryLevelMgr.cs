using System;

/// <summary>
/// Manager of the story level (chapter) screen.
/// The screen itself is not part of this build: LoadUI opens its view ("UI/Prefab/StoryLevel"),
/// whose return button closes it and shows the main menu again.
/// </summary>
public class UIStoryLevelMgr : CombatScreenMgr
{
    private static UIStoryLevelMgr instance;

    public static UIStoryLevelMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIStoryLevelMgr();
            }
            return instance;
        }
    }

    public void LoadUI(Action finish = null)
    {
        LoadUI("UI/Prefab/StoryLevel", finish);
    }
}
