/// <summary>
/// Row of config table TipsData: Loading tip text.
/// </summary>
public class TipsData
{
    public const string tableName = "TipsData";

    public int id;
    public string content;
}
