/// <summary>
/// One gun: its weapon row, level, quality and quality grade, and the attributes worked out from
/// them (now, at the next level, at full level and grade). A new GunData with no Init is an empty
/// slot: UniqueID 0 and no WeaponConfig.
/// </summary>
public class GunData : ActorDataComp
{
    private const int MaxLevel = 40;
    private const int MaxQualityGrade = 5;
    //升阶材料: Cost 表 id = 60000 + 当前阶
    private const int QualityCostBase = 60000;

    public int UniqueID;
    public int WeaponID;
    public int WeaponLv;
    public int WeaponMaxLv;
    public int WeaponQuality;
    public int WeaponQualityGrade;
    public int WeaponMaxQualityGrade;

    public WeaponConfig WeaponConfig;

    //升一级的金币
    public int LevelUpCostNum;
    public int curCombatPower;
    public GunAttr curAttr;
    public GunAttr nextAttr;
    public GunAttr maxAttr;

    //战斗中弹夹里的子弹
    public int AmmoInClip;

    public void Init(int weaponID, int level, int quality, int qualityGrade)
    {
        WeaponID = weaponID;
        WeaponConfig = DataCenter.Instance.WeaponConfigDB[weaponID];
        WeaponLv = level;
        WeaponMaxLv = MaxLevel;
        WeaponQuality = quality;
        WeaponQualityGrade = qualityGrade;
        WeaponMaxQualityGrade = MaxQualityGrade;
        RefreshAttr();
    }

    /// <summary>
    /// A gun of an enemy or robot: the weapon at the given level, with the row's own quality.
    /// </summary>
    public void EnemyInit(int weaponID, int level)
    {
        WeaponConfig config = DataCenter.Instance.WeaponConfigDB[weaponID];
        Init(weaponID, level, config.weaponOrder, config.weaponQuality);
    }

    /// <summary>
    /// Back to the state before a battle: a full clip.
    /// </summary>
    public void Reset()
    {
        AmmoInClip = curAttr.magazineSize;
    }

    private void RefreshAttr()
    {
        curAttr = CreateAttr(WeaponLv, WeaponQualityGrade);
        nextAttr = CreateAttr(WeaponLv + 1, WeaponQualityGrade);
        maxAttr = CreateAttr(WeaponMaxLv, WeaponMaxQualityGrade);
        curCombatPower = GetCombatPower(curAttr);
        LevelUpCostNum = 100 * WeaponLv * (WeaponConfig.weaponOrder + 1);
        AmmoInClip = curAttr.magazineSize;
    }

    /// <summary>
    /// Attributes at a level and quality grade: the gun type gives the base, the rank (weaponOrder)
    /// raises the damage, each level adds 5% damage and each grade 20% damage, 2 rounds and 2% crit.
    /// </summary>
    private GunAttr CreateAttr(int level, int grade)
    {
        GunAttr attr = new GunAttr();
        int basePower;
        int baseMagazine;
        float fireRate;
        float diffuse;
        switch ((GunConsistDefine.GunType)WeaponConfig.weaponType)
        {
            case GunConsistDefine.GunType.Pistol:
                basePower = 40; baseMagazine = 12; fireRate = 3f; diffuse = 0.3f;
                break;
            case GunConsistDefine.GunType.MachineGun:
                basePower = 25; baseMagazine = 100; fireRate = 10f; diffuse = 0.6f;
                break;
            case GunConsistDefine.GunType.Rifle:
                basePower = 35; baseMagazine = 30; fireRate = 6f; diffuse = 0.4f;
                break;
            case GunConsistDefine.GunType.ShotGun:
                basePower = 90; baseMagazine = 8; fireRate = 1.5f; diffuse = 0.8f;
                break;
            default:
                basePower = 100; baseMagazine = 1; fireRate = 1f; diffuse = 0f;
                break;
        }
        basePower += 10 * WeaponConfig.weaponOrder;
        attr.firePower = basePower * (100 + 5 * (level - 1) + 20 * (grade - 1)) / 100;
        attr.magazineSize = baseMagazine + 2 * (grade - 1);
        attr.fireRate = fireRate;
        attr.reloadSpeed = WeaponConfig.reloadTime;
        attr.crit = 0.02f * grade;
        attr.diffuseRatio = diffuse;
        attr.weaponQualityCostNum = QualityCostBase + grade;
        attr.GoldCost = 1000 * grade;
        attr.DiamondCost = 50 * grade;
        return attr;
    }

    private static int GetCombatPower(GunAttr attr)
    {
        return (int)(attr.firePower * attr.fireRate * (1f + attr.crit)) + attr.magazineSize;
    }
}
