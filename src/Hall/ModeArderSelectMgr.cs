using System;
using UnityEngine;

/// <summary>
/// Manager of the challenge (treasure / master / escape) mode select screen.
/// The screen itself is not part of this build: LoadUI opens its view ("UI/Prefab/ModeArderSelect"),
/// whose return button closes it and shows the main menu again.
/// </summary>
public class ModeArderSelectMgr
{
    private static ModeArderSelectMgr instance;
    private UIBase modeSelect;
    private Action OnLoadFinish;
    private bool isExist = false;

    public static ModeArderSelectMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ModeArderSelectMgr();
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
        UIManager.Instance.LoadUI("UI/Prefab/ModeArderSelect", OnLoadModeSelect);
    }

    void OnLoadModeSelect(UIBase obj)
    {
        modeSelect = obj;
        UIEventListener.Get(modeSelect.transform.Find("btnReturn").gameObject).onClick = OnClickReturn;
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
        if (modeSelect != null)
        {
            modeSelect.Close(20);
            modeSelect = null;
        }
        isExist = false;
        HallSys.Instance.ShowMainUI(true);
    }
}
