/// <summary>
/// Row of config table GameplayDrop: Battle drop entry: goods type and ids (comma list), weight, cap, drop kind (type1), lifetime and pick-up switch.
/// </summary>
public class GameplayDrop
{
    public const string tableName = "GameplayDrop";

    public int id;
    public int type;
    public int type1;
    public string id1;
    public int maxNum;
    public int probability;
    public float time;
    public int exist;
}
