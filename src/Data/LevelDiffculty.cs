/// <summary>
/// Difficulty of a story level.
/// </summary>
public enum LevelDiffculty
{
    Level_Normal = 1,
}
