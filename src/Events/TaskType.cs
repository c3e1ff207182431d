/// <summary>
/// Which list a task belongs to. Master is the name the PVP lobby uses for MasterPVP.
/// </summary>
public enum TaskType
{
    Endless = 0,
    Boss = 1,
    MasterPVP = 2,
    Master = 2,
    Escape = 3,
    Daily = 4,
    SevenDay = 5,
}
