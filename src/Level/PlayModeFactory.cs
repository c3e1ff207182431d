/// <summary>
/// Builds the play mode of a level type with the components that mode runs.
/// </summary>
public class PlayModeFactory
{
    private static PlayModeFactory s_ins;

    public static PlayModeFactory Ins
    {
        get
        {
            if (s_ins == null)
            {
                s_ins = new PlayModeFactory();
            }
            return s_ins;
        }
    }

    public ModeBase CreatePlayMode(eLevelPlayMode mode)
    {
        ModeBase playMode = new ModeBase(mode);
        switch (mode)
        {
            case eLevelPlayMode.Level_Endless_Type:
                // Endless: score, per-wave clearance, wave spawning, drops, kill statistics.
                playMode.AddComponent(new EndlessComp());
                playMode.AddComponent(new EndlessClearanceComp());
                playMode.AddComponent(new EndlessEnemyMgrComp());
                playMode.AddComponent(new BattleDropComp());
                playMode.AddComponent(new BattleStatisComp());
                break;
            case eLevelPlayMode.Level_BossChallenge_Type:
                // Boss challenge: the boss is spawned, the clear is judged by the victory condition,
                // achievements and difficulty are recorded.
                playMode.AddComponent(new CustomVictoryComp());
                playMode.AddComponent(new NormalClearanceComp());
                playMode.AddComponent(new BossBirthComp());
                playMode.AddComponent(new BossAchieveComp());
                playMode.AddComponent(new BattleDropComp());
                break;
            case eLevelPlayMode.Level_Escape_Type:
                // Escape: EscapeComp first, EscapeEnemyComp and BattleDropComp read its IsGuid.
                playMode.AddComponent(new EscapeComp());
                playMode.AddComponent(new EscapeEnemyComp());
                playMode.AddComponent(new BattleDropComp());
                playMode.AddComponent(new BattleStatisComp());
                break;
            case eLevelPlayMode.Level_Melee_type:
                // Melee: every match player in the level, the settlement on the melee clearance,
                // drops.
                playMode.AddComponent(new PVPEnemyMgrComp());
                playMode.AddComponent(new MeleeClearanceComp());
                playMode.AddComponent(new BattleDropComp());
                break;
            case eLevelPlayMode.Level_PVP_Type:
            case eLevelPlayMode.Level_GunKing_type:
            case eLevelPlayMode.Level_Weapon_Master:
            case eLevelPlayMode.Level_Team_Type:
                // The other fights: every match player in the level, settled as a melee match is.
                playMode.AddComponent(new PVPEnemyMgrComp());
                playMode.AddComponent(new MeleeClearanceComp());
                playMode.AddComponent(new BattleDropComp());
                break;
            default:
                // Story levels (normal, field, guard, treasure, boss): victory condition, clearance,
                // level targets, drops and kill statistics.
                playMode.AddComponent(new CustomVictoryComp());
                playMode.AddComponent(new NormalClearanceComp());
                playMode.AddComponent(new LevelTargetComp());
                playMode.AddComponent(new BattleDropComp());
                playMode.AddComponent(new BattleStatisComp());
                break;
        }
        return playMode;
    }
}
