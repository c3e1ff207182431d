/// <summary>
/// Row of config table WeaponInitial: The guns of the catalogue (all guns the player can own).
/// </summary>
public class WeaponInitial
{
    public const string tableName = "WeaponInitial";

    public int id;
    public int weaponId;
}
