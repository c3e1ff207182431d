/// <summary>
/// Row of config table AccountInfo: Account record (row 1 is the player's account).
/// </summary>
public class AccountInfo
{
    public const string tableName = "AccountInfo";

    public int id;
    public int guide;
}
