/// <summary>
/// The attributes of one gun at one level and quality grade, as GunData works them out: battle
/// values and the costs of the next advance.
/// </summary>
public class GunAttr
{
    public int firePower;
    public int magazineSize;
    public float fireRate;
    public float reloadSpeed;
    public float crit;
    public float diffuseRatio;

    /// <summary>Cost id (Cost table) of the items spent to advance one quality grade.</summary>
    public int weaponQualityCostNum;
    /// <summary>Gold spent with the items to advance one quality grade.</summary>
    public int GoldCost;
    /// <summary>Diamonds that pay for an advance instead of gold.</summary>
    public int DiamondCost;
}
