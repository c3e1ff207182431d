/// <summary>
/// Side of an agent. None (0) is neutral: not counted as an enemy.
/// </summary>
public enum TeamType
{
    None = 0,
    Good = 1,
    Bad = 2,
}
