/// <summary>
/// Row of config table WeaponDataEnemy: Gun of an enemy or robot.
/// </summary>
public class WeaponDataEnemy
{
    public const string tableName = "WeaponDataEnemy";

    public int id;
}
