/// <summary>
/// What a task counts. Each target keeps one counter in TaskMgr.
/// </summary>
public enum TaskTarget
{
    HEADSHOT = 1,
    LIFEFULL_CLEAR = 2,
    ANYTIME_CLEAR = 3,
    ANYTIME_COMPLETED = 4,
    ANYTIME_COMPLETED_SKILL = 5,
    UP_DAN_GRADING = 6,
    ENDLESS_VICTORY = 7,
    MASTER_VICTORY = 8,
    ESCAPE_VICTORY = 9,
    BATTLE_VICTORY = 10,
    DAILY_VICTORY = 11,
}
