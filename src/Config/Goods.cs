/// <summary>
/// Row of config table Goods: Goods for sale: price and its currency unit (Goods.UnitType / AssetsType).
/// </summary>
public class Goods
{
    public const string tableName = "Goods";

    public enum UnitType
    {
        Diamond = 1,
        GrassIce = 2,
        Money = 8,
    }

    public int id;
    public int unit;
    public float price;
}
