/*
 * Holds an agent's weapons keyed by weapon ID, together with the ID in hand. Either AddWeapon
 * overload builds a Weapon with a full magazine and, if nothing is in hand yet, equips it.
 * SwitchWeapons hides the old weapon and shows the new one, and the ammo calls act through
 * GetCurrentWeapon.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The weapons an agent carries and which one is in hand.
/// </summary>
public class WeaponComponent
{
    public Dictionary<int, Weapon> Weapons = new Dictionary<int, Weapon>();
    /// <summary>
    /// -1 means nothing is in hand, so the first weapon added becomes current.
    /// </summary>
    public int CurrentWeapon = -1;
    public GameObject hand;

    public WeaponComponent(GameObject handObj)
    {
        hand = handObj;
    }

    public void AddWeapon(int weaponID, int ammo)
    {
        GunData data = new GunData();
        data.EnemyInit(weaponID, ammo);
        // Adding an ID that is already held replaces that entry, with its ammo refilled, and
        // leaves the current ID unchanged.
        Weapons[weaponID] = new Weapon(weaponID, data, ammo);
        if (CurrentWeapon < 0)
        {
            SwitchWeapons(weaponID);
        }
    }

    public void AddWeapon(GunData gun)
    {
        int id = (int)gun.WeaponID;
        Weapons[id] = new Weapon(id, gun, gun.curAttr.magazineSize);
        if (CurrentWeapon < 0)
        {
            SwitchWeapons(id);
        }
    }

    public void SwitchWeapons(int weaponID)
    {
        // An unknown ID is ignored, and the weapon in hand stays as it was.
        if (!Weapons.ContainsKey(weaponID))
        {
            return;
        }
        if (CurrentWeapon >= 0 && Weapons.ContainsKey(CurrentWeapon))
        {
            Weapons[CurrentWeapon].ShowWeapon(false);
        }
        CurrentWeapon = weaponID;
        Weapons[weaponID].ShowWeapon(true);
    }

    public Weapon GetCurrentWeapon()
    {
        Weapon weapon;
        // The result is null while CurrentWeapon is -1 or its ID is not in the dictionary.
        Weapons.TryGetValue(CurrentWeapon, out weapon);
        return weapon;
    }

    public void ResetAmmunition(int ammo)
    {
        Weapon weapon = GetCurrentWeapon();
        if (weapon != null)
        {
            weapon.WeaponAmmo = ammo;
        }
    }

    public bool CanChangeWeapon()
    {
        // With one weapon or none this returns false.
        return Weapons.Count > 1;
    }
}
