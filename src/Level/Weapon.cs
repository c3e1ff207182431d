/// <summary>
/// One weapon an agent carries: its gun data, ammo in the magazine and damage.
/// </summary>
public class Weapon
{
    public int WeaponID;
    public GunData GunData;
    public int MaxAmmoInWeapon;
    public int Damage;
    public bool Visible;

    /// <summary>
    /// Rounds in the magazine, kept in the gun data's AmmoInClip, which the battle screen shows.
    /// </summary>
    public int WeaponAmmo
    {
        get { return GunData.AmmoInClip; }
        set { GunData.AmmoInClip = value; }
    }

    public Weapon(int weaponID, GunData gunData, int maxAmmo)
    {
        WeaponID = weaponID;
        GunData = gunData;
        MaxAmmoInWeapon = maxAmmo;
        WeaponAmmo = maxAmmo;
    }

    public void ShowWeapon(bool show)
    {
        Visible = show;
    }

    public void SetDamage(int damage)
    {
        Damage = damage;
    }
}
