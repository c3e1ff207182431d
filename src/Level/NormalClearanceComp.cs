/*
 * Runs a story level from start to result. Side missions are built from the level data and updated
 * each frame, the level timer starts when the battle screen reports ready, and kills by the hero
 * are counted. Each frame the victory component is asked first, so a victory met on the same frame
 * as the timeout still wins. Finish is guarded by m_over: it pauses the AI, broadcasts the
 * outcome, pays the gold bonus and fills the clearance screen with the missions and all granted
 * goods.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Story-level clearance: counts the level's time (LevelAttr.lifeTimeInS) once the battle screen
/// is up, keeps the side missions, and ends the level as a win when the victory condition is met
/// or as a loss when the hero dies or time runs out first; then grants the kill bonus in gold
/// (LevelSys.GetBonus) and opens the clearance screen with the missions and the reward, with the
/// drops of the level's bosses (MSG_LEVEL_ENEMY_DROP), granted as they fall.
/// </summary>
public class NormalClearanceComp : ModeCompBase
{
    public TimeElapse elapse;
    /// <summary>
    /// Public; rebuilt from the level data on each Initialize, one condition per mission entry in
    /// data order.
    /// </summary>
    public List<LevelMissionCondition> missions = new List<LevelMissionCondition>();
    private bool m_over;
    private bool m_timeOver;
    /// <summary>
    /// Counts kills credited to the hero only, up to the end of the level; they size the gold
    /// bonus.
    /// </summary>
    private int m_kills;
    private UIClearance m_clearUI;
    /// <summary>
    /// Boss drops already granted during play; Finish puts the gold reward in front of them for the
    /// reward list.
    /// </summary>
    private List<GoodsFactory.GoodsStandard> m_drops = new List<GoodsFactory.GoodsStandard>();

    public NormalClearanceComp() { }

    public override void Initialize()
    {
        base.Initialize();
        m_type = ModeComponentType.COMP_CLEARANCE;
        m_over = false;
        m_timeOver = false;
        m_kills = 0;
        m_drops.Clear();
        elapse = new TimeElapse();
        missions.Clear();
        LevelDataInfo info = LevelBatchDataCenter.CreateLevelObjectWithFile(LevelSys.Instance.GetCurLevelAttr().levelDataName);
        if (info != null && info.missions != null)
        {
            for (int i = 0; i < info.missions.Length; i++)
            {
                LevelMissionCondition mission = new LevelMissionCondition(info.missions[i].id, info.missions[i].finishNum);
                mission.Init();
                missions.Add(mission);
            }
        }
        Messenger.AddListener("MSG_BATTLEUI_INITED", OnBattleUIInited);
        Messenger.AddListener<Agent, AgentActionDeath>("MSG_PLAYER_DEATH", onMSG_PLAYER_DEATH);
        Messenger.AddListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", onMSG_ENEMY_DEATH);
        Messenger.AddListener<GoodsFactory.GoodsStandard>("MSG_LEVEL_ENEMY_DROP", OnEnemyDrop);
    }

    public override void Uninitialize()
    {
        base.Uninitialize();
        Messenger.RemoveListener("MSG_BATTLEUI_INITED", OnBattleUIInited);
        Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_PLAYER_DEATH", onMSG_PLAYER_DEATH);
        Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", onMSG_ENEMY_DEATH);
        Messenger.RemoveListener<GoodsFactory.GoodsStandard>("MSG_LEVEL_ENEMY_DROP", OnEnemyDrop);
        elapse.End();
        for (int i = 0; i < missions.Count; i++)
        {
            missions[i].UnInit();
        }
        if (m_clearUI != null)
        {
            m_clearUI.Close();
            m_clearUI = null;
        }
    }

    public override void Update()
    {
        base.Update();
        if (m_over)
        {
            return;
        }
        for (int i = 0; i < missions.Count; i++)
        {
            missions[i].Update();
        }
        // Looked up each frame; a mode without a victory component can only end by death or
        // timeout.
        CustomVictoryComp victory = LevelSys.Instance.GetPlayMode().GetComponent<CustomVictoryComp>(ModeComponentType.COMP_VICTORY);
        if (victory != null && victory.IsVictory())
        {
            Finish(true);
        }
        else if (m_timeOver)
        {
            Finish(false);
        }
    }

    private void OnBattleUIInited()
    {
        int lifeTime = (int)LevelSys.Instance.GetCurLevelAttr().lifeTimeInS;
        // A life time of zero or less starts no timer, so the level cannot end by timeout.
        if (lifeTime > 0)
        {
            elapse.Begin(lifeTime, OnTimeOver, true);
        }
    }

    private void OnTimeOver()
    {
        // A TimeOver victory condition is met by this broadcast; any other condition loses here.
        m_timeOver = true;
        Messenger.Broadcast("MSG_BATTLE_TIMEOVER");
    }

    private void onMSG_PLAYER_DEATH(Agent player, AgentActionDeath info)
    {
        if (!m_over && player != null && player.IsOwner)
        {
            Finish(false);
        }
    }

    private void onMSG_ENEMY_DEATH(Agent enemy, AgentActionDeath info)
    {
        // Kills by other agents, or with no attacker, are not counted.
        if (!m_over && info.Attacker != null && info.Attacker.IsOwner)
        {
            m_kills++;
        }
    }

    private void OnEnemyDrop(GoodsFactory.GoodsStandard drop)
    {
        // Granted at once, without checking whether the level has ended.
        GoodsFactory.AddGoods(drop);
        m_drops.Add(drop);
    }

    private void Finish(bool bSucc)
    {
        // Set first so that later deaths and Updates see the level as ended and do not finish it
        // again.
        m_over = true;
        elapse.End();
        AISystem.Instance.PauseAllAI();
        LevelSys levelSys = LevelSys.Instance;
        if (bSucc)
        {
            Messenger.Broadcast<LevelType, int>("MSG_BATTLE_VICTORY", levelSys.GetLevelType(), levelSys.GetCurLevelID());
        }
        Messenger.Broadcast<bool>("MSG_LEVEL_CLEARANCE", bSucc);
        GoodsFactory.GoodsStandard reward = GoodsFactory.Goods((int)GoodsFactory.Types.TFire_Gold, 0);
        // GetBonus is given the outcome and the hero's kills, and its result is truncated to whole
        // gold.
        reward.Number = (int)levelSys.GetBonus(bSucc, m_kills);
        GoodsFactory.AddGoods(reward);
        UIManager.Instance.LoadUI("UI/Prefab/LevelClearance", (UIBase ui) =>
        {
            m_clearUI = ui as UIClearance;
            // If the loaded UI is not a clearance screen, nothing is shown, though the gold has
            // already been granted.
            if (m_clearUI == null)
            {
                return;
            }
            m_clearUI.levelType = levelSys.GetLevelType();
            m_clearUI.endlessTitle.SetActive(false);
            m_clearUI.normalTitle.SetActive(true);
            BattleMgr.Ins.Show(false);
            m_clearUI.Show(bSucc);
            m_clearUI.ShowMissions(levelSys.GetCurLevelAttr(), missions);
            // The gold reward goes first in the list the screen shows, ahead of the boss drops.
            m_drops.Insert(0, reward);
            m_clearUI.ShowReward(m_drops.ToArray());
        });
    }
}
