/// <summary>
/// Row of config table DropConfig: Up to five goods (type, id, count) of an activity drop.
/// </summary>
public class DropConfig
{
    public const string tableName = "DropConfig";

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
    public int type5;
    public int id5;
    public int num5;
}
