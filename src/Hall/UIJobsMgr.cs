using System;
using UnityEngine;

/// <summary>
/// Manager of the task (jobs) screen.
/// The screen itself is not part of this build: LoadUI opens its view ("UI/Prefab/Jobs"),
/// whose return button closes it and shows the main menu again.
/// </summary>
public class UIJobsMgr
{
    private static UIJobsMgr instance;
    private UIBase jobs;
    private Action OnLoadFinish;
    private bool isExist = false;

    public static UIJobsMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIJobsMgr();
            }
            return instance;
        }
    }

    public void LoadUI(Action finish)
    {
        // A repeat call while the screen is open or loading only swaps the callback.
        OnLoadFinish = finish;
        if (isExist)
        {
            return;
        }
        isExist = true;
        UIManager.Instance.LoadUI("UI/Prefab/Jobs", OnLoadJobs);
    }

    void OnLoadJobs(UIBase obj)
    {
        jobs = obj;
        UIEventListener.Get(jobs.transform.Find("btnReturn").gameObject).onClick = OnClickReturn;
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
        if (jobs != null)
        {
            jobs.Close(20);
            jobs = null;
        }
        isExist = false;
        HallSys.Instance.ShowMainUI(true);
    }
}
