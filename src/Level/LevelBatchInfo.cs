using System;

/// <summary>
/// One enemy batch (wave) of a level's data: the batch after it spawns when all of it is dead.
/// </summary>
[Serializable]
public class LevelBatchInfo
{
    public LevelMonsterInfo[] monsters;
}
