/// <summary>
/// Which list a task belongs to.
/// </summary>
public enum TaskType
{
    Endless = 0,
    Boss = 1,
    MasterPVP = 2,
    Escape = 3,
    Daily = 4,
    SevenDay = 5,
}
