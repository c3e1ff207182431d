using System;
using UnityEngine;

/// <summary>
/// Manager of the lucky-draw gun (1106) screen, which runs with the treasure draw event
/// (EnmTreasureX) of the activity center. The screen itself is not part of this build: LoadUI opens
/// its view ("UI/Prefab/GunLuckyDraw"), whose return button closes it and shows the main menu again.
/// </summary>
public class UIGunLuckyDrawMgr
{
    /// <summary>
    /// The gun won in the draw.
    /// </summary>
    public const int LuckyGunID = 1106;

    private static UIGunLuckyDrawMgr instance;
    private UIBase luckyDraw;
    private Action OnLoadFinish;
    private bool isExist = false;

    public static UIGunLuckyDrawMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIGunLuckyDrawMgr();
            }
            return instance;
        }
    }

    /// <summary>
    /// True while the activity center lists the draw event.
    /// </summary>
    public bool IsInActiveTime()
    {
        return OperateCenter.Instance.ActiveIsDuring(tf.EnmActiveType.EnmTreasureX);
    }

    /// <summary>
    /// The red dot: the event is running and the gun is not owned yet.
    /// </summary>
    public bool RefreshRedDot()
    {
        return IsInActiveTime() && !GunMgr.Instance.HaveGun(LuckyGunID);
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
        UIManager.Instance.LoadUI("UI/Prefab/GunLuckyDraw", OnLoadLuckyDraw);
    }

    void OnLoadLuckyDraw(UIBase obj)
    {
        luckyDraw = obj;
        UIEventListener.Get(luckyDraw.transform.Find("btnReturn").gameObject).onClick = OnClickReturn;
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
        if (luckyDraw != null)
        {
            luckyDraw.Close(20);
            luckyDraw = null;
        }
        isExist = false;
        HallSys.Instance.ShowMainUI(true);
    }
}
