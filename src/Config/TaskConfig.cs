/// <summary>
/// Row of config table TaskConfig: a task or achievement of TaskMgr: its list (TaskType), what it counts (TaskTarget),
/// how far, its text and the goods it gives.
/// </summary>
public class TaskConfig
{
    public const string tableName = "TaskConfig";

    public int id;
    public int type;
    public int target;
    public int goal;
    public string desc;
    public int rewardType;
    public int rewardId;
    public int rewardNum;
}
