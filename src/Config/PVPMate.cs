/// <summary>
/// Row of config table PVPMate: Robot match settings: score, hp, damage and level ranges, AI ids and weighted gun / model lists.
/// </summary>
public class PVPMate
{
    public const string tableName = "PVPMate";

    public int id;
    public int pointDowm;
    public int pointUp;
    public int pointDownAi;
    public int pointUpAi;
    public int hpDown;
    public int hpUp;
    public int damageDowm;
    public int damageUp;
    public int lvDowm;
    public int lvUp;
    public string aiId;
    public string gun;
    public string rolePolice;
    public string roleBandit;
}
