using System;
using UnityEngine;

/// <summary>
/// Base of the managers of plain screens that are not part of this build: LoadUI opens the
/// screen's view, whose return button closes it and shows the main menu again.
/// </summary>
public abstract class PlainScreenMgr
{
    protected UIBase screen;
    protected bool isExist = false;
    private Action OnLoadFinish;

    /// <summary>
    /// Opens the view at path; finish runs once it is loaded.
    /// </summary>
    protected void LoadUI(string path, Action finish = null)
    {
        // A repeat call while the screen is open or loading only swaps the callback.
        OnLoadFinish = finish;
        if (isExist)
        {
            return;
        }
        isExist = true;
        UIManager.Instance.LoadUI(path, OnLoadScreen);
    }

    void OnLoadScreen(UIBase obj)
    {
        screen = obj;
        UIEventListener.Get(screen.transform.Find("btnReturn").gameObject).onClick = OnClickReturn;
        OnLoad();
        if (OnLoadFinish != null)
        {
            OnLoadFinish();
        }
    }

    /// <summary>
    /// Fills the just-loaded screen, before the finish callback runs.
    /// </summary>
    protected virtual void OnLoad()
    {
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
        CloseScreen();
        HallSys.Instance.ShowMainUI(true);
    }

    /// <summary>
    /// Closes the screen alone.
    /// </summary>
    protected void CloseScreen()
    {
        if (screen != null)
        {
            screen.Close(20);
            screen = null;
        }
        isExist = false;
    }
}
