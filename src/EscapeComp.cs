/*
 * Runs the escape battle. Each agent registered through AddAgent gets a pool of respawns. Each
 * death handed to DeathResetToBorn either spends one respawn, showing a reborn countdown panel for
 * the player's own agent, or knocks the agent out. The match ends when the player's own agent is
 * out, or when another agent's elimination leaves at most one standing while the hero's health is
 * above 1. Setup maps each match player to a PVPEntity and to its agent, so enemy deaths can feed
 * kills and death info to the PVP battle UI. SurviveNum gives the padded survivor count shown to
 * the player and SurviveRealNum the true one; GameOvers broadcasts the end and loads the clearance
 * screen with a result derived from both. Level 160205 takes the GuidEscape path, which gets no
 * entity maps or death listeners here.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class EscapeComp : ModeCompBase
{
    public bool GameOver = false;
    public bool IsGuid;
    public GuidEscape m_guidEscape;
    /// <summary>
    /// Respawns left per agent, starting at ResetToBornNum when AddAgent registers it; -1 marks an
    /// agent knocked out, and only entries at 0 or above count as survivors.
    /// </summary>
    Dictionary<Agent, int> ResetDict = new Dictionary<Agent, int>();
    int ResetToBornNum = 2;
    UIPVPBattleInfo uiBattleInfo;
    /// <summary>
    /// CurNumberPeople starts at MaxNumberPeople and drops by one on each spent respawn; outside
    /// the GuidEscape path SurviveNum overwrites it with a fresh count.
    /// </summary>
    public ObscuredInt MaxNumberPeople = 30;
    public ObscuredInt CurNumberPeople = 0;
    public ObscuredInt MaxDropNumber = 3;
    /// <summary>
    /// heroCount is what the player's own agent adds to SurviveNum's total. Timers queued by
    /// SurviveNum lower it by one each, and heroCountShrinking turns false once a timer finds it at
    /// 1, so no more timers are queued.
    /// </summary>
    bool heroCountShrinking = true;
    int heroCount = 3;
    /// <summary>
    /// Set just before GameOvers is called from DeathResetToBorn, so CountsAsVictory already sees
    /// the outcome when MSG_BATTLE_VICTORY is broadcast.
    /// </summary>
    bool isVictory = false;
    /// <summary>
    /// Whether a MSG_BATTLE_VICTORY of this level type counts as a win: an escape ends with it won or lost, and is won
    /// by the last fighter left (the tutorial always is); any other type counts.
    /// </summary>
    public static bool CountsAsVictory(LevelType type)
    {
        if (type != LevelType.Level_Escape_Type)
        {
            return true;
        }
        EscapeComp escape = LevelSys.Instance.GetPlayMode().GetComponent<EscapeComp>(ModeComponentType.COMP_ESCAPE);
        return escape.isVictory || escape.IsGuid;
    }
    Agent m_killer;
    MatchPlayer m_matchPlayer;
    UIPVPReborn uiPVPReborn;
    /// <summary>
    /// entityDict and agentEntityDict link each match player, its PVPEntity and its agent;
    /// entityList keeps the entities in the order GetMatchDataList returns the players.
    /// </summary>
    Dictionary<PVPEntity, MatchPlayer> entityDict = new Dictionary<PVPEntity, MatchPlayer>();
    Dictionary<Agent, PVPEntity> agentEntityDict = new Dictionary<Agent, PVPEntity>();
    List<PVPEntity> entityList = new List<PVPEntity>();

    public override void Initialize()
    {
        base.Initialize();

        m_type = ModeComponentType.COMP_ESCAPE;
        LevelSys levelSys = LevelSys.Instance;
        // Only level 160205 takes the GuidEscape path; every other level gets the entity maps and
        // the two listeners below.
        if (levelSys.GetCurLevelID() == 160205)
        {
            IsGuid = true;
            m_guidEscape = new GuidEscape();
            m_guidEscape.Initialize(this);
        }
        CurNumberPeople = MaxNumberPeople;
        if (!IsGuid)
        {
            // The maps are filled in a timer callback rather than inline, with one new entity per
            // match player added to all three collections; Dictionary.Add throws if two players
            // give the same agent.
            Timer.Instance.Add(0, 1, () =>
            {
                EscapeEnemyComp comp = levelSys.GetPlayMode().GetComponent<EscapeEnemyComp>(ModeComponentType.COMP_ESCAPE_ENEMY);
                List<MatchPlayer> list = MatchDataMgr.Instance.GetMatchDataList();
                for (int i = 0; i < list.Count; ++i)
                {
                    PVPEntity entity = new PVPEntity();
                    entityDict.Add(entity, list[i]);
                    agentEntityDict.Add(comp.GetAgent(list[i]), entity);
                    entityList.Add(entity);
                }
            });

            Messenger.AddListener("MSG_BATTLEUI_INITED", onMSG_BATTLEUI_INITED);
            Messenger.AddListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", onMSG_ENEMY_DEATH);
        }
    }

    public override void Uninitialize()
    {
        base.Uninitialize();

        if (m_guidEscape != null)
        {
            m_guidEscape.Uninitialize();
            m_guidEscape = null;
        }

        Messenger.RemoveListener("MSG_BATTLEUI_INITED", onMSG_BATTLEUI_INITED);
        Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", onMSG_ENEMY_DEATH);

        ClosePVPBattleUI();
    }

    public override void Update()
    {
        base.Update();

        if (m_guidEscape != null)
        {
            m_guidEscape.Update();
        }
    }

    private void onMSG_ENEMY_DEATH(Agent agent, AgentActionDeath actionDeath)
    {
        // Deaths that arrive before the PVP battle UI has loaded are not recorded on any entity.
        if (uiBattleInfo == null) { return; }

        // The indexer throws if the victim was not mapped during setup; a death with no fighter of
        // the match behind it counts no kill and shows no kill info.
        PVPEntity entity = agentEntityDict[agent];
        entity.AddDead(actionDeath.Attacker, agent, actionDeath.BodyPart);
        PVPEntity killerEntity;
        if (actionDeath.Attacker == null || !agentEntityDict.TryGetValue(actionDeath.Attacker, out killerEntity)) { return; }
        killerEntity.AddOneCombo(5.0f);
        killerEntity.AddKill(actionDeath.Attacker, agent, actionDeath.BodyPart);

        MatchPlayer victimPlayer = entityDict[entity];
        MatchPlayer killerPlayer = entityDict[killerEntity];
        // Only kills by the player's own agent also play the kill effect through PlayKill.
        if (actionDeath.Attacker.IsOwner)
        {
            uiBattleInfo.ShowDeathInfo(killerPlayer.name, TeamType.Good, victimPlayer.name, TeamType.Bad, killerEntity.comboCount);
            uiBattleInfo.PlayKill(killerEntity);
        }
        else
        {
            uiBattleInfo.ShowDeathInfo(killerPlayer.name, TeamType.Good, victimPlayer.name, TeamType.Bad, killerEntity.comboCount);
        }
    }

    void onMSG_BATTLEUI_INITED()
    {
        // uiBattleInfo stays null until this load's callback stores it, and onMSG_ENEMY_DEATH
        // ignores deaths until then.
        UIManager.Instance.LoadUI("UI/Prefab/PVPBattle", OnLoadPVPBattleUI);    
    }

    void OnLoadPVPBattleUI(UIBase obj)
    {
        uiBattleInfo = obj as UIPVPBattleInfo;
        uiBattleInfo.MatchInfo.SetActive(false);
    }

    void ClosePVPBattleUI()
    {
        if (uiBattleInfo != null)
        {
            uiBattleInfo.Close();
            uiBattleInfo = null;
        }
    }

    public void AddAgent(Agent agent)
    {
        // Dictionary.Add throws if the same agent is registered twice.
        ResetDict.Add(agent, ResetToBornNum);
    }

    public int GetHeroResetToBornNum()
    {
        // Returns 0 for a hero that was never registered; once the hero is knocked out, the stored
        // -1 is returned.
        Agent hero = LevelSys.Instance.GetHero();
        if (ResetDict.ContainsKey(hero))
        {
            return ResetDict[hero];
        }
        return 0;
    }

    public bool DeathResetToBorn(Agent agent, AgentActionDeath actionDeath, MatchPlayer matchPlayer)
    {
        // Returns true when a respawn was spent. With ResetToBornNum 2, an agent's first two
        // deaths return true (2 to 1, then 1 to 0), and its third sets -1 and returns false, so
        // each agent has three lives.
        bool isResetToBorn = false;
        if (ResetDict.ContainsKey(agent) && ResetDict[agent] > 0)
        {
            CurNumberPeople--;
            ResetDict[agent]--;
            isResetToBorn = true;
            if (agent.IsOwner)
            {
                // The killer and its match player are kept for the reborn panel, which reads them
                // in UpData once it has loaded.
                m_killer = actionDeath.Attacker;
                m_matchPlayer = matchPlayer;
                ShowReborn();
            }
        }
        else
        {
            // Assigning through the indexer also adds an agent that was never registered, marking
            // it out too.
            ResetDict[agent] = -1;
            // realNum is counted after this agent is marked out, so it is the number still
            // standing.
            int realNum = SurviveRealNum();
            if (agent.IsOwner)
            {
                isVictory = false;
                DataStatistics.StatisticsLuanDou(LevelType.Level_Escape_Type, ClearanceType.EnemyVictory);
                GameOvers();
            }
            else if (realNum <= 1 && LevelSys.Instance.GetHero().BlackBoard.Health > 1f)
            {
                // E.g. the hero and one enemy remain and the enemy is knocked out: realNum is 1,
                // and with the hero's health above 1 this is a victory with CurNumberPeople forced
                // to 1.
                isVictory = true;
                CurNumberPeople = 1;
                DataStatistics.StatisticsLuanDou(LevelType.Level_Escape_Type, ClearanceType.PlayerVictory);
                GameOvers();
            }
        }
        // Refreshes the escape data on the battle view after every death, whether a respawn was
        // spent or not.
        BattleMgr.Ins.UpEscapeData();
        return isResetToBorn;
    }

    void ShowReborn()
    {
        BattleMgr.Ins.ShowPVPPanel();
        // uiPVPReborn is null before the first load and again after ClosePVPReborn, so a fresh
        // load happens whenever no panel is open; an open panel is refilled in place.
        if (uiPVPReborn == null)
            UIManager.Instance.LoadUI("UI/Prefab/PVPReborn", OnLoadReborn);
        else
            UpData();
    }

    void OnLoadReborn(UIBase obj)
    {
        uiPVPReborn = obj as UIPVPReborn;
        UpData();
    }

    void UpData()
    {
        // A death with no fighter of the match behind it names no killer and no gun.
        string name = m_matchPlayer != null ? m_matchPlayer.name : string.Empty;

        uiPVPReborn.lblKillNumber.gameObject.SetActive(false);
        uiPVPReborn.lblLevel.gameObject.SetActive(false);
        uiPVPReborn.lblName.text = name;
        if (m_matchPlayer != null)
        {
            uiPVPReborn.lblGunName.text = m_killer.BlackBoard.GunData.WeaponConfig.weaponName;
            UIHelper.SetTexture(uiPVPReborn.txtGun, m_killer.BlackBoard.GunData.WeaponConfig.weaponPic);
        }
        // When the countdown ends, OnFinish closes the panel and clears uiPVPReborn.
        uiPVPReborn.OnFinish = ClosePVPReborn;
        uiPVPReborn.StartCountDown(5);
    }

    void ClosePVPReborn()
    {
        if (uiPVPReborn != null)
        {
            uiPVPReborn.Close();
            uiPVPReborn = null;
        }
    }

    /// <summary>
    /// The number shown to the player is padded: the hero counts as heroCount, others count respawns
    /// plus one, and a lone survivor shows 2 until victory. Each call queues another timer that
    /// lowers heroCount, down to a minimum of 1.
    /// </summary>
    public int SurviveNum()
    {
        if (IsGuid)
        {
            // The GuidEscape path reports CurNumberPeople as it stands, with no padding and no
            // shrinking timer.
            return CurNumberPeople;
        }

        CurNumberPeople = 0;
        if (heroCountShrinking)
        {
            // The integer Random.Range(3, 8) picks a delay argument from 3 to 7.
            Timer.Instance.Add(UnityEngine.Random.Range(3, 8), 1, () =>
            {
                if (heroCount > 1)
                {
                    heroCount--;
                }
                else
                {
                    heroCountShrinking = false;
                }
            });
        }
        // E.g. the hero is alive with heroCount 3, one enemy has 1 respawn left and another is
        // out: 3 + (1 + 1) + 0 = 5.
        foreach (KeyValuePair<Agent, int> it in ResetDict)
        {
            if (it.Value >= 0)
            {
                if (it.Key.IsOwner)
                {
                    CurNumberPeople += heroCount;
                }
                else
                {
                    CurNumberPeople += it.Value + 1;
                }
            }
        }
        if (CurNumberPeople == 1 && !isVictory)
        {
            CurNumberPeople = 2;
        }
        return CurNumberPeople;
    }

    public int SurviveRealNum()
    {
        // The true count is the number of agents with 0 or more respawns left, without padding and
        // without queuing timers.
        Dictionary<Agent, int>.Enumerator it =ResetDict.GetEnumerator ();
        int num = 0;
        while (it.MoveNext ()) {
            if (it.Current.Value >=0) {
                num+=1;
            }
        }
        return num;
    }
    public void GameOvers()
    {
        // GameOver is already true by the time MSG_BATTLE_VICTORY listeners run.
        GameOver = true;
        Messenger.Broadcast<LevelType, int>("MSG_BATTLE_VICTORY",
            LevelSys.Instance.GetLevelType(), LevelSys.Instance.GetCurLevelID());
        System.Action<UIBase> loadClear = (UIBase ui) =>
        {
            UIClearance clearUI = ui as UIClearance;
            clearUI.levelType = LevelType.Level_Escape_Type;
            clearUI.Show(true);

            // A single true survivor gives 1, which the hero's health turns into a win (1) or a
            // loss (2); otherwise the padded SurviveNum is used. E.g. the hero is out and the
            // enemies hold 2 and 0 respawns: (2 + 1) + (0 + 1) = 4, so Escape(4) is called and the
            // task gets -1.
            int resultId = 0;
			if (SurviveRealNum() == 1) {
				resultId = 1;
			} else {
				resultId = SurviveNum ();
			}

            if (resultId == 1)
            {
                if (LevelSys.Instance.GetHero().BlackBoard.Health > 1f)
                {
                    resultId = 1;
                }
                else
                {
                    resultId = 2;
                }
            }
            // The GuidEscape path always ends with result 1 and hides the task row.
            if (IsGuid)
            {
                resultId = 1;
                clearUI.task.SetActive(false);
            }

            if (resultId == 1)
            {
                Messenger.Broadcast<ObscuredFloat>("MSG_Backup_Task_1", 1f);
            }
            else
            {
                Messenger.Broadcast<ObscuredFloat>("MSG_Backup_Task_1", -1f);
            }
            clearUI.Escape(resultId);
        };
        UIManager.Instance.LoadUI("UI/Prefab/LevelClearance", loadClear);
    }
}
