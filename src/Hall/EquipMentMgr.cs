using System;

/// <summary>
/// Manager of the equipment screen.
/// The screen itself is not part of this build: LoadUI opens its view ("UI/Prefab/EquipMent"),
/// whose return button closes it and shows the main menu again.
/// </summary>
public class EquipMentMgr : PlainScreenMgr
{
    private static EquipMentMgr instance;

    public static EquipMentMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new EquipMentMgr();
            }
            return instance;
        }
    }

    public void LoadUI(Action finish = null)
    {
        LoadUI("UI/Prefab/EquipMent", finish);
    }
}
