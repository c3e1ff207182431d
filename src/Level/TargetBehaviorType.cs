/// <summary>
/// Level-target behaviours; the names are the strings in the level data (Enum.Parse).
/// </summary>
public enum TargetBehaviorType
{
    ShowFrameTip,
    DelayHideFrame,
    DelayHideFrameTip,
    ShowNoFrameTip,
    DelayHideNoFrameTip,
    ShowDialogue,
    ShowTargetFinish,
    DelayHideTargetFinish,
}
