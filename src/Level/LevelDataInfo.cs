using System;
using System.Collections.Generic;

/// <summary>
/// Data of one level, read from the JSON file LocalConfig/SubLevelData/&lt;LevelAttr.levelDataName&gt;:
/// the scene, the hero's birth point, spare (respawn) points, airdrop points, enemy batches,
/// switches, the victory condition, level targets and side missions.
/// </summary>
[Serializable]
public class LevelDataInfo
{
    public string SceneName;
    public NormalAttr birth;
    public NormalAttr[] sparePoints;
    public NormalAttr[] randomBoxs;
    public LevelBatchInfo[] batches;
    public LevelSwitchInfo[] switches;
    public string victoryType;
    public List<string> victoryParam;
    public LevelTargetInfo[] targets;
    public LevelMissionInfo[] missions;
}
