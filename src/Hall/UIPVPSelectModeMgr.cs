using System;
using UnityEngine;

/// <summary>
/// Manager of the PVP mode select screen.
/// The screen itself is not part of this build: LoadUI opens its view ("UI/Prefab/PVPSelectMode"),
/// whose return button closes it and shows the main menu again.
/// </summary>
public class UIPVPSelectModeMgr
{
    private static UIPVPSelectModeMgr instance;
    private UIBase selectMode;
    private Action OnLoadFinish;
    private bool isExist = false;

    public static UIPVPSelectModeMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIPVPSelectModeMgr();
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
        UIManager.Instance.LoadUI("UI/Prefab/PVPSelectMode", OnLoadSelectMode);
    }

    void OnLoadSelectMode(UIBase obj)
    {
        selectMode = obj;
        UIEventListener.Get(selectMode.transform.Find("btnReturn").gameObject).onClick = OnClickReturn;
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
        if (selectMode != null)
        {
            selectMode.Close(20);
            selectMode = null;
        }
        isExist = false;
        HallSys.Instance.ShowMainUI(true);
    }
}
