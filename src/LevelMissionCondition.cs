/*
 * Tracks progress on one level mission. The constructor fixes the condition type and its target,
 * Init subscribes only the Messenger handlers for that type, and those handlers update number as
 * battle events arrive. Most handlers compare number with finishNumber, but some types use the
 * fields differently: HealthPercent stores 1 or 0, KillAppointEnemy stores the killed enemy's id,
 * and the backup tasks copy whatever value their message sends. ComboKillNumber also needs Update
 * to be called every frame, so that a streak which has ended is written into number. UnInit has to
 * run with the same conditionID to remove the handlers that Init added.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class LevelMissionCondition
{
    public LevelMissionConditionType conditionID;
    public ObscuredFloat number; //当前任务数
    public ObscuredFloat finishNumber;//任务完成数

    /// <summary>
    /// tempCombo counts the kills in the open streak, ComboTime is the Time.time at which that
    /// streak lapses, and IsCombo records whether a streak is open.
    /// </summary>
    private ObscuredInt tempCombo;
    private ObscuredFloat ComboTime;

    private bool IsCombo = false;

    /// <summary>
    /// finishNum goes through float.Parse, so a string that is not a number throws here and no
    /// condition is built.
    /// </summary>
    public LevelMissionCondition(int id, ObscuredString finishNum)
    {
        this.conditionID = (LevelMissionConditionType)id;
        this.number = 0;
        this.finishNumber = float.Parse(finishNum);
    }

    /// <summary>
    /// Call this once before battle events start. Each case adds handlers for its own type only,
    /// and a type that is not listed subscribes to nothing.
    /// </summary>
    public void Init()
    {
        switch (this.conditionID)
        {
            case LevelMissionConditionType.HealthPercent:
                // HealthPercent starts as met (1). It changes only when damage, a battle item or a
                // revive makes the code recompute the hero's health ratio.
                this.number = 1;
                Messenger.AddListener<Agent, AgentActionInjury>("MSG_PLAYER_DAMAGE", ProccessHealthPercent);
                Messenger.AddListener<Agent>("MSG_BATTLEITEM_USE", OnBattleItemUse);
                // OnBattleItemUse ignores its argument, so the same handler also serves the revive
                // message.
                Messenger.AddListener<Agent>("MSG_PLAYER_REALIVE", OnBattleItemUse);
                break;
            case LevelMissionConditionType.ComboKillNumber:
                // A new streak count starts at zero each time Init runs for a combo mission.
                this.tempCombo = 0;
                Messenger.AddListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", ProccessComboKillNumber);
                break;
            case LevelMissionConditionType.HeadShootNumber:
                Messenger.AddListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", ProccessHeadShootNumber);
                break;
            case LevelMissionConditionType.KillAppointEnemy:
                Messenger.AddListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", ProccessKillAppointEnemy);
                break;
            case LevelMissionConditionType.WithinTimeSuccess:
                Messenger.AddListener<LevelType, int>("MSG_BATTLE_VICTORY", ProccessSuccessInTime);
                break;
            case LevelMissionConditionType.KillAllEnemy:
                Messenger.AddListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", ProccessKillAllEnemy);
                break;
            case LevelMissionConditionType.UseMedicalKitCount:
                Messenger.AddListener<int>("MSG_USEITEM", ProccessUseItem);
                break;
            case LevelMissionConditionType.UseGrenadeKillEnemys:
                Messenger.AddListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", ProccessKillEnemysByGrenade);
                break;
            case LevelMissionConditionType.Success:
                Messenger.AddListener<LevelType, int>("MSG_BATTLE_VICTORY", ProccessSuccess);
                break;
            case LevelMissionConditionType.KillEnemyByRegula:
                Messenger.AddListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", ProccessKillEnemysByRegula);
                break;
            case LevelMissionConditionType.KillEnemyByExperiment:
                Messenger.AddListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", ProccessKillEnemysByExperiment);
                break;
            case LevelMissionConditionType.KillEnemyByGravity:
                Messenger.AddListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", ProccessKillEnemysByGravity);
                break;
            //特殊任务
            case LevelMissionConditionType.KillNumEnemy:
                Messenger.AddListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", OnKillNumEnemy);
                break;
            case LevelMissionConditionType.GetBattleItem:
                Messenger.AddListener<GoodsFactory.GoodsStandard>("MSG_GetBattleItem", OnGetBattleItem);
                break;
			case LevelMissionConditionType.BackupTask1:
				Messenger.AddListener<ObscuredFloat>("MSG_Backup_Task_1", OnBackupTask1);
				break;
			case LevelMissionConditionType.BackupTask2:
				Messenger.AddListener<ObscuredFloat>("MSG_Backup_Task_2", OnBackupTask2);
				break;
			case LevelMissionConditionType.BackupTask3:
				Messenger.AddListener<ObscuredFloat>("MSG_Backup_Task_3", OnBackupTask3);
				break;
        }
    }

    /// <summary>
    /// Removes the handlers that Init added for the same conditionID. If conditionID changes
    /// between the two calls, the handlers Init attached stay attached.
    /// </summary>
    public void UnInit()
    {
        switch (this.conditionID)
        {
            case LevelMissionConditionType.HealthPercent:
                Messenger.RemoveListener<Agent, AgentActionInjury>("MSG_PLAYER_DAMAGE", ProccessHealthPercent);
                Messenger.RemoveListener<Agent>("MSG_BATTLEITEM_USE", OnBattleItemUse);
                Messenger.RemoveListener<Agent>("MSG_PLAYER_REALIVE", OnBattleItemUse);
                break;
            case LevelMissionConditionType.ComboKillNumber:
                Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", ProccessComboKillNumber);
                break;
            case LevelMissionConditionType.HeadShootNumber:
                Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", ProccessHeadShootNumber);
                break;
            case LevelMissionConditionType.KillAppointEnemy:
                Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", ProccessKillAppointEnemy);
                break;
            case LevelMissionConditionType.WithinTimeSuccess:
                Messenger.RemoveListener<LevelType, int>("MSG_BATTLE_VICTORY", ProccessSuccessInTime);
                break;
            case LevelMissionConditionType.KillAllEnemy:
                Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", ProccessKillAllEnemy);
                break;
            case LevelMissionConditionType.UseMedicalKitCount:
                Messenger.RemoveListener<int>("MSG_USEITEM", ProccessUseItem);
                break;
            case LevelMissionConditionType.UseGrenadeKillEnemys:
                Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", ProccessKillEnemysByGrenade);
                break;
            case LevelMissionConditionType.Success:
                Messenger.RemoveListener<LevelType, int>("MSG_BATTLE_VICTORY", ProccessSuccess);
                break;
            case LevelMissionConditionType.KillEnemyByRegula:
                Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", ProccessKillEnemysByRegula);
                break;
            case LevelMissionConditionType.KillEnemyByExperiment:
                Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", ProccessKillEnemysByExperiment);
                break;
            case LevelMissionConditionType.KillEnemyByGravity:
                Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", ProccessKillEnemysByGravity);
                break;
            case LevelMissionConditionType.KillNumEnemy:
                Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", OnKillNumEnemy);
                break;
            case LevelMissionConditionType.GetBattleItem:
                Messenger.RemoveListener<GoodsFactory.GoodsStandard>("MSG_GetBattleItem", OnGetBattleItem);
                break;
			case LevelMissionConditionType.BackupTask1:
				Messenger.RemoveListener<ObscuredFloat>("MSG_Backup_Task_1", OnBackupTask1);
				break;
			case LevelMissionConditionType.BackupTask2:
				Messenger.RemoveListener<ObscuredFloat>("MSG_Backup_Task_2", OnBackupTask2);
				break;
			case LevelMissionConditionType.BackupTask3:
				Messenger.RemoveListener<ObscuredFloat>("MSG_Backup_Task_3", OnBackupTask3);
				break;
        }
    }

    //使用补给后
    void OnBattleItemUse(Agent arg1)
    {
        // Checks whether the hero's current health over max health is at least finishNumber. For
        // example, a ratio of 0.6 against 0.5 sets number to 1, and 0.4 sets it to 0. If there is
        // no hero, number keeps its old value.
        LevelSys levelsys = LevelSys.Instance;
        //得到玩家
        Agent hero = levelsys.GetHero();
        if (hero == null)
            return;
        AgentBlackBoard board = hero.BlackBoard;
        if (board.Health / board.BaseSetup.MaxHealth >= this.finishNumber)
        {
            this.number = 1;
        }
        else
        {
            this.number = 0;
        }
    }

    //更新连杀
    public void Update()
    {
        // Closes a streak once Time.time passes ComboTime and keeps the best streak seen. Kills at
        // 0s, 2s and 4s leave tempCombo at 3 and ComboTime at 9, so the first Update after 9s
        // raises number to 3 unless it is already higher.
        if (IsCombo && Time.time > ComboTime)
        {
            IsCombo = false;
            //连续击杀
            number = tempCombo > number ? (ObscuredFloat)(int)tempCombo : number;
            tempCombo = 0;
        }
    }


    /// <summary>
    /// Runs the same health-ratio test as OnBattleItemUse after every MSG_PLAYER_DAMAGE. The
    /// damaged agent and the injury argument are not used.
    /// </summary>
    void ProccessHealthPercent(Agent agent, AgentActionInjury actionInjury)
    {
        LevelSys levelsys = LevelSys.Instance;
        //得到玩家
        Agent hero = levelsys.GetHero();
        if (hero == null)
            return;
        AgentBlackBoard board = hero.BlackBoard;
        if (board.Health / board.BaseSetup.MaxHealth >= this.finishNumber)
        {
            this.number = 1;
        }
        else
        {
            this.number = 0;
        }
    }

    /// <summary>
    /// When the open streak has already reached finishNumber, the next kill writes finishNumber
    /// into number and returns. With finishNumber 3, the fourth kill inside the window completes
    /// the mission without waiting for Update.
    /// </summary>
    void ProccessComboKillNumber(Agent agent, AgentActionDeath actionDeath)
    {
        if (this.tempCombo >= this.finishNumber)
        {
            this.number = this.finishNumber;
            return;
        }

        // Every kill moves the streak deadline to five seconds after the current time.
        ComboTime = Time.time + 5.0f;
        if (!IsCombo)
        {
            IsCombo = true;
        }

        if (Time.time < ComboTime)
        {
            this.tempCombo += 1;
        }
    }

    /// <summary>
    /// Adds one for each death by a head hit until number reaches finishNumber. After that, later
    /// deaths return at the first check.
    /// </summary>
    void ProccessHeadShootNumber(Agent agent, AgentActionDeath actionDeath)
    {
        if (this.number >= this.finishNumber)
        {
            return;
        }

        if (actionDeath.BodyPart == BodyPart.Head)
        {
            if (this.number < this.finishNumber)
            {
                this.number += 1;
            }
            else
            {
                this.number = this.finishNumber;
            }
        }
    }

    /// <summary>
    /// When the dead enemy's id equals finishNumber, number is set to that id, so the two values
    /// end up equal. Any other death leaves number unchanged.
    /// </summary>
    void ProccessKillAppointEnemy(Agent agent, AgentActionDeath actionDeath)
    {
        EnemyAttr enemyAttr = agent.BlackBoard.ModelData.EAttr;
        if (enemyAttr.id == this.finishNumber)
        {
            this.number = enemyAttr.id;
        }
    }

    /// <summary>
    /// Example: with lifeTimeInS 300 and 180 seconds left, 120 seconds have been spent. A
    /// finishNumber of 150 passes the test and number becomes 150.
    /// </summary>
    void ProccessSuccessInTime(LevelType levelType, int levelID)
    {
        // Only normal levels qualify; the seconds already spent (level lifetime minus time left)
        // must be at most finishNumber.
        if (levelType == LevelType.Level_Normal_Type && LevelSys.Instance.GetCurLevelAttr().lifeTimeInS - LevelSys.Instance.GetPlayMode().GetComponent<NormalClearanceComp>(ModeComponentType.COMP_CLEARANCE).elapse.GetLeftTime() <= this.finishNumber)
        {
            this.number = this.finishNumber;
        }
    }

    /// <summary>
    /// Checked again on every enemy death. It needs every enemy dead and every batch over, so the
    /// last kill of a batch that is not the final one does not complete it.
    /// </summary>
    void ProccessKillAllEnemy(Agent agent, AgentActionDeath actionDeath)
    {
        if (LevelSys.Instance.IsAllEnemyDied() && LevelSys.Instance.IsAllBatchOver())
        {
            this.number = this.finishNumber;
        }
    }


    /// <summary>
    /// Only item id 1001 counts, one per use, and counting stops at finishNumber.
    /// </summary>
    void ProccessUseItem(int itemId)
    {
        if (this.number >= this.finishNumber)
        {
            return;
        }

        if (itemId == 1001)
        {
            this.number += 1;
        }
    }

    /// <summary>
    /// Deaths with WeaponID 0 are skipped before the config lookup, and a null config entry counts
    /// nothing. Counting stops once number reaches finishNumber.
    /// </summary>
    void ProccessKillEnemysByGrenade(Agent arg1, AgentActionDeath arg2)
    {
        if (arg2.WeaponID == 0)
            return;
        WeaponConfig wc = DataCenter.Instance.WeaponConfigDB[arg2.WeaponID];
        if (wc != null)
        {
            if (this.number >= this.finishNumber)
            {
                return;
            }

            // Kills count here only when the weapon type is MainWeaponType.Grenade.
            if (wc.weaponType == (int)MainWeaponType.Grenade) {
                this.number += 1;
            }
        }
    }

    /// <summary>
    /// Any victory message completes this mission, whatever the level type or id.
    /// </summary>
    void ProccessSuccess(LevelType type, int levelID)
    {
        this.number = this.finishNumber;
    }


    /// <summary>
    /// Works like the grenade handler but counts kills whose weapon type is MainWeaponType.Regular.
    /// </summary>
    void ProccessKillEnemysByRegula(Agent arg1, AgentActionDeath arg2)
    {
        if (arg2.WeaponID == 0)
            return;
        WeaponConfig wc = DataCenter.Instance.WeaponConfigDB[arg2.WeaponID];
        if (wc != null)
        {
            if (this.number >= this.finishNumber)
            {

                return;
            }

            if (wc.weaponType == (int)MainWeaponType.Regular)
            {
                this.number += 1;
            }
        }
    }

    /// <summary>
    /// Works like the grenade handler but counts kills whose weapon type is
    /// MainWeaponType.Experimental.
    /// </summary>
    void ProccessKillEnemysByExperiment(Agent arg1, AgentActionDeath arg2)
    {
        if (arg2.WeaponID == 0)
            return;
        WeaponConfig wc = DataCenter.Instance.WeaponConfigDB[arg2.WeaponID];
        if (wc != null)
        {
            if (this.number >= this.finishNumber)
            {

                return;
            }

            if (wc.weaponType == (int)MainWeaponType.Experimental)
            {
                this.number += 1;
            }
        }
    }

    /// <summary>
    /// Works like the grenade handler but counts kills whose weapon type is MainWeaponType.Gravity.
    /// </summary>
    void ProccessKillEnemysByGravity(Agent arg1, AgentActionDeath arg2)
    {
        if (arg2.WeaponID == 0)
            return;
        WeaponConfig wc = DataCenter.Instance.WeaponConfigDB[arg2.WeaponID];
        if (wc != null)
        {
            if (this.number >= this.finishNumber)
            {

                return;
            }
            if (wc.weaponType == (int)MainWeaponType.Gravity)
            {
                this.number += 1;
            }
        }
    }

    /// <summary>
    /// Adds one for each death whose attacker has IsOwner set. There is no check against
    /// finishNumber here, so number can go past the target.
    /// </summary>
    void OnKillNumEnemy(Agent arg1, AgentActionDeath arg2)
    {
        if (arg2.Attacker.IsOwner)
        {
            this.number += 1;
        }
    }

    /// <summary>
    /// Each pickup adds one until number reaches finishNumber. After that, number is set back to
    /// finishNumber.
    /// </summary>
    void OnGetBattleItem(GoodsFactory.GoodsStandard goods)
    {
        if (this.number < this.finishNumber)
        {
            this.number += 1;
        }
        else
        {
            this.number = this.finishNumber;
        }
    }

    /// <summary>
    /// Replaces progress with the value carried by MSG_Backup_Task_1, so the sender decides the
    /// count. Tasks 2 and 3 work the same way on their own messages.
    /// </summary>
    void OnBackupTask1(ObscuredFloat num)
    {
        this.number = num;
    }

    void OnBackupTask2(ObscuredFloat num)
    {
        this.number = num;

    }

    void OnBackupTask3(ObscuredFloat num)
    {
        this.number = num;
    }

}
