/// <summary>
/// Level-target trigger kinds; the names are the strings in the level data (Enum.Parse). 0 = no trigger.
/// </summary>
public enum LevelTargetConditionType
{
    None = 0,
    KillApointEnemy,
    KillWaveEnemy,
    KillAllEnemy,
    TriggerFinish,
    TimeOver,
}
