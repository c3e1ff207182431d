/// <summary>
/// Row of config table CommonConfig: Common game parameters; row 1 param1 is the endless-mode relive cap.
/// </summary>
public class CommonConfig
{
    public const string tableName = "CommonConfig";

    public int id;
    public string param1;
}
