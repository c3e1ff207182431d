using System;
using UnityEngine;

/// <summary>
/// Manager of the seven-day challenge screen.
/// The screen itself is not part of this build: LoadUI opens its view ("UI/Prefab/ActiveChallenge"),
/// whose return button closes it and shows the main menu again.
/// </summary>
public class UIActiveChallengeMgr
{
    private static UIActiveChallengeMgr instance;
    private UIBase activeChallenge;
    private Action OnLoadFinish;
    private bool isExist = false;

    /// <summary>
    /// The server time the screen was opened with.
    /// </summary>
    private int curServerTime;

    public static UIActiveChallengeMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIActiveChallengeMgr();
            }
            return instance;
        }
    }

    public void LoadUI(Action finish, int serverTime)
    {
        // A repeat call while the screen is open or loading only swaps the callback.
        OnLoadFinish = finish;
        curServerTime = serverTime;
        if (isExist)
        {
            return;
        }
        isExist = true;
        UIManager.Instance.LoadUI("UI/Prefab/ActiveChallenge", OnLoadActiveChallenge);
    }

    void OnLoadActiveChallenge(UIBase obj)
    {
        activeChallenge = obj;
        UIEventListener.Get(activeChallenge.transform.Find("btnReturn").gameObject).onClick = OnClickReturn;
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
        if (activeChallenge != null)
        {
            activeChallenge.Close(20);
            activeChallenge = null;
        }
        isExist = false;
        HallSys.Instance.ShowMainUI(true);
    }
}
