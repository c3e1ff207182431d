/// <summary>
/// Row of config table HonorShop: Honour-shop entry shown by UIHonorShop.
/// </summary>
public class HonorShop
{
    public const string tableName = "HonorShop";

    public int id;
    public int goodsType;
    public string name;
    public string pic;
    public string objectFrame;
}
