/// <summary>
/// Weapon type tabs of the storage; the value indexes its type toggles.
/// </summary>
public enum eWeaponType
{
    All = 0,
}
