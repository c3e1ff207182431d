/// <summary>
/// Row of config table PlayerAttr: Hero (role) config.
/// </summary>
public class PlayerAttr
{
    public const string tableName = "PlayerAttr";

    public int id;
    public string heroName;
    public int heroModel;
    public int heroHp;
    public int hpExtra;
    public int goods_id;
    public string pic;
    public string pic_pvp;
    public string pic_dikuang;
}
