/// <summary>
/// Numbers of the weapon table: corner badge (WeaponConfig.attr) and gun type (WeaponConfig.weaponType).
/// </summary>
public class GunConsistDefine
{
    public enum GunCornerBack
    {
        BJ = 1,
        GB = 2,
        CN = 3,
        MN = 4,
        JM = 5,
    }

    public enum GunType
    {
        Pistol = 1,
        MachineGun = 2,
        Rifle = 3,
        ShotGun = 4,
    }
}
