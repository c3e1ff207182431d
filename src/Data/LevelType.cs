/// <summary>
/// Mode of a level; the number is LevelAttr.levelType and the ModeRule id.
/// </summary>
public enum LevelType
{
    Level_Field_Type = 0,
    Level_Normal_Type = 1,          //剧情
    Level_Endless_Type = 2,         //无尽
    Level_Guard_Type = 3,           //护送
    Level_PVP_Type = 4,
    Level_Treasure_Type = 5,        //夺宝
    Level_Melee_type = 6,           //近战/乱斗
    Level_Boss_type = 7,            //首领挑战
    Level_BossChallenge_Type = 7,   //首领挑战 (same mode as Level_Boss_type)
    Level_GunKing_type = 8,
    Level_Weapon_Master = 9,
    Level_Team_Type = 10,
    Level_Escape_Type = 11,         //突围
}
