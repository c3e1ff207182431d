using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Settlement of a melee match: keeps each match player's kills and deaths (PVPEntity). The match
/// ends when the hero dies, when no opponent is left or when the level's time runs out; the
/// fighters are ranked by kills (fewer deaths first on a tie), the first is the MVP and the hero
/// wins when ranked first. The hero's result is stored (MatchDataMgr: battle, kills, MVP, win, the
/// score raised by the kill bonus and the best score), the kill bonus is paid in gold, and the
/// melee clearance lists the fighters.
/// </summary>
public class MeleeClearanceComp : ModeCompBase
{
    private Dictionary<MatchPlayer, PVPEntity> m_entities = new Dictionary<MatchPlayer, PVPEntity>();
    private TimeElapse m_elapse;
    private bool m_over;
    private UIMeleeClearance m_clearUI;

    public override void Initialize()
    {
        base.Initialize();
        m_type = ModeComponentType.COMP_CLEARANCE;
        m_over = false;
        m_elapse = new TimeElapse();
        m_entities.Clear();
        List<MatchPlayer> players = MatchDataMgr.Instance.GetMatchDataList();
        for (int i = 0; i < players.Count; i++)
        {
            m_entities[players[i]] = new PVPEntity();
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
        m_elapse.End();
        if (m_clearUI != null)
        {
            m_clearUI.Close();
            m_clearUI = null;
        }
    }

    private void OnBattleUIInited()
    {
        m_elapse.Begin((int)LevelSys.Instance.GetCurLevelAttr().lifeTimeInS, Finish, true);
    }

    private void OnDeath(Agent victim, AgentActionDeath info)
    {
        if (m_over)
        {
            return;
        }
        PVPEnemyMgrComp enemyMgr = LevelSys.Instance.GetPlayMode().GetComponent<PVPEnemyMgrComp>(ModeComponentType.COMP_ENEMYMGR);
        MatchPlayer dead = enemyMgr.GetMatchData(victim);
        MatchPlayer killer = info.Attacker != null ? enemyMgr.GetMatchData(info.Attacker) : null;
        if (dead != null)
        {
            m_entities[dead].AddDead(info.Attacker, victim, info.BodyPart);
        }
        if (killer != null && killer != dead)
        {
            m_entities[killer].AddKill(info.Attacker, victim, info.BodyPart);
        }
        if (victim.IsOwner || LevelSys.Instance.GetAllAliveNPC().Count == 0)
        {
            Finish();
        }
    }

    private void Finish()
    {
        m_over = true;
        m_elapse.End();
        AISystem.Instance.PauseAllAI();
        List<MatchPlayer> ranking = m_entities.Keys.OrderByDescending(p => m_entities[p].killCount).ThenBy(p => m_entities[p].deadCount).ToList();
        MatchPlayer own = ranking.Find(p => p.isOwn);
        PVPEntity mine = m_entities[own];
        bool win = ranking[0] == own;
        LevelSys levelSys = LevelSys.Instance;
        if (win)
        {
            Messenger.Broadcast<LevelType, int>("MSG_BATTLE_VICTORY", levelSys.GetLevelType(), levelSys.GetCurLevelID());
        }
        int bonus = (int)levelSys.GetBonus(win, mine.killCount);
        MatchDataMgr matchData = MatchDataMgr.Instance;
        matchData.SetLocalData(mine.killCount, win, win);
        matchData.SetScore(own.score + bonus);
        matchData.SetCurMatchDataHighestScore(own.score + bonus);
        GoodsFactory.GoodsStandard gold = GoodsFactory.Goods((int)GoodsFactory.Types.TFire_Gold, 0);
        gold.Number = bonus;
        GoodsFactory.AddGoods(gold);

        UIManager.Instance.LoadUI("UI/Prefab/MeleeClearance", (UIBase ui) =>
        {
            m_clearUI = ui as UIMeleeClearance;
            BattleMgr.Ins.Show(false);
            m_clearUI.SetReward(0, bonus);
            m_clearUI.SetDrop(gold);
            m_clearUI.CheckIsCloseDropGo();
            for (int i = 0; i < m_clearUI.clearTeamItems.Length; i++)
            {
                UIMeleeClearTeamItem item = m_clearUI.clearTeamItems[i];
                if (i >= ranking.Count)
                {
                    item.HideItem();
                    continue;
                }
                PVPEntity entity = m_entities[ranking[i]];
                item.UpdateItem(ranking[i].name, "Lv." + ranking[i].level, entity.killCount + "/" + entity.deadCount, (i + 1).ToString());
                item.SetOwn(ranking[i].isOwn);
                item.SetMVP(i == 0);
            }
            UIEventListener.Get(m_clearUI.btnReturn).onClick = OnClickReturn;
        });
    }

    private void OnClickReturn(GameObject go)
    {
        HallSys.Instance.GotoScene();
    }
}
