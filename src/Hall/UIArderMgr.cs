using System;
using UnityEngine;

/// <summary>
/// Manager of the challenge (arder) mode screen.
/// The screen itself is not part of this build: LoadUI opens its view ("UI/Prefab/Arder"),
/// whose return button closes it and shows the main menu again.
/// </summary>
public class UIArderMgr
{
    private static UIArderMgr instance;
    private UIBase arder;
    private Action OnLoadFinish;
    private bool isExist = false;

    public enum UIArderType
    {
        Treasure,
    }

    private UIArderType curType;

    public static UIArderMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIArderMgr();
            }
            return instance;
        }
    }

    public void LoadUI(Action finish, UIArderType type)
    {
        // A repeat call while the screen is open or loading only swaps the callback.
        OnLoadFinish = finish;
        curType = type;
        if (isExist)
        {
            return;
        }
        isExist = true;
        UIManager.Instance.LoadUI("UI/Prefab/Arder", OnLoadArder);
    }

    void OnLoadArder(UIBase obj)
    {
        arder = obj;
        UIEventListener.Get(arder.transform.Find("btnReturn").gameObject).onClick = OnClickReturn;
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
        if (arder != null)
        {
            arder.Close(20);
            arder = null;
        }
        isExist = false;
        HallSys.Instance.ShowMainUI(true);
    }
}
