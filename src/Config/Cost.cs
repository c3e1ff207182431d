/// <summary>
/// Row of config table Cost: A price made of up to two goods (GoodsFactory.Types, goods id, count); a cost id names one row.
/// </summary>
public class Cost
{
    public const string tableName = "Cost";

    public int id;
    public int type1;
    public int id1;
    public int num1;
    public int type2;
    public int id2;
    public int num2;
}
