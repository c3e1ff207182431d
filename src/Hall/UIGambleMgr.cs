using System;
using UnityEngine;
using Net;

/// <summary>
/// Manager of the gamble (lottery) screen.
/// The screen itself is not part of this build: LoadUI opens its view ("UI/Prefab/Gamble"),
/// whose return button closes it and shows the main menu again.
/// </summary>
public class UIGambleMgr
{
    private static UIGambleMgr instance;
    private UIBase gamble;
    private Action OnLoadFinish;
    private bool isExist = false;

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
        // A repeat call while the screen is open or loading only swaps the callback.
        OnLoadFinish = finish;
        activeInfo = activeMsg;
        curMode = mode;
        if (isExist)
        {
            return;
        }
        isExist = true;
        UIManager.Instance.LoadUI("UI/Prefab/Gamble", OnLoadGamble);
    }

    void OnLoadGamble(UIBase obj)
    {
        gamble = obj;
        UIEventListener.Get(gamble.transform.Find("btnReturn").gameObject).onClick = OnClickReturn;
        if (OnLoadFinish != null)
        {
            OnLoadFinish();
        }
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
        if (gamble != null)
        {
            gamble.Close(20);
            gamble = null;
        }
        isExist = false;
        HallSys.Instance.ShowMainUI(true);
    }
}
