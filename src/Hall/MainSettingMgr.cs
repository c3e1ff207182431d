/// <summary>
/// Manager of the settings screen, opened over the main menu.
/// The screen itself is not part of this build: LoadUI opens its view ("UI/Prefab/MainSetting"),
/// whose return button closes it and shows the main menu again.
/// </summary>
public class MainSettingMgr : PlainScreenMgr
{
    private static MainSettingMgr instance;

    public static MainSettingMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new MainSettingMgr();
            }
            return instance;
        }
    }

    public void LoadUI()
    {
        LoadUI("UI/Prefab/MainSetting");
    }
}
