/*
 * Spawns one fighter per match entry (the player's hero or an enemy built from match data) at
 * spare birth points of the level, marks each with an arrow, and respawns fighters after they die.
 * Death messages queue a fighter with a due time; Update later moves due fighters to a fresh birth
 * point and revives them. Each chosen birth point is reserved for 5 seconds so that close spawns
 * land at different points. Two pairs of parallel lists carry this timed state and must stay
 * index-aligned. Nothing is set up while the escape component is in guide mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;
using Debugger = LuaInterface.Debugger;
public class EscapeEnemyComp : ModeCompBase
{
    /// <summary>
    /// Reserved birth points; entry i expires at the time in m_birthLockList[i].
    /// </summary>
    private List<NormalAttr> m_cacheBirthList;
    private List<float> m_birthLockList;
    /// <summary>
    /// Fighters waiting to respawn; entry i is due at the time in m_bornLockList[i].
    /// </summary>
    private List<Agent> m_cacheAgentList;
    private List<float> m_bornLockList;

    private LevelSys m_levelSys;
    private LevelAttr m_curLevelAttr;
    private EscapeComp m_escapeComp;

    public List<NormalAttr> m_birthPoints = new List<NormalAttr>();
    /// <summary>
    /// Links each spawned fighter to its match entry, for killer lookup on death and for GetAgent
    /// and GetMatchData.
    /// </summary>
    private Dictionary<Agent, MatchPlayer> m_matchAgentDict = new Dictionary<Agent, MatchPlayer>();
    private Dictionary<Agent, GameObject> m_agentArrowDict = new Dictionary<Agent, GameObject>();
    private Dictionary<Agent, int> m_ResetDict = new Dictionary<Agent, int>();
    private int matchListCount;

    private List<Agent> Agentlist = new List<Agent>();
    private bool GameOver = false;// 临时关卡结束判断

    /// <summary>
    /// Seconds between an accepted death and the respawn.
    /// </summary>
    private float waitBornTime = 5f;
    /// <summary>
    /// Counts only enemy deaths whose attacker is the owner.
    /// </summary>
    public ObscuredInt MonstersKilled = 0;
    /// <summary>
    /// Per-birth-point crowding record: enemyNum counts fighters within 20 units, orderNum counts
    /// hand-outs by GetHiddenPlace, and maxNum is their sum, used as the sort key.
    /// </summary>
    class HiddenInfo
    {
        public int id = 0;
        public Vector3 pos;
        public int enemyNum = 0;
        public int orderNum = 0;
        public int maxNum = 0;
    }
    private List<HiddenInfo> HiddenList = new List<HiddenInfo>();
    private bool isinitHiddenInfo = false;
    public override void Initialize()
    {
        base.Initialize();
        m_type = ModeComponentType.COMP_ESCAPE_ENEMY;
        m_escapeComp = LevelSys.Instance.GetPlayMode().GetComponent<EscapeComp>(ModeComponentType.COMP_ESCAPE);
        // In guide mode no fighters, lists or listeners are created, and Update returns early as
        // well.
        if (m_escapeComp.IsGuid)
            return;
        Init();
    }

    public override void Uninitialize()
    {
        base.Uninitialize();
        Uninit();
    }

    private void Init()
    {
        // InitData must run first: RandomBirthPoint, called while spawning, reads the birth points
        // and lock lists that it creates.
        InitData();
        InitActorInfo();
        Messenger.AddListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", onMSG_ENEMY_DEATH);
        Messenger.AddListener<Agent, AgentActionDeath>("MSG_PLAYER_DEATH", onMSG_PLAYER_DEATH);
        Messenger.AddListener<LevelType, int>("MSG_BATTLE_VICTORY", StopReborn);
    }

    private void Uninit()
    {
        Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", onMSG_ENEMY_DEATH);
        Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_PLAYER_DEATH", onMSG_PLAYER_DEATH);
        Messenger.RemoveListener<LevelType, int>("MSG_BATTLE_VICTORY", StopReborn);
    }

    public void InitData()
    {
        m_levelSys = LevelSys.Instance;
        m_curLevelAttr = m_levelSys.GetCurLevelAttr();

        GenerateBirthPoints();

        m_cacheBirthList = new List<NormalAttr>(m_birthPoints.Count);
        m_birthLockList = new List<float>(m_birthPoints.Count);

        // matchListCount is still 0 here because InitActorInfo sets it later, so these lists start
        // with no capacity and grow as needed.
        m_cacheAgentList = new List<Agent>(matchListCount);
        m_bornLockList = new List<float>(matchListCount);
    }

    private void InitActorInfo()
    {
        List<MatchPlayer> matchDataList = MatchDataMgr.Instance.GetMatchDataList();
        matchListCount = matchDataList.Count;

        NormalAttr birth = new NormalAttr();

        for (int i = 0; i < matchListCount; ++i)
        {
            // Agentlist is still empty during this loop, so every crowding count is zero and the
            // choice rests on the random jitter and the 5-second reservations. Distinct points are
            // needed for every entry, so there must be at least as many birth points as match
            // entries.
            birth = RandomBirthPoint();
            CreateActor(matchDataList[i], birth);
        }
        // Snapshot of spawned fighters, used for crowding counts in RandomBirthPoint and
        // initHiddenInfo.
        Agentlist = new List<Agent>(m_matchAgentDict.Keys);
        var tor = m_matchAgentDict.GetEnumerator();
        GameObject tarArrow = null;
        while (tor.MoveNext())
        {
            // Each fighter, the hero included, gets the red arrow because IsFriend is false.
            tarArrow = AddArrow(tor.Current.Key.Transform, false);
            m_agentArrowDict.Add(tor.Current.Key, tarArrow);
        }
        tor.Dispose();
    }

    private void onMSG_PLAYER_DEATH(Agent agent, AgentActionDeath actionDeath)
    {
        // After the escape component reports game over, deaths are ignored: nothing is queued and
        // the arrow stays visible.
        if (m_escapeComp.GameOver)
            return;
        // 死亡通知: the reborn screen names the killer, when he is one of the match's fighters.
        MatchPlayer killer = null;
        if (actionDeath.Attacker != null)
        {
            // killer stays null when the attacker is not one of this match's fighters.
            m_matchAgentDict.TryGetValue(actionDeath.Attacker, out killer);
        }
        // Only deaths that DeathResetToBorn accepts are queued, due waitBornTime seconds from now.
        if (m_escapeComp.DeathResetToBorn(agent, actionDeath, killer))
        {
            // 死亡等待再生
            m_cacheAgentList.Add(agent);
            m_bornLockList.Add(Time.time + waitBornTime);
        }
        // 隐藏箭头
        var arrow = m_agentArrowDict[agent];
        arrow.SetActive(false);
        BattleMgr.Ins.ProccessPVPReborn(false);
    }

    private void onMSG_ENEMY_DEATH(Agent agent, AgentActionDeath actionDeath)
    {
        if (m_escapeComp.GameOver)
            return;
        if (actionDeath.Attacker != null && actionDeath.Attacker.IsOwner)
        {
            MonstersKilled++;
        }
        // 死亡通知
        if (m_escapeComp.DeathResetToBorn(agent, actionDeath, m_matchAgentDict[agent]))
        {
            // 死亡等待再生
            m_cacheAgentList.Add(agent);
            m_bornLockList.Add(Time.time + waitBornTime);
        }
        // 隐藏箭头
        var arrow = m_agentArrowDict[agent];
        arrow.SetActive(false);

    }

    public override void Update()
    {
        base.Update();
        if (m_escapeComp.IsGuid)
            return;
        if (GameOver)
            return;
        try
        {
            // Scanning backwards keeps indexes not yet visited valid after RemoveAt, and each
            // removal hits both lists at the same index to keep them aligned.
            int removingIndex = m_birthLockList.Count;
            for (int i = removingIndex - 1; i >= 0; --i)
            {
                if (m_birthLockList[i] <= Time.time)
                {
                    m_birthLockList.RemoveAt(i);
                    m_cacheBirthList.RemoveAt(i);
                }
            }

            removingIndex = m_bornLockList.Count;
            for (int i = removingIndex - 1; i >= 0; --i)
            {
                if (m_bornLockList[i] <= Time.time)
                {
                    // ResetToBorn appends to the birth reservation lists, not the respawn lists
                    // being scanned here.
                    ResetToBorn(m_cacheAgentList[i]);
                    m_bornLockList.RemoveAt(i);
                    m_cacheAgentList.RemoveAt(i);
                }
            }

        }
        catch (Exception e)
        {
            // An exception abandons the rest of this frame's pass and is only logged, so a due
            // respawn whose handling throws may never complete.
            Debugger.LogError(e.ToString());
            Debugger.LogError("maybe lock the game,plese restart game");
        }
    }


    public void GenerateBirthPoints()
    {
        // If the level has no spare points the list stays empty, and any later RandomBirthPoint
        // call fails on templist[0].
        LevelDataInfo levelData = LevelBatchDataCenter.CreateLevelObjectWithFile(m_curLevelAttr.levelDataName);
        if (levelData != null && levelData.sparePoints != null)
        {
            for (int idx = 0; idx < levelData.sparePoints.Length; ++idx)
            {
                m_birthPoints.Add(levelData.sparePoints[idx]);
            }
        }
    }

    /// <summary>
    /// Scores every birth point by the number of fighters within 20 units plus a random 0, 1 or 2,
    /// and picks the lowest free one. Example: point A has 1 nearby fighter and jitter 2, giving 3;
    /// point B has 2 nearby and jitter 0, giving 2; B is chosen. The choice is reserved for 5
    /// seconds.
    /// </summary>
    private NormalAttr RandomBirthPoint()
    {
        List<HiddenInfo> templist = new List<HiddenInfo>();
        for (int i = 0; i < m_birthPoints.Count; i++)
        {

            NormalAttr tarpos = m_birthPoints[i];
            HiddenInfo hidden = new HiddenInfo();
            int num = 0;
            for (int j = 0; j < Agentlist.Count; j++)
            {
                if (Vector3.Distance(tarpos.Position, Agentlist[j].transform.position) < 20)
                {
                    num++;
                }
            }
            hidden.id = i;
            hidden.pos = tarpos.Position;
            hidden.enemyNum = num + UnityEngine.Random.Range(0, 3);
            templist.Add(hidden);
        }


        templist.Sort((HiddenInfo a, HiddenInfo b) => a.enemyNum - b.enemyNum);

        NormalAttr point = m_birthPoints[templist[0].id];

        int index = 1;
        // Walks up the sorted list past points still reserved; if all of them are reserved,
        // templist[index] runs out of range.
        while (m_cacheBirthList.Contains(point))
        {
            point = m_birthPoints[templist[index].id];
            index++;
        }

        m_cacheBirthList.Add(point);
        m_birthLockList.Add(Time.time + 5);
        return point;
    }

    public void initHiddenInfo()
    {
        for (int i = 0; i < m_birthPoints.Count; i++)
        {
            NormalAttr tarpos = m_birthPoints[i];
            HiddenInfo hidden = new HiddenInfo();
            int num = 0;
            for (int j = 0; j < Agentlist.Count; j++)
            {
                if (Vector3.Distance(tarpos.Position, Agentlist[j].transform.position) < 20)
                {
                    num++;
                }
            }
            hidden.pos = tarpos.Position;
            hidden.enemyNum = num;
            hidden.maxNum = hidden.enemyNum + hidden.orderNum;
            HiddenList.Add(hidden);
        }

    }
    /// <summary>
    /// Hands out birth positions spread by crowding. Every call takes the point with the lowest
    /// maxNum and raises its orderNum. Example: with enemyNum A=0 and B=1, the first call returns A
    /// (A becomes 1), and the next call finds a tie at 1, which either point may win.
    /// </summary>
    public Vector3 GetHiddenPlace()
    {
        // Crowding is measured once, on first request; later fighter movement does not change
        // enemyNum.
        if (!isinitHiddenInfo)
        {
            isinitHiddenInfo = true;
            initHiddenInfo();
        }

        // No jitter here, and id is never set, so only pos identifies the chosen point.
        HiddenList.Sort((HiddenInfo a, HiddenInfo b) => a.maxNum - b.maxNum);
        HiddenList[0].orderNum++;
        HiddenList[0].maxNum = HiddenList[0].enemyNum + HiddenList[0].orderNum;
        return HiddenList[0].pos;
    }

    public Agent CreateActor(MatchPlayer _matchData, NormalAttr _birth)
    {
        if (_matchData.isOwn)
        {
            // The owner's entry reuses the existing hero and joins TeamType.Good; every other
            // entry gets a newly created enemy on TeamType.None.
            var agent = LevelSys.Instance.GetHero();
            agent.GameObject.SetActive(false);
            Utility_GameObject.SetObjectPosion(agent.GameObject, _birth.Position, _birth.Rotate, _birth.Scale);
            agent.Team = TeamType.Good;
            // Syncs the desired rotation to the new placement so the hero does not turn back to
            // its old heading.
            agent.BlackBoard.Desires.Rotation = agent.Transform.rotation;
            agent.GameObject.SetActive(true);

            m_matchAgentDict.Add(agent, _matchData);

            m_escapeComp.AddAgent(agent);

            return agent;
        }
        else
        {
            // load role data by attr-id.
            RoleAttr role = RoleAttr.Create(_matchData.model_id, false).Clone() as RoleAttr;
            role.EAttr.hp = _matchData.hp;
            // 子弹ID(大于1000)转换 GUNID
            GunData gunData = new GunData();
            // gun_id packs two values: 12005 gives 12 as the first argument (also used to select
            // the weapon below) and 5 as the second.
            gunData.EnemyInit(_matchData.gun_id / 1000, _matchData.gun_id % 1000);
            role.defaultWeapons.Add(gunData);
            // Makes this gun element 0 of the default weapons; after an Add to an empty list it
            // already is.
            role.defaultWeapons[0] = gunData;
            var agent = LevelSys.Instance.CreateEnemy(role, _birth.Position);
            agent.WeaponComponent.SwitchWeapons(_matchData.gun_id / 1000);
            agent.WeaponComponent.GetCurrentWeapon().SetDamage(_matchData.damage);
            agent.Team = TeamType.None;
            UnGfx.SetLayerRecursively(agent.WeaponComponent.hand, agent.GameObject.layer);
            GameObject tarObj = agent.gameObject;
            // When the prefab carries a ComponentEnemy, it is replaced by a ComponentRobotMelee
            // configured from the entry's ai_id.
            Component enemyAI = tarObj.GetComponent<ComponentEnemy>();
            GameObject.Destroy(enemyAI);
            agent.BlackBoard.BaseSetup.disappearTime = float.MaxValue;
            if (enemyAI != null)
            {
                GameObject.Destroy(enemyAI);
                ComponentRobotMelee comp = tarObj.AddComponent<ComponentRobotMelee>();
                comp.GenAIData(_matchData.ai_id);
            }
            // Likewise, existing sensors are replaced by PvPComponentSensors, which also become
            // the agent's SensorsComponent.
            ComponentSensors sensors = tarObj.GetComponent<ComponentSensors>();
            GameObject.Destroy(sensors);
            if (sensors != null)
            {
                GameObject.Destroy(sensors);
                PvPComponentSensors comp = tarObj.AddComponent<PvPComponentSensors>();
                agent.SensorsComponent = comp;
            }
            agent.GameObject.SetActive(false);
            Utility_GameObject.SetObjectPosion(agent.GameObject, _birth.Position, _birth.Rotate, _birth.Scale);
            agent.GameObject.SetActive(true);
            m_matchAgentDict.Add(agent, _matchData);

            m_escapeComp.AddAgent(agent);
            return agent;
        }
    }

    /// <summary>
    /// Moves the fighter to a newly reserved birth point and shows its arrow again. The hero is
    /// revived through LevelSys only when it is dead and not already reviving, which also ends the
    /// reborn state started on death; enemies are revived directly and announced with
    /// MSG_ENEMY_BORN.
    /// </summary>
    private void ResetToBorn(Agent agent)
    {
        NormalAttr birth = RandomBirthPoint();
        agent.GameObject.SetActive(false);
        Utility_GameObject.SetObjectPosion(agent.GameObject, birth.Position, birth.Rotate, birth.Scale);
        agent.BlackBoard.Desires.Rotation = agent.Transform.rotation;
        agent.GameObject.SetActive(true);

        GameObject tempArrow = m_agentArrowDict[agent];
        tempArrow.SetActive(true);
        if (agent.IsOwner)
        {
            if (!agent.BlackBoard.bRealiving && agent.BlackBoard.Health <= 0)
            {
                LevelSys.Instance.Realive();
                BattleMgr.Ins.ProccessPVPReborn(true);
            }
        }
        else
        {
            agent.Realive();
            Messenger.Broadcast<Agent>("MSG_ENEMY_BORN", agent);
        }
    }

    /// <summary>
    /// Compares by reference, so only the same MatchPlayer instance matches. The last match wins,
    /// and null is returned when none match.
    /// </summary>
    public Agent GetAgent(MatchPlayer player)
    {
        Agent res = null;
        var tor = m_matchAgentDict.GetEnumerator();
        while (tor.MoveNext())
        {
            var pair = tor.Current;
            if ((object)pair.Value == (object)player)
            {
                res = tor.Current.Key;
            }
        }
        tor.Dispose();
        return res;
    }

    public MatchPlayer GetMatchData(Agent agent)
    {
        // Throws for a fighter this component did not spawn.
        return m_matchAgentDict[agent];
    }

    private void StopReborn(LevelType levelType, int levelID)
    {
        // Stops Update, so fighters still queued for respawn stay dead; this flag is separate from
        // the escape component's GameOver checked in the death handlers.
        GameOver = true;
    }


    /// <summary>
    /// Loads the arrow prefab on every call and attaches it 2 units above the parent at double
    /// scale, showing the red child for enemies and the green one for friends.
    /// </summary>
    private GameObject AddArrow(Transform parent, bool IsFriend)
    {
        GameObject arrow = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Effect/AentArrow")) as GameObject;
        UnGfx.Attach(parent, arrow.transform, false);
        arrow.transform.localPosition = new Vector3(0, 2, 0);
        arrow.transform.localScale = Vector3.one * 2;
        arrow.transform.Find("red").gameObject.SetActive(!IsFriend);
        arrow.transform.Find("green").gameObject.SetActive(IsFriend);
        return arrow;
    }
}
