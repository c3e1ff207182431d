/*
 * Tracks one battle victory condition and keeps isMatched at true once the condition holds. The
 * enemy-kill, kill-count and time-over types are driven by Messenger handlers that Init adds and
 * Uninit removes. The all-enemies-dead and switch-finished types are checked only when
 * CheckConditionMatched is called.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 战斗胜利条件
/// </summary>
public class VictoryCondition
{
    /// <summary>
    /// 条件唯一ID
    /// </summary>
    public VictoryConditionType id;
    /// <summary>
    /// 条件对应的参数列表
    /// </summary>
    public List<string> param;
    private bool isMatched;
    private int killCount;

    public VictoryCondition(string triggerid, List<string> triList)
    {
        if (!string.IsNullOrEmpty(triggerid))
        {
            this.id = (VictoryConditionType)System.Enum.Parse(typeof(VictoryConditionType), triggerid);
            this.param = triList;
        }
    }

    public bool IsMatched
    {
        get
        {
            return isMatched;
        }
        set
        {
            isMatched = value;
        }
    }

    public void Init()
    {
        switch (id)
        {
            case VictoryConditionType.KillApointEnemy:
                Messenger.AddListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", onMSG_ENEMY_DEATH);
                break;
            case VictoryConditionType.TimeOver:
                Messenger.AddListener("MSG_BATTLE_TIMEOVER", onMSG_BATTLE_TIMEOVER);
                break;
            case VictoryConditionType.KillEnemyNumber:
                // killCount goes back to 0 each time Init runs for this type.
                killCount = 0;
                Messenger.AddListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", CalculateEnemyDeath);
                break;
        }
    }

    public void Uninit()
    {
        switch (id)
        {
            case VictoryConditionType.KillApointEnemy:
                Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", onMSG_ENEMY_DEATH);
                break;
            case VictoryConditionType.TimeOver:
                Messenger.RemoveListener("MSG_BATTLE_TIMEOVER", onMSG_BATTLE_TIMEOVER);
                break;
            case VictoryConditionType.KillEnemyNumber:
                Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", CalculateEnemyDeath);
                break;
        }
    }

    /// <summary>
    /// Counts every enemy death, whoever the attacker is. With param[0] set to "10", the tenth
    /// death matches. If the parse fails, enemyNum is 0 and the first death matches.
    /// </summary>
    private void CalculateEnemyDeath(Agent arg1, AgentActionDeath arg2)
    {
        killCount++;
        int enemyNum = 0;
        int.TryParse(param[0], out enemyNum);
        if (killCount >= enemyNum)
        {
            isMatched = true;
        }
    }

    //战斗超时
    private void onMSG_BATTLE_TIMEOVER()
    {
        isMatched = true;
    }

    private void onMSG_ENEMY_DEATH(Agent enemy,AgentActionDeath arg2)
    {
        EnemyAttr enemyAttr = enemy.BlackBoard.ModelData.EAttr;

        int enemyID = 0;
        int.TryParse(param[0], out enemyID);
        // Boss levels match on the enemy's modelId and other levels on its id. Both compare
        // against param[0], which gives 0 when it does not parse.
        if (LevelSys.Instance.GetLevelType() == LevelType.Level_Boss_type)
        {
            if (enemyAttr.modelId == enemyID) IsMatched = true;
        }
        else
        {
            if (enemyAttr.id == enemyID) IsMatched = true;
        }
    }

    /// <summary>
    /// Returns early once matched. KillAllEnemy needs every enemy dead and every batch over.
    /// TriggerFinish needs the switch named by param[0] to exist and be finished.
    /// </summary>
    public void CheckConditionMatched()
    {
        if (isMatched)
        {
            return;
        }
        switch (this.id)
        {
            case VictoryConditionType.KillAllEnemy:
                if (LevelSys.Instance.IsAllEnemyDied() && LevelSys.Instance.IsAllBatchOver())
                {
                    this.isMatched = true;
                }
                break;
            case VictoryConditionType.TriggerFinish:
                BaseSwitch baseSwitch = LevelSwitchMgr.Instance.GetLevelSwitchByID(int.Parse(param[0]));
                if (baseSwitch && baseSwitch.IsFinish())
                {
                    IsMatched = true;
                }
                break;
        }

    }
}
