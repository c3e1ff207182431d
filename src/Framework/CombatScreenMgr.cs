using UnityEngine;

/// <summary>
/// A plain screen of a mode's levels that shows the combat power of the equipped guns on its
/// lblCombat label.
/// </summary>
public abstract class CombatScreenMgr : PlainScreenMgr
{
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
