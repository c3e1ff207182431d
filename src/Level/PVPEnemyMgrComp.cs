/*
 * Turns the match roster into agents when the mode starts. The own player reuses the existing
 * hero, and each other player becomes a newly created enemy with its own hp, gun, spawn point,
 * match sensors and team. Two dictionaries link agent to player and player to a kill and death
 * record, and every death message updates those records. The records feed the match summary opened
 * from the battle overlay, and other components read them through GetEntity.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// PVP-type matches: puts every match player (MatchDataMgr) into the level, the own one as the
/// hero and the others as enemy agents at the level's spare points, and maps agents to players.
/// Keeps each player's kills and deaths (PVPEntity) and shows the battle overlay (UI/Prefab/PVPBattle),
/// whose MatchInfo opens the match summary: UIMeleeMatchInfo in melee, UIMatchInfo otherwise.
/// </summary>
public class PVPEnemyMgrComp : ModeCompBase
{
    /// <summary>
    /// Match-mode labels for the summary, picked by the numeric value of the current match type.
    /// </summary>
    private static readonly string[] s_modeNames = { "单机", "PVP", "乱斗", "枪王", "大师", "逃亡" };

    /// <summary>
    /// Holds only agents created or assigned in Initialize; other agents map to no player.
    /// </summary>
    private Dictionary<Agent, MatchPlayer> m_matchAgentDict = new Dictionary<Agent, MatchPlayer>();
    private Dictionary<MatchPlayer, PVPEntity> m_entities = new Dictionary<MatchPlayer, PVPEntity>();
    private UIPVPBattleInfo m_battleInfo;
    private UIBase m_matchInfo;

    public PVPEnemyMgrComp() { }

    public override void Initialize()
    {
        base.Initialize();
        m_type = ModeComponentType.COMP_ENEMYMGR;
        m_matchAgentDict.Clear();
        m_entities.Clear();
        List<NormalAttr> points = new List<NormalAttr>();
        LevelDataInfo info = LevelBatchDataCenter.CreateLevelObjectWithFile(LevelSys.Instance.GetCurLevelAttr().levelDataName);
        if (info != null && info.sparePoints != null)
        {
            // Without spare points, every bot spawns at the world origin.
            points.AddRange(info.sparePoints);
        }
        List<MatchPlayer> list = MatchDataMgr.Instance.GetMatchDataList();
        MatchPlayer own = list.Find(p => p.isOwn);
        for (int i = 0; i < list.Count; i++)
        {
            MatchPlayer player = list[i];
            Agent agent;
            if (player.isOwn)
            {
                agent = LevelSys.Instance.GetHero();
                agent.Team = TeamType.Good;
            }
            else
            {
                // The player's hp and gun are written to the Clone result, not to the
                // RoleAttr.Create result.
                RoleAttr role = RoleAttr.Create(player.model_id, false).Clone() as RoleAttr;
                role.EAttr.hp = player.hp;
                GunData gunData = new GunData();
                // gun_id packs weapon id × 1000 + level: 12003 gives weapon 12 at level 3.
                gunData.EnemyInit(player.gun_id / 1000, player.gun_id % 1000);
                // Inserted at the front of the default weapons, ahead of those the role already
                // had.
                role.defaultWeapons.Insert(0, gunData);
                // The roster index, own player included, picks the point in turn: with 3 points,
                // the player at index 4 uses point 1.
                Vector3 pos = points.Count > 0 ? points[i % points.Count].Position : Vector3.zero;
                agent = LevelSys.Instance.CreateEnemy(role, pos);
                // A match bot senses every fighter, not the hero alone, as the escape bots do.
                UnityEngine.Object.Destroy(agent.GetComponent<ComponentSensors>());
                agent.SensorsComponent = agent.gameObject.AddComponent<PvPComponentSensors>();
                // The player's teammates fight on his side; a bot of no team (melee, gun king) fights everyone.
                agent.Team = player.teamType == TeamType.None ? TeamType.None
                    : own != null && player.teamType == own.teamType ? TeamType.Good : TeamType.Bad;
            }
            // The hero is mapped too, so its deaths and kills are tallied like any bot's.
            m_matchAgentDict[agent] = player;
            // Every roster player gets a fresh record, so GetEntity works for all of them.
            m_entities[player] = new PVPEntity();
        }
        Messenger.AddListener("MSG_BATTLEUI_INITED", OnBattleUIInited);
        Messenger.AddListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", OnDeath);
        Messenger.AddListener<Agent, AgentActionDeath>("MSG_PLAYER_DEATH", OnDeath);
    }

    public override void Uninitialize()
    {
        base.Uninitialize();
        Messenger.RemoveListener("MSG_BATTLEUI_INITED", OnBattleUIInited);
        Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", OnDeath);
        Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_PLAYER_DEATH", OnDeath);
        // Closes the match summary if it is open; the records themselves are left in place.
        CloseMatchInfo(null);
        if (m_battleInfo != null)
        {
            m_battleInfo.Close();
            m_battleInfo = null;
        }
        m_matchAgentDict.Clear();
    }

    public PVPEntity GetEntity(MatchPlayer player)
    {
        // Throws KeyNotFoundException for a player that was not in the roster at Initialize.
        return m_entities[player];
    }

    private void OnDeath(Agent victim, AgentActionDeath info)
    {
        MatchPlayer dead = GetMatchData(victim);
        // A death with no attacker, or by an unmapped agent, adds a death but credits no kill.
        MatchPlayer killer = info.Attacker != null ? GetMatchData(info.Attacker) : null;
        if (dead != null)
        {
            m_entities[dead].AddDead(info.Attacker, victim, info.BodyPart);
        }
        // A player who kills himself gets a death and no kill.
        if (killer != null && killer != dead)
        {
            m_entities[killer].AddKill(info.Attacker, victim, info.BodyPart);
        }
    }

    private void OnBattleUIInited()
    {
        UIManager.Instance.LoadUI("UI/Prefab/PVPBattle", (UIBase ui) =>
        {
            m_battleInfo = ui as UIPVPBattleInfo;
            UIEventListener.Get(m_battleInfo.MatchInfo).onClick = OnClickMatchInfo;
        });
    }

    private void OnClickMatchInfo(GameObject go)
    {
        // Only one summary is shown at a time; clicks while one is open are ignored.
        if (m_matchInfo != null)
        {
            return;
        }
        bool melee = LevelSys.Instance.GetLevelType() == LevelType.Level_Melee_type;
        UIManager.Instance.LoadUI(melee ? "UI/Prefab/MeleeMatchInfo" : "UI/Prefab/MatchInfo", (UIBase ui) =>
        {
            m_matchInfo = ui;
            List<MatchPlayer> list = MatchDataMgr.Instance.GetMatchDataList();
            UIMatchInfoItem[] items;
            GameObject btnClose;
            if (melee)
            {
                UIMeleeMatchInfo info = ui as UIMeleeMatchInfo;
                // The match is won by killing every opponent.
                info.lblTargetNum.text = (list.Count - 1).ToString();
                items = info.matchInfoItems;
                btnClose = info.btnClose;
            }
            else
            {
                UIMatchInfo info = ui as UIMatchInfo;
                info.lblMode.text = s_modeNames[(int)MatchDataMgr.Instance.GetMatchType()];
                info.lblMapName.text = LevelSys.Instance.GetCurLevelAttr().name;
                items = info.matchInfoItems;
                btnClose = info.btnClose;
            }
            for (int i = 0; i < items.Length; i++)
            {
                // Rows beyond the roster size are cleared.
                if (i >= list.Count)
                {
                    items[i].UpdateItem(false);
                    continue;
                }
                PVPEntity entity = m_entities[list[i]];
                items[i].UpdateItem(list[i].isOwn, list[i].name, entity.killCount, entity.deadCount);
            }
            UIEventListener.Get(btnClose).onClick = CloseMatchInfo;
        });
    }

    private void CloseMatchInfo(GameObject go)
    {
        if (m_matchInfo != null)
        {
            m_matchInfo.Close();
            m_matchInfo = null;
        }
    }

    public MatchPlayer GetMatchData(Agent agent)
    {
        MatchPlayer player;
        // Returns null for an agent that has no entry.
        m_matchAgentDict.TryGetValue(agent, out player);
        return player;
    }
}
