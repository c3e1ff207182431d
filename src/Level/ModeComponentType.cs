/// <summary>
/// Slot of a play-mode component; ModeBase.GetComponent looks components up by it.
/// </summary>
public enum ModeComponentType
{
    COMP_NONE = 0,
    COMP_CLEARANCE,
    COMP_ENEMYMGR,
    COMP_ENDLESS,
    COMP_BATTLEFIELD_DROP,
    COMP_STATISTICS,
    COMP_BOSS,
    COMP_ESCAPE,
    COMP_ESCAPE_ENEMY,
    COMP_VICTORY,
    COMP_TARGET,
}
