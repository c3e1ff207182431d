/// <summary>
/// Side-mission kinds of a level (cast from the mission id).
/// </summary>
public enum LevelMissionConditionType
{
    None = 0,
    HealthPercent = 1,
    ComboKillNumber,
    HeadShootNumber,
    KillAppointEnemy,
    WithinTimeSuccess,
    KillAllEnemy,
    UseMedicalKitCount,
    UseGrenadeKillEnemys,
    Success,
    KillEnemyByRegula,
    KillEnemyByExperiment,
    KillEnemyByGravity,
    KillNumEnemy,
    GetBattleItem,
    BackupTask1,
    BackupTask2,
    BackupTask3,
}
