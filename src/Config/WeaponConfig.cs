/// <summary>
/// Row of config table WeaponConfig: Gun config.
/// </summary>
public class WeaponConfig
{
    public const string tableName = "WeaponConfig";

    public int id;
    public string weaponName;
    public string typeName;
    /// <summary>
    /// Read by GunData as GunConsistDefine.GunType; values outside 1–4 fall to a 100-damage,
    /// one-round default.
    /// </summary>
    public int weaponType;
    public int attr;
    /// <summary>
    /// Adds 10 base damage per step; level-up gold is 100 × level × (weaponOrder + 1).
    /// </summary>
    public int weaponOrder;
    public int weaponQuality;
    public int weaponPieces;
    public int goodsId;
    public int pushGift;
    public int notSale;
    public string notSaleDes;
    public string weaponIntroduce;
    public string weaponModel;
    public string weaponPic;
    public float uiCameraX;
    public float uiCameraY;
    public float reloadTime;
    public int reloadSize;
}
