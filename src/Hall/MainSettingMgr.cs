using System;
using UnityEngine;

/// <summary>
/// Manager of the settings screen, opened over the main menu.
/// The screen itself is not part of this build: LoadUI opens its view ("UI/Prefab/MainSetting"),
/// whose return button closes it and shows the main menu again.
/// </summary>
public class MainSettingMgr
{
    private static MainSettingMgr instance;
    private UIBase setting;
    private bool isExist = false;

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
        if (isExist)
        {
            return;
        }
        isExist = true;
        UIManager.Instance.LoadUI("UI/Prefab/MainSetting", OnLoadSetting);
    }

    void OnLoadSetting(UIBase obj)
    {
        setting = obj;
        UIEventListener.Get(setting.transform.Find("btnReturn").gameObject).onClick = OnClickReturn;
    }

    void OnClickReturn(GameObject go)
    {
        Close();
    }

    /// <summary>
    /// Closes the screen and shows the main menu again.
    /// </summary>
    private void Close()
    {
        if (setting != null)
        {
            setting.Close(20);
            setting = null;
        }
        isExist = false;
        HallSys.Instance.ShowMainUI(true);
    }
}
