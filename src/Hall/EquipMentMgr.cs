using System;
using UnityEngine;

/// <summary>
/// Manager of the equipment screen.
/// The screen itself is not part of this build: LoadUI opens its view ("UI/Prefab/EquipMent"),
/// whose return button closes it and shows the main menu again.
/// </summary>
public class EquipMentMgr
{
    private static EquipMentMgr instance;
    private UIBase equipMent;
    private Action OnLoadFinish;
    private bool isExist = false;

    public static EquipMentMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new EquipMentMgr();
            }
            return instance;
        }
    }

    public void LoadUI(Action finish = null)
    {
        // A repeat call while the screen is open or loading only swaps the callback.
        OnLoadFinish = finish;
        if (isExist)
        {
            return;
        }
        isExist = true;
        UIManager.Instance.LoadUI("UI/Prefab/EquipMent", OnLoadEquipMent);
    }

    void OnLoadEquipMent(UIBase obj)
    {
        equipMent = obj;
        UIEventListener.Get(equipMent.transform.Find("btnReturn").gameObject).onClick = OnClickReturn;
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
        if (equipMent != null)
        {
            equipMent.Close(20);
            equipMent = null;
        }
        isExist = false;
        HallSys.Instance.ShowMainUI(true);
    }
}
