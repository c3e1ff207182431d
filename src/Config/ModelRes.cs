/// <summary>
/// Row of config table ModelRes: Model resources: the PVP portrait.
/// </summary>
public class ModelRes
{
    public const string tableName = "ModelRes";

    public int id;
    public string pic_pvp;
}
