/*
 * Tracks boss-challenge progress. Each enemy death updates headshot and clear tasks with the
 * current boss difficulty, spawns boss loot and reports to timed challenges. Clearance raises the
 * stored difficulty and records the highest tier every boss has passed. Player damage messages
 * keep isLifeFull in step with the hero's health. Initialize loads the selected boss's stored
 * record, which every handler reads.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Boss关卡统计相关逻辑处理
/// </summary>
public class BossAchieveComp : ModeCompBase
{
    /// <summary>
    /// Starts true and only changes when the player takes damage.
    /// </summary>
    bool isLifeFull;
    StorageChallengeDataModel bossDataModel;
    StorageChallengeData bossData;

    public override void Initialize()
    {
        base.Initialize();
        m_type = ModeComponentType.COMP_STATISTICS;
        isLifeFull = true;
        bossDataModel = LocalStorageMgr.Instance.GetLocalData<StorageChallengeDataModel>(GoodsFactory.Types.TFire_ChallengeData);
        bossData = bossDataModel.GetLocalData(UIBossChallengeMgr.Instance.curBossId);

        Messenger.AddListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", AddKillNum);
        Messenger.AddListener<bool>("MSG_LEVEL_CLEARANCE", OnClearance);
        Messenger.AddListener<Agent, AgentActionInjury>("MSG_PLAYER_DAMAGE", ProccessHealthPercent);

    }

    public override void Uninitialize()
    {
        base.Uninitialize();
        Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", AddKillNum);
        Messenger.RemoveListener<bool>("MSG_LEVEL_CLEARANCE", OnClearance);
        Messenger.RemoveListener<Agent, AgentActionInjury>("MSG_PLAYER_DAMAGE", ProccessHealthPercent);
    }

    private void AddKillNum(Agent dead, AgentActionDeath actionDeath)
    {
        if (actionDeath.BodyPart == BodyPart.Head)
        {
            TaskMgr.Instance.AddMissionTypeDate((int)TaskTarget.HEADSHOT, 1);
        }

        // Task values only ever rise: a higher difficulty replaces the stored one, never a lower
        // one.
        if (isLifeFull)
            if (bossData.Difficulty > TaskMgr.Instance.GetTaskTypeDate((int)TaskTarget.LIFEFULL_CLEAR))
                TaskMgr.Instance.SetMissionTypeDate((int)TaskTarget.LIFEFULL_CLEAR, bossData.Difficulty);

        if (bossData.Difficulty > TaskMgr.Instance.GetTaskTypeDate((int)TaskTarget.ANYTIME_CLEAR))
            TaskMgr.Instance.SetMissionTypeDate((int)TaskTarget.ANYTIME_CLEAR, bossData.Difficulty);

        // Only enemies flagged boss == 1 produce loot.
        if (dead.BlackBoard.ModelData.EAttr.boss == 1)
        {
            GetDropItem(dead);
        }

        OperateCenter.Instance.AddChallengeSaveMissionComplate(OperateCenter.Instance.TimedChallengeActiveId, 1, tf.EnmActiveType.EnmActiveTypeTimedChallengeKill);
        if (actionDeath.BodyPart == BodyPart.Head)
        {
            OperateCenter.Instance.AddChallengeSaveMissionComplate(OperateCenter.Instance.TimedChallengeActiveId, 1, tf.EnmActiveType.EnmActiveTypeTimedChallengeHeadshot);
            ActiveLimitMag.Instance.Add();
        }
    }

    /// <summary>
    /// 获取掉落物
    /// </summary>
    public void GetDropItem(Agent dead)
    {
        EnemyAttr enemyAttr = dead.BlackBoard.ModelData.EAttr;
        DropMgr.DropItem drop = DropMgr.GetDrop(enemyAttr.dropId);
        GoodsFactory.GoodsStandard goods = new GoodsFactory.GoodsStandard();
        goods.GoodsID = drop.UniqueID;
        goods.GoodsType = drop.type;
        goods.Number = drop.Count;

        // The loot is broadcast rather than added here, leaving the handling to listeners.
        Messenger.Broadcast<GoodsFactory.GoodsStandard>("MSG_LEVEL_ENEMY_DROP", goods);
    }

    /// <summary>
    /// 过关
    /// </summary>
    void OnClearance(bool isSuccess)
    {
        if (isSuccess)
        {
            TaskMgr.Instance.AddMissionTypeDate((int)TaskTarget.ANYTIME_COMPLETED, 1);

            // Difficulty stops at 10: from 9 it becomes 10 and is saved; at 10 it stays.
            if (bossData.Difficulty < 10)
            {
                ++bossData.Difficulty;
                bossData.Save();
            }
        }

        int maxModeCount = GetAllDiffComplete();
        if (maxModeCount > TaskMgr.Instance.GetTaskTypeDate((int)TaskTarget.ANYTIME_COMPLETED_SKILL))
        {
            TaskMgr.Instance.SetMissionTypeDate((int)TaskTarget.ANYTIME_COMPLETED_SKILL, maxModeCount);
        }
    }

    private void ProccessHealthPercent(Agent agent, AgentActionInjury actionInjury)
    {
        LevelSys levelSys = LevelSys.Instance;
        Agent hero = levelSys.GetHero();
        if (null == hero) return;
        AgentBlackBoard ownerBlackBoard = hero.BlackBoard;

        // The life stays full only if health equals max health exactly; any loss clears the flag.
        if (ownerBlackBoard.Health / ownerBlackBoard.BaseSetup.MaxHealth == 1)
            isLifeFull = true;
        else
            isLifeFull = false;
    }

    /// <summary>
    /// 计算出所有Boss都已完成的最高挑战难度
    /// </summary>
    int GetAllDiffComplete()
    {
        // A tier i counts only if the first four bosses in list order all have stored Difficulty
        // above i; the scan stops at the first tier that fails. With difficulties 3, 5, 4, 6:
        // tiers 1 and 2 pass, tier 3 fails on the first boss, so the result is 2.
        List<int> bossIds = GetBossList();
        int allComplete = 0;

        for (int i = 1; i <= 10; i++)
        {
            int count = 0;
            for (int j = 0; j < bossIds.Count; j++)
            {
                if (i < bossDataModel.GetLocalData(bossIds[j]).Difficulty)
                {
                    ++count;
                }
                else
                    break;
            }

            if (count == 4)
            {
                allComplete = i;
            }
            else
                break;
        }

        return allComplete;
    }

    /// <summary>
    /// 获取所有Boss关卡的ID
    /// </summary>
    /// <returns></returns>
    List<int> GetBossList()
    {
        // Collects every level of boss-challenge type, in database order.
        List<LevelAttr> levelInfo = DataCenter.Instance.LevelAttrDB.GetAllList();

        List<int> bossIds = new List<int>();

        for (int i = 0; i < levelInfo.Count; i++)
        {
            if (levelInfo[i].levelType == (int)LevelType.Level_BossChallenge_Type)
            {
                bossIds.Add(levelInfo[i].id);
            }
        }

        return bossIds;
    }
}
