/// <summary>
/// Row of config table GuideAttr: One sub-step of the new-player guide.
/// </summary>
public class GuideAttr
{
    public const string tableName = "GuideAttr";

    public int id;
    public int guideStep;
    public int guideSubStep;
    public string actionType;
    public string actionParam;
    public string preActionType;
    public string preActionParam;
    public string postActionType;
    public string postActionParam;
    public int save;
    public string voice;
    public int maskType;
    public int angle;
}
