using System;
using System.Collections.Generic;

/// <summary>
/// One scripted level target of a level's data: a trigger (LevelTargetConditionType name) and the
/// behaviour (TargetBehaviorType name) it runs.
/// </summary>
[Serializable]
public class LevelTargetInfo
{
    public string triggerType;
    public List<string> triggerParam;
    public string behaviorType;
    public List<string> behaviorParam;
}
