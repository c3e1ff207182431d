/*
 * Spawns the boss for a boss-challenge level. Initialize reads the selected boss's stored record
 * and queries the challenge config row whose bossType is its LevelID and subType its Difficulty.
 * It takes the first row, then creates that enemy at the level's first spare point with the
 * configured gun.
 */
using UnityEngine;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Boss战场处理
/// </summary>
public class BossBirthComp : ModeCompBase
{
    LevelAttr curAttr;
    TimeElapse elapse;
    NormalAttr birthPoint;
    LevelDataInfo levelDataInfo;
    StorageChallengeDataModel challengeDataModel;
    StorageChallengeData bossData;//当前boss状态
    BossChallengeConfig curBoss;

    public override void Initialize()
    {
        base.Initialize();

        m_type = ModeComponentType.COMP_BOSS;
        curAttr = LevelSys.Instance.GetCurLevelAttr();
        elapse = new TimeElapse();
        levelDataInfo = LevelBatchDataCenter.CreateLevelObjectWithFile(curAttr.levelDataName);

        challengeDataModel = LocalStorageMgr.Instance.GetLocalData<StorageChallengeDataModel>(GoodsFactory.Types.TFire_ChallengeData);
        bossData = challengeDataModel.GetLocalData(UIBossChallengeMgr.Instance.curBossId);
        string sql = LuaInterface.StringBuilderCache.GetStringAndRelease(LuaInterface.StringBuilderCache.Acquire(256).Append("select * from ").Append(BossChallengeConfig.tableName)
            .Append(" where bossType = ").Append(bossData.LevelID)
            .Append(" and subType = ").Append(bossData.Difficulty));
        // Indexing the first result throws if no config row matches.
        curBoss = DataCenter.Instance.BossChallengeConfigDB.Query(sql)[0];
        GenerateBirthPos();
        GenerateBoss();
    }

    public override void Uninitialize()
    {
        base.Uninitialize();

        // The timer is ended and dropped so teardown can run more than once.
        if (elapse != null)
        {
            elapse.End();
            elapse = null;
        }
    }


    private void GenerateBirthPos()
    {
        // The spawn point is only set when level data and its birth entry exist.
        if (levelDataInfo != null && levelDataInfo.birth != null)
        {
            birthPoint = levelDataInfo.sparePoints[0];
        }
    }

    private void GenerateBoss()
    {
        Agent boss = LevelSys.Instance.CreateEnemy(curBoss.enemyId, birthPoint.Position,curBoss.iconName);
        // The boss's weapon is swapped right after creation to the configured gun.
        LevelSys.Instance.SwitchAgentGun(boss, curBoss.gunId);
    }
}
