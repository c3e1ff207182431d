using System;

/// <summary>
/// Manager of the shop screen.
/// The screen itself is not part of this build: LoadUI opens its view ("UI/Prefab/Shop"),
/// whose return button closes it and shows the main menu again.
/// </summary>
public class UIShopMgr : PlainScreenMgr
{
    private static UIShopMgr instance;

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
        LoadUI("UI/Prefab/Shop", finish);
    }
}
