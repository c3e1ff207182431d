using System;
using UnityEngine;

/// <summary>
/// Manager of the shop screen.
/// The screen itself is not part of this build: LoadUI opens its view ("UI/Prefab/Shop"),
/// whose return button closes it and shows the main menu again.
/// </summary>
public class UIShopMgr
{
    private static UIShopMgr instance;
    private UIBase shop;
    private Action OnLoadFinish;
    private bool isExist = false;

    public static UIShopMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIShopMgr();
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
        UIManager.Instance.LoadUI("UI/Prefab/Shop", OnLoadShop);
    }

    void OnLoadShop(UIBase obj)
    {
        shop = obj;
        UIEventListener.Get(shop.transform.Find("btnReturn").gameObject).onClick = OnClickReturn;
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
        if (shop != null)
        {
            shop.Close(20);
            shop = null;
        }
        isExist = false;
        HallSys.Instance.ShowMainUI(true);
    }
}
