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
        // The return button is at the top of the view, or in its top bar.
        Transform btnReturn = screen.transform.Find("btnReturn") ?? screen.transform.Find("Top/btnReturn");
        UIEventListener.Get(btnReturn.gameObject).onClick = OnClickReturn;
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

    private int levelToPlay;

    /// <summary>
    /// Opens the preparation screen of a level over this screen; its start leaves both for the level.
    /// </summary>
    protected void OpenLevel(LevelType type, int levelId)
    {
        levelToPlay = levelId;
        UILevelCommon.GotoBattle -= OnGotoBattle;
        UILevelCommon.GotoBattle += OnGotoBattle;
        UILevelCommonMgr.Instance.Close();
        UILevelCommonMgr.Instance.LoadUI(type, levelId);
    }

    void OnGotoBattle()
    {
        int levelId = levelToPlay;
        Leave();
        LevelSys.Instance.GotoScene(levelId);
    }

    /// <summary>
    /// Closes the screen (and a preparation screen opened over it) for another one, without the
    /// main menu.
    /// </summary>
    protected void Leave()
    {
        CloseLevel();
        if (screen != null)
        {
            screen.Close(20);
            screen = null;
        }
        isExist = false;
    }

    void CloseLevel()
    {
        if (levelToPlay != 0)
        {
            levelToPlay = 0;
            UILevelCommon.GotoBattle -= OnGotoBattle;
            UILevelCommonMgr.Instance.Close();
        }
    }

    /// <summary>
    /// Closes the screen (and a preparation screen opened over it) and shows the main menu again.
    /// </summary>
    private void Close()
    {
        Leave();
        HallSys.Instance.ShowMainUI(true);
    }
}
