/// <summary>
/// Row of config table PVPGrad: PVP grade by score range (pointUp -1 = no upper bound).
/// </summary>
public class PVPGrad
{
    public const string tableName = "PVPGrad";

    public int id;
    public int pointDown;
    public int pointUp;
    public string gradName;
    public string gradIcon;
}
