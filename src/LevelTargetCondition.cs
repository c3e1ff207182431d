/*
 * Decides when a guidance condition is met and then keeps isMatched at true. For the event types
 * (a named enemy killed, a given wave over, battle time over), Messenger handlers set the flag;
 * Init adds these handlers and Uninit removes them. The polled types, all enemies dead and a level
 * switch finished, are tested only when CheckConditionMatched is called. Apart from the IsMatched
 * setter, nothing here clears the flag.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 指引条件
/// </summary>
public class LevelTargetCondition
{
    /// <summary>
    /// 条件唯一ID
    /// </summary>
    public LevelTargetConditionType id;
    /// <summary>
    /// 条件对应的参数列表
    /// </summary>
    public List<string> param;
    private bool isMatched;
    public LevelTargetCondition(string triggerid, List<string> triList)
    {
        // An empty or null triggerid leaves id at the enum's default value and param at null.
        if (!string.IsNullOrEmpty(triggerid))
        {
            this.id = (LevelTargetConditionType)System.Enum.Parse(typeof(LevelTargetConditionType), triggerid);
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

    /// <summary>
    /// Only the three event types subscribe here. KillAllEnemy and TriggerFinish depend on
    /// CheckConditionMatched instead.
    /// </summary>
    public void Init()
    {
        switch (id)
        {
            case LevelTargetConditionType.KillApointEnemy:
                Messenger.AddListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", onMSG_ENEMY_DEATH);
                break;
            case LevelTargetConditionType.KillWaveEnemy://完成指定波次的敌人
                Messenger.AddListener<int, int>("MSG_LEVEL_BATCH_OVER", onWaveOver);
                break;
            case LevelTargetConditionType.TimeOver:
                Messenger.AddListener("MSG_BATTLE_TIMEOVER", onMSG_BATTLE_TIMEOVER);
                break;
        }
    }

    public void Uninit()
    {
        switch (id)
        {
            case LevelTargetConditionType.KillApointEnemy:
                Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", onMSG_ENEMY_DEATH);
                break;
            case LevelTargetConditionType.KillWaveEnemy:
                Messenger.RemoveListener<int, int>("MSG_LEVEL_BATCH_OVER", onWaveOver);
                break;
            case LevelTargetConditionType.TimeOver:
                Messenger.RemoveListener("MSG_BATTLE_TIMEOVER", onMSG_BATTLE_TIMEOVER);
                break;
        }
    }

    /// <summary>
    /// param[0] holds the wave number, and a failed parse gives 0. The first int argument is
    /// ignored.
    /// </summary>
    private void onWaveOver(int arg1, int wave)
    {
        int waveNum = 0;
        int.TryParse(param[0], out waveNum);
        if (wave == waveNum)
        {
            isMatched = true;
        }
    }

    //战斗超时
    private void onMSG_BATTLE_TIMEOVER()
    {
        isMatched = true;
    }

    /// <summary>
    /// param[0] is parsed with int.Parse on every enemy death, so a value that is not a number
    /// throws here.
    /// </summary>
    private void onMSG_ENEMY_DEATH(Agent enemy, AgentActionDeath arg2)
    {
        EnemyAttr enemyAttr = enemy.BlackBoard.ModelData.EAttr;
        if (enemyAttr.id == int.Parse(param[0]))
            IsMatched = true;

    }

    /// <summary>
    /// Returns at once when already matched, so the level queries below stop after the first
    /// success.
    /// </summary>
    public void CheckConditionMatched()
    {
        if (isMatched)
        {
            return;
        }
        switch (this.id)
        {
            case LevelTargetConditionType.KillAllEnemy:
                if (LevelSys.Instance.IsAllEnemyDied()&&LevelSys.Instance.IsAllBatchOver())
                {
                    this.isMatched = true;
                }
                break;
            case LevelTargetConditionType.TriggerFinish:
                // param[0] is the switch id. If the switch is missing or not finished, the
                // condition stays unmatched.
                BaseSwitch baseSwitch = LevelSwitchMgr.Instance.GetLevelSwitchByID(int.Parse(param[0]));
                if (baseSwitch != null && baseSwitch.IsFinish())
                {
                    IsMatched = true;
                }
                break;
        }

    }
}
