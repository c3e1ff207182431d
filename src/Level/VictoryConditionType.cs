/// <summary>
/// Victory condition kinds; the names are the strings in the level data (Enum.Parse).
/// </summary>
public enum VictoryConditionType
{
    None = 0,
    KillApointEnemy,
    TimeOver,
    KillEnemyNumber,
    KillAllEnemy,
    TriggerFinish,
}
