using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Settlement of a melee, PVP, robot, gun-king or master match, on the kills and deaths
/// PVPEnemyMgrComp keeps (PVPEntity). The match ends when the hero dies, when no opponent is left
/// or when the level's time runs out; the fighters are ranked by kills (fewer deaths first on a
/// tie), the first is the MVP and the hero wins when ranked first. The hero's result is stored
/// (MatchDataMgr: battle, kills, MVP, win, the score raised by the kill bonus and the best score;
/// a master match has no record of its own), a ranked match's score and a melee match's kills go to
/// the server's ranking with the win and MVP, the kill bonus is paid in gold, and the melee
/// clearance lists the fighters.
/// </summary>
public class MeleeClearanceComp : ModeCompBase
{
    private TimeElapse m_elapse;
    private bool m_over;
    private UIMeleeClearance m_clearUI;

    public override void Initialize()
    {
        base.Initialize();
        m_type = ModeComponentType.COMP_CLEARANCE;
        m_over = false;
        m_elapse = new TimeElapse();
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
        Agent hero = LevelSys.Instance.GetHero();
        if (victim.IsOwner || !LevelSys.Instance.GetAllAliveNPC().Exists(npc => !npc.IsFriend(hero)))
        {
            Finish();
        }
    }

    private void Finish()
    {
        m_over = true;
        m_elapse.End();
        AISystem.Instance.PauseAllAI();
        PVPEnemyMgrComp enemyMgr = LevelSys.Instance.GetPlayMode().GetComponent<PVPEnemyMgrComp>(ModeComponentType.COMP_ENEMYMGR);
        List<MatchPlayer> ranking = MatchDataMgr.Instance.GetMatchDataList().OrderByDescending(p => enemyMgr.GetEntity(p).killCount).ThenBy(p => enemyMgr.GetEntity(p).deadCount).ToList();
        MatchPlayer own = ranking.Find(p => p.isOwn);
        PVPEntity mine = enemyMgr.GetEntity(own);
        bool win = ranking[0] == own;
        LevelSys levelSys = LevelSys.Instance;
        if (win)
        {
            Messenger.Broadcast<LevelType, int>("MSG_BATTLE_VICTORY", levelSys.GetLevelType(), levelSys.GetCurLevelID());
        }
        int bonus = (int)levelSys.GetBonus(win, mine.killCount);
        MatchDataMgr matchData = MatchDataMgr.Instance;
        MatchDataMgr.MatchType matchType = matchData.GetMatchType();
        if (matchType != MatchDataMgr.MatchType.Master)
        {
            matchData.SetLocalData(mine.killCount, win, win);
            matchData.SetScore(own.score + bonus);
            matchData.SetCurMatchDataHighestScore(own.score + bonus);
        }
        if (matchType == MatchDataMgr.MatchType.PVP || matchType == MatchDataMgr.MatchType.Melee)
        {
            tf.CSUploadScoreReq req = new tf.CSUploadScoreReq();
            req.rank_type = (int)(matchType == MatchDataMgr.MatchType.PVP ? tf.EnmRankType.EnmRankPvp : tf.EnmRankType.EnmRankScuffle);
            req.score = matchType == MatchDataMgr.MatchType.PVP ? own.score + bonus : mine.killCount;
            req.win = win;
            req.mvp = win;
            Net.HttpHelper.HH.SendMsg(tf.CSCmdType.CS_UPLOAD_SCORE_REQ, req);
        }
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
                PVPEntity entity = enemyMgr.GetEntity(ranking[i]);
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
