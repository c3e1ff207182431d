/// <summary>
/// Play mode of a level; same numbers as LevelType (LevelAttr.levelType).
/// </summary>
public enum eLevelPlayMode
{
    /// <summary>
    /// Because each value is cast from LevelType, an int levelType read from the level data can be
    /// cast straight to this enum, and PlayModeFactory picks components by it.
    /// </summary>
    Level_Field_Type = (int)LevelType.Level_Field_Type,
    Level_Normal_Type = (int)LevelType.Level_Normal_Type,
    Level_Endless_Type = (int)LevelType.Level_Endless_Type,
    Level_Guard_Type = (int)LevelType.Level_Guard_Type,
    Level_PVP_Type = (int)LevelType.Level_PVP_Type,
    Level_Treasure_Type = (int)LevelType.Level_Treasure_Type,
    Level_Melee_type = (int)LevelType.Level_Melee_type,
    Level_Boss_type = (int)LevelType.Level_Boss_type,
    Level_BossChallenge_Type = (int)LevelType.Level_BossChallenge_Type,
    Level_GunKing_type = (int)LevelType.Level_GunKing_type,
    Level_Weapon_Master = (int)LevelType.Level_Weapon_Master,
    Level_Team_Type = (int)LevelType.Level_Team_Type,
    /// <summary>
    /// In PlayModeFactory, escape mode adds EscapeComp before the enemy and drop components.
    /// </summary>
    Level_Escape_Type = (int)LevelType.Level_Escape_Type,
}
