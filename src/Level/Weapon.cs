/// <summary>
/// One weapon an agent carries: its gun data, ammo in the magazine and damage.
/// </summary>
public class Weapon
{
    public int WeaponID;
    public GunData GunData;
    public int MaxAmmoInWeapon;
    public int WeaponAmmo;
    public int Damage;
    public bool Visible;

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
