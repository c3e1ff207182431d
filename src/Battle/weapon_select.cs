using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Weapon panel of the battle screen: shows the gun in hand (name, icon, ammo) and switches to
/// the next equipped gun when asked. The switch itself is left to the OnChangeGun handlers.
/// </summary>
public class weapon_select : MonoBehaviour
{
    public delegate void ChangeGunHandler(GunData gun);

    public event ChangeGunHandler OnChangeGun;

    /// <summary>
    /// Set each frame by the battle screen: false while reloading or while the weapon component
    /// refuses a change.
    /// </summary>
    [HideInInspector]
    public bool CanChange = true;

    public UILabel nameLabel;    //枪名
    public UILabel ammoLabel;    //弹夹
    public UITexture gunIcon;    //枪图标
    public UILabel bagLabel;     //背包枪数

    private List<GunData> m_Guns = new List<GunData>();
    private GunData m_CurGun;
    private bool m_ForbidClick = false;

    void OnClick()
    {
        ChangeNext();
    }

    /// <summary>
    /// Hands the gun after the current one (wrapping round) to the OnChangeGun handlers.
    /// </summary>
    public void ChangeNext()
    {
        if (!CanChange || m_ForbidClick || m_Guns.Count < 2)
        {
            return;
        }
        int index = m_Guns.IndexOf(m_CurGun);
        GunData next = m_Guns[(index + 1) % m_Guns.Count];
        m_CurGun = next;
        if (OnChangeGun != null)
        {
            OnChangeGun(next);
        }
    }

    /// <summary>
    /// Shows the gun now in hand with its live ammo count.
    /// </summary>
    public void RefershRealTimeGunData(GunData gun)
    {
        m_CurGun = gun;
        if (gun == null)
        {
            return;
        }
        if (nameLabel != null)
        {
            nameLabel.text = gun.WeaponConfig.weaponName;
        }
        if (ammoLabel != null)
        {
            ammoLabel.text = gun.AmmoInClip.ToString() + "/" + gun.curAttr.magazineSize.ToString();
        }
        if (gunIcon != null)
        {
            UIHelper.SetTexture(gunIcon, gun.WeaponConfig.weaponPic);
        }
    }

    /// <summary>
    /// Reads the equipped guns of the current backpack again, in slot order.
    /// </summary>
    public void UpWeaponBag()
    {
        m_Guns.Clear();
        // GetEquipWeaponByIndex returns null for the index just past the end, where the walk stops.
        GunData gun = GunMgr.Instance.GetEquipWeaponByIndex(0);
        for (int i = 1; gun != null; i++)
        {
            m_Guns.Add(gun);
            gun = GunMgr.Instance.GetEquipWeaponByIndex(i);
        }
        if (m_CurGun == null || !m_Guns.Contains(m_CurGun))
        {
            RefershRealTimeGunData(m_Guns.Count > 0 ? m_Guns[0] : null);
        }
        if (bagLabel != null)
        {
            bagLabel.text = m_Guns.Count.ToString();
        }
    }

    /// <summary>
    /// While forbidden (driving a vehicle), the panel ignores change requests.
    /// </summary>
    public void ForBidClick(bool forbid)
    {
        m_ForbidClick = forbid;
    }
}
