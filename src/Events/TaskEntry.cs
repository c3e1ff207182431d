/// <summary>
/// One task or achievement: what it counts, how far it must go, what it gives and whether it has
/// been claimed. Progress is read from TaskMgr's counter of the target.
/// </summary>
public class TaskEntry
{
    public int id;
    public TaskType type;
    public TaskTarget target;
    public int goal;
    public string desc = string.Empty;
    public GoodsFactory.GoodsStandard reward;
    public bool isGot;

    public TaskEntry(int id, TaskType type, TaskTarget target, int goal, string desc, GoodsFactory.Types rewardType, int rewardId, int rewardNum)
    {
        this.id = id;
        this.type = type;
        this.target = target;
        this.goal = goal;
        this.desc = desc;
        reward = new GoodsFactory.GoodsStandard();
        reward.GoodsType = rewardType;
        reward.GoodsID = rewardId;
        reward.Number = rewardNum;
    }

    public int Progress
    {
        get { return TaskMgr.Instance.GetTaskTypeDate((int)target); }
    }

    public bool IsFinish
    {
        get { return Progress >= goal; }
    }

    public bool CanGet
    {
        get { return !isGot && IsFinish; }
    }
}
