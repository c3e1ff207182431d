using System;

/// <summary>
/// One side mission of a level's data: LevelMissionConditionType id and the number to reach.
/// </summary>
[Serializable]
public class LevelMissionInfo
{
    public int id;
    public string finishNum;
}
