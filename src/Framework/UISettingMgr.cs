using UnityEngine;

/// <summary>
/// Manager of the settings screen ("UI/Prefab/Setting"), which is not part of this build beyond
/// its return button: LoadUI opens it, the return button closes it.
/// </summary>
public class UISettingMgr
{
    private static UISettingMgr instance;

    public static UISettingMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UISettingMgr();
            }
            return instance;
        }
    }

    private UIBase window;

    public void LoadUI()
    {
        if (window != null)
        {
            return;
        }
        UIManager.Instance.LoadUI("UI/Prefab/Setting", (UIBase ui) =>
        {
            window = ui;
            UIHelper.AddClickCallback(ui.transform, "btnReturn", (GameObject go) => Close());
        });
    }

    public void Close()
    {
        if (window != null)
        {
            window.Close();
            window = null;
        }
    }
}
