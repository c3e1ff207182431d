/// <summary>
/// The kind of reward action screen LevelRewardActionMgr opens.
/// </summary>
public enum ActionType
{
    LevelAction,
}
