/// <summary>
/// Row of config table Exchange: Exchange-shop entry: item bought, its cap, the cost id paid and the reward id granted.
/// </summary>
public class Exchange
{
    public const string tableName = "Exchange";

    public int id;
    public int itemId;
    public int maxNum;
    public int cost;
    public int reward;
}
