/*
 * Runs one level at a time through a static instance. GotoScene or InstallScene records the level
 * ID, and Enter resets the player lists and calls StartLevel. StartLevel initializes the shared
 * managers in dependency order, spawns the camera and hero, builds the play mode and registers
 * message listeners. Update forwards each tick to that mode. Exit tears the level down through
 * ClearLevel; the managers are kept and reinitialized for the next level. The rest are queries and
 * helpers over the current level: creating and finding enemies, switching weapons, and checking
 * rules read from the level's mode configuration.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using LuaInterface;


public class LevelSys : IUpdateable
{
    /// <summary>
    /// Set by the constructor and cleared by Dispose, so it holds the most recently constructed
    /// LevelSys.
    /// </summary>
    public static LevelSys Instance = null;

    public bool isCutScene;

    /// <summary>
    /// 各种管理器
    /// </summary>
    private LevelObjectMgr m_ActorObjectMgr = LevelObjectMgr.Instance;

    /// <summary>
    /// A new instance is made in every StartLevel and disposed in ClearLevel, so it is null until
    /// the first StartLevel; ReInit and OnBattleUIInit depend on that having run.
    /// </summary>
    private LevelSwitchMgr m_levelSwitchMgr;
    /// <summary>
    /// These three are created once per LevelSys and reused across levels: StartLevel initializes
    /// them and ClearLevel uninitializes them.
    /// </summary>
    private LevelBatchMgr m_LevelBatchMgr = new LevelBatchMgr();
    private LevelBatchDataCenter m_LevelBatchDataCenter = new LevelBatchDataCenter();
    private LevelEnemyContainer m_LevelEnemyContainer = new LevelEnemyContainer();    

    /// <summary>
    /// 关卡数据
    /// </summary>
    private int m_levelID = 0;
    /// <summary>
    /// Lazy cache filled by GetAllEnemyItemDropIdx. It is reset to null in StartLevel and
    /// ClearLevel so each level rebuilds it.
    /// </summary>
    private Dictionary<int, int> m_allEnemyItemDropIdx = null;      //敌人掉落物品
    /// <summary>
    /// Assigned in StartLevel. GetLevelType dereferences it without a check, while the Can... rule
    /// checks fall back to defaults when it is null.
    /// </summary>
    private LevelAttr m_levelConfig = null;                         //关卡配置

    /// <summary>
    /// 角色数据
    /// </summary>
    private LevelHero m_LevelHero = new LevelHero();            //玩家
    private List<LevelHero> m_listOtherPlayer = new List<LevelHero>();      //其他玩家
    /// <summary>
    /// After Enter this holds only m_LevelHero, because Enter clears the list and then re-adds the
    /// hero.
    /// </summary>
    private List<LevelHero> m_listAllPlayer = new List<LevelHero>();        //所有玩家（包括玩家自己和其他玩家）

    /// <summary>
    /// 模式
    /// </summary>
    private ModeBase m_playMode = null;

    /// <summary>
    /// 当前副本的怪物目标
    /// </summary>
    private Agent m_monstersTarget = null;
    
    /// <summary>
    /// 当前关卡武器使用者
    /// </summary>
    private Agent m_curOwner = null;

    private bool m_isActive;

    public LevelSys()
    {
        Instance = this;
    }

    public void Dispose()
    {

        Instance = null;
    }

    /// <summary>
    /// 获取当前副本模式
    /// </summary>
    /// <returns></returns>
    public ModeBase GetPlayMode()
    {
        return m_playMode;
    }

    /// <summary>
    /// 设置默认敌人目标
    /// </summary>
    /// <param name="actor"></param>
    /// <returns></returns>
    public Agent SetEnemysTarget(Agent actor)
    {
        // Swaps in the new target and hands back the previous one, so a caller can restore it
        // later. Null clears the override used by GetCurOwner.
        Agent nOld = m_monstersTarget;
        m_monstersTarget = actor;
        return nOld;
    }

    public Agent GetEnemysTarget()
    {
        return m_monstersTarget;
    }

    /// <summary>
    /// 设置玩家位置
    /// </summary>
    /// <param name="p"></param>
    /// <param name="r"></param>
    public void SetPlayerBornPos(Vector3 p, Vector3 r)
    {
        m_LevelHero.SetPlayerBornPos(p, r);
    }

    /// <summary>
    /// 创建敌人
    /// <param name="bossType"></param>
    /// </summary>
    /// <param name="nEnemyID"></param>
    /// <param name="position"></param>
    /// <returns></returns>
    public Agent CreateEnemy(int nEnemyID, Vector3 position, string bossType)
    {
        Agent actor=null;
        // Only the exact strings "BOSS_1" and "BOSS_3" spawn at double scale (Vector3.one * 2).
        // Any other value, including null, spawns at unit scale; the static string.Equals accepts
        // null.
        if (string.Equals(bossType, "BOSS_1") || string.Equals(bossType, "BOSS_3"))
        {
           actor = m_ActorObjectMgr.CreateMontserObject(nEnemyID, position, Vector3.forward, Vector3.one * 2);           
        }
        else
        {
            actor = m_ActorObjectMgr.CreateMontserObject(nEnemyID, position, Vector3.forward, Vector3.one);           
        }
        // The enemy root is read from the static Instance's batch data center, not from this
        // object's field. When no root exists, the enemy keeps whatever parent the object manager
        // gave it.
        GameObject objEnemyRoot = Instance.m_LevelBatchDataCenter.GetEnemyRoot();
        if (objEnemyRoot != null)
        {
            actor.Transform.parent = objEnemyRoot.transform;
        }        
        return actor;
    }

    public Agent CreateEnemy(int nEnemyID, Vector3 position)
    {
        Agent actor = m_ActorObjectMgr.CreateMontserObject(nEnemyID, position, Vector3.forward, Vector3.one);
        GameObject objEnemyRoot = Instance.m_LevelBatchDataCenter.GetEnemyRoot();
        if (objEnemyRoot != null)
        {
            actor.Transform.parent = objEnemyRoot.transform;            
        }        
        return actor;
    }

    public Agent CreateEnemy(RoleAttr attr, Vector3 position)
    {
        Agent actor = m_ActorObjectMgr.CreateMonsterObject(attr, position, Vector3.forward, Vector3.one);
        GameObject objEnemyRoot = Instance.m_LevelBatchDataCenter.GetEnemyRoot();
        if (objEnemyRoot != null)
        {
            actor.Transform.parent = objEnemyRoot.transform;
        }        
        return actor;
    }


    /// <summary>
    /// 设置当前关卡
    /// </summary>
    /// <param name="levelID"></param>
    public void InstallScene(int levelID)
    {
        // An unknown level leaves m_levelID unchanged. Otherwise the ID is stored before the data
        // file is loaded, so it is kept even when the load below returns null.
        LevelAttr levelConfig = DataCenter.Instance.LevelAttrDB[levelID];
        if (levelConfig == null)
        {
            return;
        }
        m_levelID = levelID;

        // For example, a levelDataName of "L1" loads "LocalConfig/SubLevelData/L1".
        string szDataName = "LocalConfig/SubLevelData/" + levelConfig.levelDataName;
        DataEdit dataDit = new DataEdit(0);
        LevelDataInfo levelData = dataDit.Load<LevelDataInfo>(szDataName);
        if (levelData == null)
        {
            return;
        }
    }



    /// <summary>
    /// 跳转到指定关卡
    /// </summary>
    /// <param name="levelID"></param>
    public void GotoScene(int levelID)
    {
        LevelAttr levelConfig = DataCenter.Instance.LevelAttrDB[levelID];
        if (levelConfig == null)
        {
            return;
        }
        // Storing the ID here is what lets the later Enter call start this level, because Enter
        // passes m_levelID to StartLevel.
        m_levelID = levelID;

        string szDataName = "LocalConfig/SubLevelData/" + levelConfig.levelDataName;
        DataEdit dataDit = new DataEdit(0);
        LevelDataInfo levelData = dataDit.Load<LevelDataInfo>(szDataName);

        if (levelData == null)
        {
            return;
        }

        string sceneName = levelData.SceneName;


        // Only the scene named in the level data file is loaded here. Per-level setup waits for
        // Enter.
        SceneMgr.Instance.LoadLevel(sceneName);


    }
    /// <summary>
    /// 进入场景前的初始化
    /// </summary>
    public void Enter()
    {
        // Each player is uninitialized before the list is cleared. The hero is then re-added so
        // m_listAllPlayer starts the level holding only the local hero.
        RemoveAllOtherPlayer();
        RemoveAllPlayer();
        m_listAllPlayer.Add(m_LevelHero);
        LevelActorMgr.Instance.RemoveAllActor();
        Debugger.Log("LevelSys:Enter");
        SetActive(true);
        // Uses the ID stored by GotoScene or InstallScene. If neither ran, it is 0, which
        // StartLevel only logs.
        StartLevel(m_levelID);
    }

    public void Exit()
    {
        // Deactivates first, then tears down the level and stops any running guide.
        SetActive(false);
        Debugger.Log("LevelSys:Exit");
        ClearLevel();
        ClearGuide();
    }
    /// <summary>
    /// 获取所有需要掉落的物品
    /// </summary>
    /// <returns></returns>
    public Dictionary<int, int> GetAllEnemyItemDropIdx()
    {
        // Computed once per level. The batch data center and the batch manager both add their
        // entries into the same dictionary, so a key written by both ends up with the batch
        // manager's value.
        if (m_allEnemyItemDropIdx == null)
        {
            m_allEnemyItemDropIdx = new Dictionary<int, int>();

            m_LevelBatchDataCenter.GetAllEnemyItemDropIdx(m_allEnemyItemDropIdx);

            m_LevelBatchMgr.GetAllEnemyItemDropIdx(m_allEnemyItemDropIdx);

        }
        return m_allEnemyItemDropIdx;
    }

    public bool IsAllBatchOver()
    {
        return m_LevelBatchMgr != null && m_LevelBatchMgr.IsAllBatchOver();
    }

    /// <summary>
    /// 玩家复活
    /// </summary>
    public void Realive()
    {
        m_LevelHero.Realive();
    }


    /// <summary>
    /// 副本结束
    /// </summary>
    public void ReadyOver()
    {       
        // Stops message handling and the batch manager but leaves the hero, enemies and mode in
        // place until Exit runs ClearLevel.
        UnRegisterEvent();
        m_LevelBatchMgr.Uninitialize();
    }

    public void AllEnemyDie()
    {
        m_LevelEnemyContainer.AllEnemyDie();
    }

    public void AllEnemyStand()
    {
        m_LevelEnemyContainer.AllEnemyStand();
    }

    public void RemoveAllOtherPlayer()
    {

        // Walks backwards, skips null entries, and clears the list after every entry has been
        // uninitialized.
        for (int i = m_listOtherPlayer.Count - 1; i >= 0; i--)
        {
            if (m_listOtherPlayer[i] != null)
            {
                m_listOtherPlayer[i].Uninitialize();
            }
        }
        m_listOtherPlayer.Clear();
    }

   
    /// <summary>
    /// 移除所有自己和其他玩家
    /// </summary>
    public void RemoveAllPlayer()
    {
        // The local hero is in this list, so the hero is uninitialized here as well.
        for (int i = m_listAllPlayer.Count - 1; i >= 0; i--)
        {
            if (m_listAllPlayer[i] != null)
            {
                m_listAllPlayer[i].Uninitialize();
            }
        }
        m_listAllPlayer.Clear();
    }

    public Agent GetHero()
    {
        return m_LevelHero.GetHero();
    }

 
    /// <summary>
    /// 判断所有敌人是否已经死亡
    /// </summary>
    /// <returns></returns>
    public bool IsAllEnemyDied()
    {
        List<Agent> AliveActors = GetAllAliveNPC();
        for (int j = 0; j < AliveActors.Count; j++)
        {
            // Teamless NPCs are ignored. The level counts as cleared when no other living NPC is
            // hostile to the hero.
            if (AliveActors[j].Team == TeamType.None)
            {
                continue;
            }
            if (!AliveActors[j].IsFriend(GetHero()))
            {
                return false;
            }
        }
        // An empty NPC list, or one holding only teamless or friendly NPCs, counts as all enemies
        // dead.
        return true;
    }
    /// <summary>
    /// 所有活着的NPC 
    /// </summary>
    /// <returns></returns>
    public List<Agent> GetAllAliveNPC()
    {
        return m_LevelEnemyContainer.GetAllAliveNPC();
    }

    /// <summary>
    /// Returns living NPCs whose AgentType is neither Objects nor Laser. The container's list is
    /// fetched again for each index and element access.
    /// </summary>
    public List<Agent> GetAllEnemysUnObj()
    {
        List<Agent> retList = new List<Agent>();
        for (int i = 0; i < m_LevelEnemyContainer.GetAllAliveNPC().Count; i++)
        {
            if (m_LevelEnemyContainer.GetAllAliveNPC()[i].AgentType != EAgentType.Objects &&
                m_LevelEnemyContainer.GetAllAliveNPC()[i].AgentType != EAgentType.Laser)
            {
                retList.Add(m_LevelEnemyContainer.GetAllAliveNPC()[i]);
            }
        }
        return retList;
    }

    /// <summary>
    /// 隐藏所有显示的敌人
    /// </summary>
    public void HideAllAliveEnemy()
    {
        m_LevelEnemyContainer.HideAllEnemy();
    }

    /// <summary>
    /// 显示所有敌人
    /// </summary>
    public void ShowAllAliveEnemy()
    {
        m_LevelEnemyContainer.ShowAllEnemy();
    }

    /// <summary>
    /// Looks up any actor registered with LevelActorMgr by id; no liveness filter is applied here.
    /// </summary>
    public Agent FindAliveActor(ulong id)
    {
        return LevelActorMgr.Instance.GetActor(id);
    }

    /// <summary>
    /// 获取当前关卡ID
    /// </summary>
    /// <returns></returns>
    public int GetCurLevelID()
    {
        return m_levelID;
    }

    public LevelAttr GetCurLevelAttr()
    {
        return m_levelConfig;
    }
    public LevelType GetLevelType()
    {
        // Requires StartLevel to have set m_levelConfig. The config's integer levelType is cast
        // directly to LevelType.
        return (LevelType)GetCurLevelAttr().levelType;
    }

    /// <summary>
    /// 获取批次管理
    /// </summary>
    /// <returns></returns>
    public LevelBatchMgr GetLevelBatchMgr()
    {
        return m_LevelBatchMgr;
    }

    /// <summary>
    /// 获取数据
    /// </summary>
    /// <returns></returns>
    public LevelBatchDataCenter GetLevelBatchDataCenter()
    {
        return m_LevelBatchDataCenter;
    }

    public List<LevelHero> GetAllPlayers()
    {
        return m_listAllPlayer;
    }

    public void CheckSkillKilled(int num)
    {

    }

    #region 私有函数


    /// <summary>
    /// 进入某个关卡
    /// </summary>
    /// <param name="levelID"></param>
    private void StartLevel(int levelID)
    {

        m_levelID = levelID;
        // Clears per-level state from any previous level before the new config is read.
        m_allEnemyItemDropIdx = null;
        m_monstersTarget = null;

        // A zero ID is only logged; setup continues and looks up config entry 0.
        if (m_levelID == 0)
        {
            Debugger.Log("invalid level_id");
        }

        m_levelConfig = DataCenter.Instance.LevelAttrDB[m_levelID];
        m_levelSwitchMgr = new LevelSwitchMgr();

        //普通模式
        m_ActorObjectMgr.Initialize();
        m_LevelEnemyContainer.Initialize(m_levelID, m_ActorObjectMgr);
        m_LevelBatchDataCenter.Initialize(m_levelID, m_levelConfig, m_ActorObjectMgr, m_levelSwitchMgr);
        m_LevelBatchMgr.Initialize(m_LevelBatchDataCenter, m_levelConfig);


        //创建摄像机
        GameObject cameraPrefab = UnGfx.Load("Prefabs/Camera/cameraplayer") as GameObject;
        GameObject camObj = GameObject.Instantiate<GameObject>(cameraPrefab);
        camObj.name = "CameraPlayer";
        camObj.transform.localPosition = Vector3.zero;
        camObj.transform.localScale = Vector3.one;

        //初始化玩家
        m_LevelHero.Initialize(m_LevelBatchDataCenter, 1, true);

        //Actor添加到管理器中
        LevelActorMgr.Instance.AddActor(m_LevelHero.GetHero(), 0);
        //创建预制产生的物件
        m_LevelBatchDataCenter.CreateLevelObjects();

        //各种模式的创建
        m_playMode = PlayModeFactory.Ins.CreatePlayMode((eLevelPlayMode)m_levelConfig.levelType);
        if (m_playMode != null)
        {
            m_playMode.Initialize();
        }

        // Stopping first means any sound left from before is cut before the level's music logic
        // runs.
        OnStopBgMusic();
        OnBeginBgMusic();
        //注册事件
        RegisterEvent();
        StartGuide();
    }

    /// <summary>
    /// 清理上个关卡数据
    /// </summary>
    private void ClearLevel()
    {
        SoundMgr.Instance.Stop();
        // Restores full volume so the next level does not inherit a volume change made during this
        // one.
        SoundMgr.Instance.SetVolume(1);
        // This can run after ReadyOver already unregistered the same listeners.
        UnRegisterEvent();
        isCutScene = false;

        if (m_playMode != null)
        {
            m_playMode.UnInitialize();
            m_playMode = null;
        }

        // Resets the UI camera's clear mode when a main UI camera exists.
        if (UICamera.mainCamera != null)
        {
            UICamera.mainCamera.clearFlags = CameraClearFlags.SolidColor;
        }

        // Teardown runs broadly in reverse of StartLevel: hero and enemies, then the batch data,
        // the batch manager and the shared object manager, then the player lists and the actor
        // registry.
        m_LevelHero.Uninitialize();
        m_LevelEnemyContainer.Uninitialize();

        m_LevelBatchDataCenter.Uninitialize();
        m_LevelBatchMgr.Uninitialize();
        m_ActorObjectMgr.Uninitialize();

        RemoveAllPlayer();
        RemoveAllOtherPlayer();

        LevelActorMgr.Instance.RemoveAllActor();
        GunMgr.Instance.UnInitEquipGun();
        // Requires StartLevel to have created m_levelSwitchMgr.
        m_levelSwitchMgr.Dispose();
        m_allEnemyItemDropIdx = null;
        
    }

    /// <summary>
    /// 逻辑更新
    /// </summary>
    public void Update()
    {
        if (m_playMode != null)
        {
            m_playMode.UpdateComponents();
        }
    }

    /// <summary>
    /// 注册事件
    /// </summary>
    private void RegisterEvent()
    {
        // Each listener must be removed in UnRegisterEvent with the same message name, type
        // arguments and method, or it outlives the level.
        Messenger.AddListener<Agent, AgentActionDeath>("MSG_PLAYER_DEATH", onMSG_PLAYER_DEATH);
        Messenger.AddListener<Agent>("MSG_PLAYER_REALIVE", OnPlayerRelive);
        Messenger.AddListener("MSG_BATTLEUI_INITED", OnBattleUIInit);
        Messenger.AddListener("MSG_CUTSCENE_BEGIN", OnCutSceneBegin);
        Messenger.AddListener("MSG_CUTSCENE_END", OnCutSceneEnd);
        Messenger.AddListener<bool>("MSG_BATTLE_MUSIC_CONTROL", ControlBgMusic);
        Messenger.AddListener<LevelType,int>("MSG_BATTLE_VICTORY", onMSG_BATTLE_VICTORY);
        // Paired with WeaponPushMgr.Instance.Exit in UnRegisterEvent.
        WeaponPushMgr.Instance.init(m_levelID);
    }

    private void UnRegisterEvent()
    {
        Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_PLAYER_DEATH", onMSG_PLAYER_DEATH);
        Messenger.RemoveListener<Agent>("MSG_PLAYER_REALIVE", OnPlayerRelive);
        Messenger.RemoveListener("MSG_BATTLEUI_INITED", OnBattleUIInit);
        Messenger.RemoveListener("MSG_CUTSCENE_BEGIN", OnCutSceneBegin);
        Messenger.RemoveListener("MSG_CUTSCENE_END", OnCutSceneEnd);
        Messenger.RemoveListener<bool>("MSG_BATTLE_MUSIC_CONTROL", ControlBgMusic);
        Messenger.RemoveListener<LevelType, int>("MSG_BATTLE_VICTORY", onMSG_BATTLE_VICTORY);
        WeaponPushMgr.Instance.Exit();
    }

    private void onMSG_BATTLE_VICTORY(LevelType type,int curLevelID)
    {
        // On a victory message, the remaining batches are cleared regardless of the level type or
        // ID it carries.
        m_LevelBatchMgr.ClearBatch();

    }

    /// <summary>
    /// 控制背景音乐开关
    /// </summary>
    /// <param name="isOn"></param>
    private void ControlBgMusic(bool isOn)
    {
        // Message-driven switch. Cutscene begin and end messages drive the same stop and start
        // pair.
        if (isOn)
        {
            OnBeginBgMusic();
        }
        else
        {
            OnStopBgMusic();
        }
    }

    private void OnCutSceneBegin()
    {
        OnStopBgMusic();
    }

    private void OnCutSceneEnd()
    {
        OnBeginBgMusic();
    }

    /// <summary>
    /// 停止背景音乐
    /// </summary>
    private void OnStopBgMusic()
    {
        SoundMgr.Instance.Stop();
    }

    /// <summary>
    /// 开始背景音乐
    /// </summary>
    private void OnBeginBgMusic()
    {

        if (GetLevelType() == LevelType.Level_Normal_Type)
        {

        }

    }

    /// <summary>
    /// 角色复活
    /// </summary>
    /// <param name="player"></param>
    private void OnPlayerRelive(Agent player)
    {
    }

    /// <summary>
    /// 远程玩家死亡
    /// </summary>
    /// <param name="player"></param>
    private void onMSG_PLAYER_DEATH(Agent player, AgentActionDeath info)
    {
    }

    public void OnReceiveSkill()
    {

    }

    public void ReceiveHitSkill()
    {

    }

    public void Debug()
    {
        if (m_LevelBatchMgr != null)
        {
            m_LevelBatchMgr.Debug();
        }
    }

    public void SetActive(bool value)
    {
        m_isActive = value;         //激活
    }

    public bool IsActive()
    {
        return m_isActive;
    }

    public Agent GetCurOwner()
    {
        // Priority order: the enemy target override if set, otherwise the explicit owner,
        // otherwise the hero.
        if (GetEnemysTarget() != null)
        {
            return GetEnemysTarget();
        }

        if (m_curOwner == null)
            return GetHero();
        return m_curOwner;
    }
    public void SetCurOwner(Agent owner)
    {
        m_curOwner = owner;
    }

    public void OnBattleUIInit()
    {
        // The switch manager is initialized only outside cutscenes. isCutScene is reset to false
        // by ClearLevel.
        if (isCutScene == false)
            m_levelSwitchMgr.Initilize();
    }

    public void ReInit()
    {
        // Unlike OnBattleUIInit, this initializes regardless of isCutScene.
        m_levelSwitchMgr.Initilize(); 
    }

    public void ClearGuide()
    {
        GuideMgr.Instance.Exit();
    }

    public void StartGuide()
    {
        AccountInfo data = DataCenter.Instance.AccountInfoDB[1];
        // The guide starts only when account record 1 has guide equal to 1 and the level defines a
        // non-zero guideIndex. For level 12 the key passed is "guide_12".
        if (data.guide == 1 && m_levelConfig.guideIndex != 0)
        {
            GuideMgr.Instance.start(m_levelConfig.guideIndex, "guide_" + m_levelID);
        }
    }

    /// <summary>
    /// Walks from the given transform up through its parents and returns the first living NPC whose
    /// root transform matches. A hit on a child collider therefore resolves to its owner. It
    /// returns null when node is null or no ancestor matches.
    /// </summary>
    public Agent FindHitAgent(Transform node)
    {
        List<Agent> lists = GetAllAliveNPC();

        while (node != null)
        {
            for (int j = 0; j < lists.Count; j++)
            {
                if (lists[j].Transform == node)
                {        
                    return lists[j];
                }
            }

            node = node.parent;
        }

        return null;
    }

    public void SwitchAgentGun(Agent agent, int gunID)
    {        
        GunData data = new GunData();
        // The weapon ID is the thousands part of gunID, for example 12345 gives 12. The value 99
        // is passed both to EnemyInit and to AddWeapon below.
        data.EnemyInit(gunID / 1000 , 99);

       
        // The weapon is added only if the agent lacks it, and the new data is also put first in
        // the model's default weapons.
        if (agent.WeaponComponent.Weapons.ContainsKey(data.WeaponID) == false)
        {
            agent.WeaponComponent.AddWeapon(gunID / 1000, 99);
            agent.BlackBoard.ModelData.defaultWeapons.Insert(0,data);
        }

        // A living agent gets a queued weapon-change action; a dead agent has its weapon switched
        // directly.
        if (agent.IsAlive)
        {
            AgentActionWeaponChange action = AgentActionFactory.Create(AgentActionFactory.Type.WeaponChange) as AgentActionWeaponChange;
            action.weaponID = data.WeaponID;            
            agent.BlackBoard.GunData = data;
            agent.BlackBoard.ActionAdd(action);
        }
        else
        {
            agent.WeaponComponent.SwitchWeapons(data.WeaponID);
        }

        // Ammo is reset to the maximum of whatever weapon the component reports as current after
        // the branch above.
        agent.WeaponComponent.ResetAmmunition(agent.WeaponComponent.GetCurrentWeapon().MaxAmmoInWeapon);

    }

    public void SwitchPlayerGun(GunData gun, int MaxAmmoInWeapon =0)
    {
        Agent player = GetHero();
        // Captures the weapon held before the switch; the dead branch uses it to hide that old
        // weapon.
        ObscuredInt weaponid = Instance.GetHero().WeaponComponent.CurrentWeapon;
        if (player.WeaponComponent.Weapons.ContainsKey(gun.WeaponID) == false)
        {
            player.WeaponComponent.AddWeapon(gun); 
        }

        // As with enemies, a living player queues a change action. Both branches record the gun in
        // TempGunData, but only the living branch sets GunData.
        if (player.IsAlive)
        {
            AgentActionWeaponChange action = AgentActionFactory.Create(AgentActionFactory.Type.WeaponChange) as AgentActionWeaponChange;
            action.weaponID = gun.WeaponID;
            player.BlackBoard.GunData = gun;
            player.BlackBoard.TempGunData = gun;
            player.BlackBoard.ActionAdd(action); 
            weaponid = gun.WeaponID;
        }
        else
        {
            player.BlackBoard.TempGunData = gun;
            player.WeaponComponent.Weapons[weaponid].ShowWeapon(false);
            weaponid = gun.WeaponID;
        }

        // Zero means no override, so the current weapon's own MaxAmmoInWeapon is used. A non-zero
        // value sets the ammo count directly.
        if (MaxAmmoInWeapon == 0)
        {
            MaxAmmoInWeapon = player.WeaponComponent.GetCurrentWeapon().MaxAmmoInWeapon;
        }
        player.WeaponComponent.ResetAmmunition(MaxAmmoInWeapon);
        BattleMgr.Ins.AddItemToWeaponList(gun);
    }

    public void SwitchPlayerGun(int gunID, int MaxAmmoInWeapon = 0)
    {
        GunData data = new GunData();
        // Splits gunID by digits. For example, 12345 gives Init(12, 1, 3, 45): 12345/1000 is 12,
        // (345)/100 is 3, and 345%100 is 45.
        data.Init(gunID/1000 , 1 ,(gunID % 1000)/100, gunID % 1000 % 100  );
        SwitchPlayerGun(data, MaxAmmoInWeapon);
    }

    #endregion


    #region 条件检测
    public bool IsPVP()
    {
        return GetLevelType() == LevelType.Level_PVP_Type;
    }



    public bool CanUseCure()
    {
        if (m_levelConfig != null)
        {
            // The mode rule is keyed by the level's levelType, and lockCure equal to 0 allows
            // healing. With no level config, healing defaults to allowed.
            ModeRule attr = DataCenter.Instance.ModeRuleDB[m_levelConfig.levelType];
            return attr.lockCure == 0;
        }
        return true;
    }


    public bool CanUseGrenades()
    {
        if (m_levelConfig != null)
        {
            // Same lookup as CanUseCure: grenades are allowed when lockGrenades is 0, or when no
            // level is loaded.
            ModeRule attr = DataCenter.Instance.ModeRuleDB[m_levelConfig.levelType];
            return attr.lockGrenades == 0;
        }
        return true;

    }

    public bool CanDropItem()
    {
        if (m_levelConfig != null)
        {
            // Drops require dropItem equal to 1 exactly. With no level config, the default is no
            // drops.
            ModeRule attr = DataCenter.Instance.ModeRuleDB[m_levelConfig.levelType];
            return attr.dropItem == 1;
        }
        return false;
    }

    public bool CanAirdrop()
    {
        if (m_levelConfig != null)
        {

            // Airdrops require airdrop equal to 1; without a level config they are refused.
            ModeRule attr = DataCenter.Instance.ModeRuleDB[m_levelConfig.levelType];
            return attr.airdrop == 1;
        }
        return false;

    }
    public float GetBonus(bool isOwnWin ,ObscuredInt KillCount)
    {
        // The bonus is the kill count times a doubler for a win. For example, 5 kills gives 5 × 1
        // × 2 = 10 on a win and 5 on a loss.
        ObscuredFloat bonus = 1f;
        ObscuredFloat times = isOwnWin?2f:1f;
        return (int)KillCount * bonus * times; 

    }
    #endregion

}
