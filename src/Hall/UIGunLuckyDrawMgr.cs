using System;

/// <summary>
/// Manager of the lucky-draw gun (1106) screen, which runs with the treasure draw event
/// (EnmTreasureX) of the activity center. The screen itself is not part of this build: LoadUI opens
/// its view ("UI/Prefab/GunLuckyDraw"), whose return button closes it and shows the main menu again.
/// </summary>
public class UIGunLuckyDrawMgr : PlainScreenMgr
{
    /// <summary>
    /// The gun won in the draw.
    /// </summary>
    public const int LuckyGunID = 1106;

    private static UIGunLuckyDrawMgr instance;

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
        LoadUI("UI/Prefab/GunLuckyDraw", finish);
    }
}
