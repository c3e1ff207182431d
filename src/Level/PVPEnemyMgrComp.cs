using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// PVP-type matches: puts every match player (MatchDataMgr) into the level, the own one as the
/// hero and the others as enemy agents at the level's spare points, and maps agents to players.
/// </summary>
public class PVPEnemyMgrComp : ModeCompBase
{
    private Dictionary<Agent, MatchPlayer> m_matchAgentDict = new Dictionary<Agent, MatchPlayer>();

    public PVPEnemyMgrComp() { }

    public override void Initialize()
    {
        base.Initialize();
        m_type = ModeComponentType.COMP_ENEMYMGR;
        m_matchAgentDict.Clear();
        List<NormalAttr> points = new List<NormalAttr>();
        LevelDataInfo info = LevelBatchDataCenter.CreateLevelObjectWithFile(LevelSys.Instance.GetCurLevelAttr().levelDataName);
        if (info != null && info.sparePoints != null)
        {
            points.AddRange(info.sparePoints);
        }
        List<MatchPlayer> list = MatchDataMgr.Instance.GetMatchDataList();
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
                RoleAttr role = RoleAttr.Create(player.model_id, false).Clone() as RoleAttr;
                role.EAttr.hp = player.hp;
                GunData gunData = new GunData();
                gunData.EnemyInit(player.gun_id / 1000, player.gun_id % 1000);
                role.defaultWeapons.Insert(0, gunData);
                Vector3 pos = points.Count > 0 ? points[i % points.Count].Position : Vector3.zero;
                agent = LevelSys.Instance.CreateEnemy(role, pos);
                agent.Team = TeamType.Bad;
            }
            m_matchAgentDict[agent] = player;
        }
    }

    public override void Uninitialize()
    {
        base.Uninitialize();
        m_matchAgentDict.Clear();
    }

    public MatchPlayer GetMatchData(Agent agent)
    {
        MatchPlayer player;
        m_matchAgentDict.TryGetValue(agent, out player);
        return player;
    }
}
