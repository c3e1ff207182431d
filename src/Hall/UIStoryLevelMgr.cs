using System;
using UnityEngine;

/// <summary>
/// Manager of the story level (chapter) screen.
/// The screen itself is not part of this build: LoadUI opens its view ("UI/Prefab/StoryLevel"),
/// whose return button closes it and shows the main menu again.
/// </summary>
public class UIStoryLevelMgr
{
    private static UIStoryLevelMgr instance;
    private UIBase storyLevel;
    private Action OnLoadFinish;
    private bool isExist = false;

    public static UIStoryLevelMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIStoryLevelMgr();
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
        UIManager.Instance.LoadUI("UI/Prefab/StoryLevel", OnLoadStoryLevel);
    }

    void OnLoadStoryLevel(UIBase obj)
    {
        storyLevel = obj;
        UIEventListener.Get(storyLevel.transform.Find("btnReturn").gameObject).onClick = OnClickReturn;
        RefreshCombat();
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
        if (storyLevel != null)
        {
            storyLevel.Close(20);
            storyLevel = null;
        }
        isExist = false;
        HallSys.Instance.ShowMainUI(true);
    }

    /// <summary>
    /// Shows the combat power of the equipped guns on the screen's lblCombat label, while the
    /// screen is open.
    /// </summary>
    public void RefreshCombat()
    {
        if (storyLevel != null)
        {
            UILabel lblCombat = storyLevel.transform.Find("lblCombat").GetComponent<UILabel>();
            lblCombat.text = GunMgr.Instance.GetEquipWeaponCombat().ToString();
        }
    }
}
