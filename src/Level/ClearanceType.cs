/// <summary>
/// Who won a melee/escape round (statistics).
/// </summary>
public enum ClearanceType
{
    PlayerVictory = 0,
    EnemyVictory = 1,
}
