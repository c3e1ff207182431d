/// <summary>
/// Main kinds of weapon (WeaponConfig.weaponType); same numbers as GunMgr.GunType.
/// </summary>
public enum MainWeaponType
{
    Regular = 1,
    Gravity = 2,
    Experimental = 3,
    Sniper = 4,
    Grenade = 99,
}
