/*
 * Counts kills and headshots from enemy death messages, and reports each kill, plus each headshot
 * separately, to the timed-challenge progress.
 */
using UnityEngine;

/// <summary>
/// 战场统计相关逻辑处理：杀敌数、爆头数
/// </summary>
public class BattleStatisComp : ModeCompBase
{
    /// <summary>
    /// 杀敌数
    /// </summary>
    int KillEnemyCount = 0;

    /// <summary>
    /// 爆头数
    /// </summary>
    int HeadShotCount = 0;

    public override void Initialize()
    {
        base.Initialize();

        m_type = ModeComponentType.COMP_STATISTICS;
        KillEnemyCount = 0;
        HeadShotCount = 0;

        Messenger.AddListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", OnEnemyDeath);
    }

    public override void Uninitialize()
    {
        Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", OnEnemyDeath);
    }

    void OnEnemyDeath(Agent dead, AgentActionDeath actionDeath)
    {
        ++KillEnemyCount;
        // The count rises only when the killing hit struck the head; the pre-increment stores the
        // new value.
        HeadShotCount = actionDeath.BodyPart == BodyPart.Head? ++HeadShotCount: HeadShotCount;
        OperateCenter.Instance.AddChallengeSaveMissionComplate(OperateCenter.Instance.TimedChallengeActiveId, 1, tf.EnmActiveType.EnmActiveTypeTimedChallengeKill);
        if (actionDeath.BodyPart == BodyPart.Head)
        {
            OperateCenter.Instance.AddChallengeSaveMissionComplate(OperateCenter.Instance.TimedChallengeActiveId, 1, tf.EnmActiveType.EnmActiveTypeTimedChallengeHeadshot);
            // Called once per headshot, after the challenge report.
            ActiveLimitMag.Instance.Add();
        }
    }
}
