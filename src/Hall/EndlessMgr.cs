using System;
using tf;

/// <summary>
/// Manager of the endless mode screen.
/// The screen itself is not part of this build: LoadUI opens its view ("UI/Prefab/Endless"),
/// whose return button closes it and shows the main menu again.
/// </summary>
public class EndlessMgr : PlainScreenMgr
{
    private static EndlessMgr instance;

    /// <summary>
    /// The endless rank list the screen was opened with.
    /// </summary>
    private CSQueryRankRes rankInfo;

    public static EndlessMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new EndlessMgr();
            }
            return instance;
        }
    }

    public void LoadUI(Action finish, CSQueryRankRes rankRes)
    {
        rankInfo = rankRes;
        LoadUI("UI/Prefab/Endless", finish);
    }

    protected override void OnLoad()
    {
        RefreshCombat();
    }

    /// <summary>
    /// Shows the combat power of the equipped guns on the screen's lblCombat label, while the
    /// screen is open.
    /// </summary>
    public void RefreshCombat()
    {
        if (screen != null)
        {
            UILabel lblCombat = screen.transform.Find("lblCombat").GetComponent<UILabel>();
            lblCombat.text = GunMgr.Instance.GetEquipWeaponCombat().ToString();
        }
    }
}
