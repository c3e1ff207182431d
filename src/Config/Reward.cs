/// <summary>
/// Row of config table Reward: Up to four goods (type, id, count) granted together; a reward id names one row.
/// </summary>
public class Reward
{
    public const string tableName = "Reward";

    public int id;
    public int type1;
    public int id1;
    public int num1;
    public int type2;
    public int id2;
    public int num2;
    public int type3;
    public int id3;
    public int num3;
    public int type4;
    public int id4;
    public int num4;
}
