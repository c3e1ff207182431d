/// <summary>
/// Row of config table PVPGradReward: PVP season award of a grade: lower score bound and reward id.
/// </summary>
public class PVPGradReward
{
    public const string tableName = "PVPGradReward";

    public int id;
    public int pointDown;
    public int reward;
    public string gradName;
    public string gradIcon;
}
