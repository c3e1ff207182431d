/// <summary>
/// Row of config table LevelAttr: Level: name, mode (LevelType), level data file, guide, drops, time limit, mission texts and target triggers.
/// </summary>
public class LevelAttr
{
    public const string tableName = "LevelAttr";

    public int id;
    public string name;
    public int levelType;
    public string levelDataName;
    public int guideIndex;
    public string gameDropId;
    public float lifeTimeInS;
    public string mission1explain;
    public string mission2explain;
    public string mission3explain;
    public string levelTrigger;
    public string triggerID;
}
