/*
 * Spawns battlefield pickups: weapon drops where enemies die and, in airdrop levels, supply boxes
 * dropped by a plane on a repeating timer. Init reads the level's drop tables into droplist, their
 * weights and a table-id to goods-id map. It hands the de-duplicated goods list to BattleDropMgr
 * for caching, then builds the airdrop target points. CreationDrop is the one path that turns a
 * weighted table choice into a DropItemData and asks BattleDropMgr to show it. Uninit mirrors
 * Init, removing the same listeners under the same level checks and stopping the timer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 战场掉落相关处理的组件
/// </summary>
public class BattleDropComp : ModeCompBase
{
    /// <summary>
    /// Scratch objects that CreationDrop overwrites on each spawn, so they only hold the most
    /// recent drop.
    /// </summary>
    BattleDropMgr.DropItemData data = new BattleDropMgr.DropItemData();
    GoodsFactory.GoodsStandard goods = new GoodsFactory.GoodsStandard();
    /// <summary>
    /// Holds the last table read by initDropItemData, then the table chosen by CreationDrop.
    /// </summary>
    private GameplayDrop drop;
    /// <summary>
    /// Cap on drops lying in the field at once, read from the first drop table only.
    /// </summary>
    private int MaxDrop;
    private LevelDataInfo levelDataInfo;
    private List<Vector3> DropPointlist;
    private List<GameplayDrop> droplist = new List<GameplayDrop>();
    private List<int> probability = new List<int>();//概率列表
    /// <summary>
    /// Maps each drop table id to the goods ids it may yield; Dictionary.Add throws if the level
    /// lists the same table id twice.
    /// </summary>
    private Dictionary<int, List<int>> DropObjID = new Dictionary<int, List<int>>();
    /// <summary>
    /// Cursor into DropPointlist for the next airdrop target.
    /// </summary>
    private int curDropPoint = 0;
    /// <summary>
    /// Each goods id appears once across all tables; passed to BattleDropMgr.Cache at startup.
    /// </summary>
    private List<GoodsFactory.GoodsStandard> DropCacheID = new List<GoodsFactory.GoodsStandard>();
    private ParaDrop ParaDropAaircraft;//空投飞机
    /// <summary>
    /// Repeat count and interval handed to the airdrop timer, set in initDropPoint.
    /// </summary>
    private ObscuredInt ParaDropAaircraftNum;
    private ObscuredInt ParaDropAaircraftTime;
    private Timer.TimerProc paradropTimer;
    public float planeScope = 200f;//飞机横行范围
    public float planeSpeed = 20f;//飞机飞行速度
    private List<Vector3> AerialRoute = new List<Vector3>();//空投路线
    /// <summary>
    /// True during the escape-level guide; it blocks the airdrop timer and speeds drop animation.
    /// </summary>
    private bool IsGuid;

    public override void Initialize()
    {
        base.Initialize();

        m_type = ModeComponentType.COMP_BATTLEFIELD_DROP;
        Init();

    }

    /// <summary>
    /// 释放接口
    /// </summary>
    public override void Uninitialize()
    {
        Uninit();
    }

    private void Init()
    {
        DropPointlist = new List<Vector3>();
        droplist = new List<GameplayDrop>();
        probability = new List<int>();

        ItemMgr.Instance.InitBattleItemBag();
        
        // Registered in every level, unlike the listeners below, so Uninit removes it
        // unconditionally too.
        Messenger.AddListener<LevelType, int>("MSG_BATTLE_VICTORY", StopParadrop);
        // Uninit checks the same condition before removing, so CanDropItem must answer the same at
        // both times.
        if (LevelSys.Instance.CanDropItem())
        {
            Messenger.AddListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", OnEnemyDeath);
            Messenger.AddListener<Agent>("MSG_PLAYER_REALIVE", OnPlayerRelive);
        }

        // Order matters: DropCacheID is filled here before Cache reads it, and IsGuid is set
        // before the airdrop check below.
        initDropItemData();
        BattleDropMgr.Ins.Init();
        BattleDropMgr.Ins.Cache(DropCacheID);
        isEscapeGuid();
        initDropPoint();
        
        // During the escape guide the points and listeners are still set up, but no plane is ever
        // scheduled.
        if (LevelSys.Instance.CanAirdrop() && !IsGuid)
        {
            StrParadrop();
        }
    }

    /// <summary>
    /// gameDropId is a comma list such as "3,7", giving two tables; int.Parse throws on any
    /// non-numeric entry.
    /// </summary>
    public void initDropItemData()
    {
        //初始化掉落物信息
        string[] DropId = LevelSys.Instance.GetCurLevelAttr().gameDropId.Split(',');
        for (int i = 0; i < DropId.Length; i++)
        {
            drop = DataCenter.Instance.GameplayDropDB[int.Parse(DropId[i])];
            if (i == 0)
            {
                MaxDrop = drop.maxNum;
            }
            droplist.Add(drop);
            probability.Add(drop.probability);
            string[] id1 = drop.id1.Split(',');
            List<int> tmp = new List<int>();
            if (id1 != null)
            {
                for (int j = 0; j < id1.Length; j++)
                {
                    int id = int.Parse(id1[j]);
                    tmp.Add(id);
                    bool IsContained = false;
                    for (int k = 0; k < DropCacheID.Count; k++)
                    {
                        GoodsFactory.GoodsStandard gl = DropCacheID[k];
                        if (gl.GoodsID == id)
                        {
                            IsContained = true;
                            break;
                        }
                    }
                    // A goods id shared by several tables takes its GoodsType from the first table
                    // that lists it.
                    if (!IsContained)
                    {
                        goods = new GoodsFactory.GoodsStandard();
                        goods.GoodsID = id;
                        goods.GoodsType = (GoodsFactory.Types)drop.type;
                        DropCacheID.Add(goods);
                    }
                }
            }
            DropObjID.Add(drop.id, tmp);
        }
    }

    public void initDropPoint()
    {
        //空投
        if (LevelSys.Instance.CanAirdrop())
        {
            // 100 runs at 60-second spacing; the debug hook shortens the spacing to 5.
            ParaDropAaircraftNum = 100;
            ParaDropAaircraftTime = 60;
            GM.UseDebug(() =>
            {
                ParaDropAaircraftTime = 5;
            });
            levelDataInfo = LevelBatchDataCenter.CreateLevelObjectWithFile(LevelSys.Instance.GetCurLevelAttr().levelDataName);
            for (int j = 0; j < levelDataInfo.randomBoxs.Length; j++)
            {
                DropPointlist.Add(levelDataInfo.randomBoxs[j].Position);
            }
            // The list is replaced by RandomSequence's result, and GetDropPoint walks it in that
            // order.
            DropPointlist = UIHelper.RandomSequence(DropPointlist, 0);
            ParaDropAaircraft = BattleDropMgr.Ins.GetAaircraft();
            // Lets the UI guide point at an airdrop box once it lands, and clear when it is done.
            Messenger.AddListener<BattleDropMgr.DropItemData>("MSG_Battle_Drop_Item_Prepared_Completed", SetSupplyPackagePos);
            Messenger.AddListener<BattleDropMgr.DropItemData>("MSG_Battle_Drop_Item_Complete_Mission", RemoveSupplyPackagePos);
        }
    }

    /// <summary>
    /// 释放接口的实现
    /// </summary>
    public void Uninit()
    {
        Messenger.RemoveListener<LevelType, int>("MSG_BATTLE_VICTORY", StopParadrop);
        if (LevelSys.Instance.CanDropItem())
        {
            Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", OnEnemyDeath);
            Messenger.RemoveListener<Agent>("MSG_PLAYER_REALIVE", OnPlayerRelive);
        }
        BattleDropMgr.Ins.Close();
        ItemMgr.Instance.ClearBattleItemBag();
        // The timer singleton may already be gone at teardown, so removal is skipped then.
        if (paradropTimer != null && Timer.Instance != null)
        {
            Timer.Instance.Remove(paradropTimer);
            paradropTimer = null;
        }

        if (LevelSys.Instance.CanAirdrop())
        {
            Messenger.RemoveListener<BattleDropMgr.DropItemData>("MSG_Battle_Drop_Item_Prepared_Completed", SetSupplyPackagePos);
            Messenger.RemoveListener<BattleDropMgr.DropItemData>("MSG_Battle_Drop_Item_Complete_Mission", RemoveSupplyPackagePos);
        }
        UIMasterWeaponMgr.Instance.Close();
    }

    void isEscapeGuid()
    {
        IsGuid = false;
        if (LevelSys.Instance.GetLevelType() == LevelType.Level_Escape_Type)
        {
            // Assumes the escape mode always has an EscapeComp registered.
            EscapeComp escapeComp = LevelSys.Instance.GetPlayMode().GetComponent<EscapeComp>(ModeComponentType.COMP_ESCAPE);
            if (escapeComp.IsGuid)
            {
                IsGuid = true;
            }
        }
    }
    private bool IsOver;
    /// <summary>
    /// IsOver also makes any timer callback that still fires skip the drop.
    /// </summary>
    void StopParadrop(LevelType arg1, int arg2)
    {
        IsOver = true;
        if (paradropTimer != null && Timer.Instance != null)
        {
            Timer.Instance.Remove(paradropTimer);
            paradropTimer = null;
        }
    }


    /// <summary>
    /// 生成关卡掉落物
    /// </summary>
    void CreationDrop(bool isExercise,Vector3 strpos, Vector3 endpos,int Number = 0)
    {
        // isExercise picks aid items (airdrops) over weapons; only tables of that child type enter
        // a weighted draw on their probability, then one goods id is drawn from the chosen table's
        // list.
        List<GameplayDrop> dropl = new List<GameplayDrop>();
        List<int> probabilityl = new List<int>();

        int dropType = 0;
        if (isExercise)
        {
            dropType = (int)EChildDropType.DropAidItem;
        }
        else dropType = (int)EChildDropType.DropWeapon;

        for (int i = 0; i < droplist.Count; i++)
        {
            if (droplist[i].type1 == dropType)
            {
                dropl.Add(droplist[i]);
                probabilityl.Add(droplist[i].probability);
            }
        }
        if (dropl.Count <= 0 || probability.Count <= 0)
        {
            GM.UseDebug(() =>
            {
                UnityEngine.Debug.Log("没有配置合适的掉落道具");
            });
            return;
        }
        drop = dropl[UIHelper.WeightedRandom(probabilityl)];
        goods = new GoodsFactory.GoodsStandard();
        goods.GoodsID = UIHelper.Random(DropObjID[drop.id]);
        // A goods id of 0 is taken as no item configured, and nothing spawns.
        if (goods.GoodsID == 0)
        {
            GM.UseDebug(() =>
            {
                UnityEngine.Debug.Log("没有配置合适的掉落道具");
            });
            return;
        }
        goods.GoodsType = (GoodsFactory.Types)drop.type;
        // Enemy drops pass the dead enemy's ammo count; airdrops leave the default 0.
        goods.Number = Number;
        data = new BattleDropMgr.DropItemData();
        data.addSpeed = 0.1f;
        if (IsGuid)
        {
            // In the guide the drop animates ten times faster than the usual 0.1.
            data.addSpeed = 1f;
        }
        data.m_Type = goods.GoodsType;
        data.m_ChildType = drop.type1;
        data.m_Attribute = goods;
        data.time = drop.time;
        data.isExercise = isExercise;
        data.setPos = strpos;
        data.endPos = endpos;
        data.toward = Vector3.zero;
        data.scaling = Vector3.one;
        // The table's exist switch decides whether the item can be picked up.
        data.isPickup = drop.exist == (int)SwitchType.Open;
        data.Initkey();
        BattleDropMgr.Ins.ShowDropItem(data);
    }

    void OnPlayerRelive(Agent agent)
    {
        // Only the local player's revival refreshes the weapon bag UI.
        if (null != agent && agent.IsOwner)
        {
            BattleMgr.Ins.uiBattle.Weapon_Selection.UpWeaponBag();
        }
    }

    private void OnEnemyDeath(Agent agent, AgentActionDeath agentActionDeath)
    {
        // While cool summer runs, a death also drops its collect item into the bag.
        if (ActiveCoolSummerMgr.Instance.IsOpen())
        {
            GoodsFactory.AddGoods(ActiveCoolSummerMgr.Instance.GetDrop());
        }
        // At most MaxDrop drops lie in the field: with MaxDrop 5, none spawns while five are present.
        if (BattleDropMgr.Ins.UsePonl.transform.childCount < MaxDrop)
        {
            // Enemy drops have no start point; they appear half a unit above the body.
            CreationDrop(false, Vector3.zero, agent.transform.position + Vector3.up * 0.5f, agent.WeaponComponent.GetCurrentWeapon().WeaponAmmo);
        }
    }

    /// <summary>
    /// 生成空投
    /// </summary>
    void StrParadrop()
    {
        // Each tick spawns a drop only while the plane object still exists and the battle is not
        // won.
        paradropTimer = Timer.Instance.Add(ParaDropAaircraftTime, ParaDropAaircraftNum, () =>
        {
            if (ParaDropAaircraft != null && ParaDropAaircraft.gameObject && !IsOver)
            {
                Paradrop();
            }
        }) as Timer.TimerProc;
    }

    public Vector3 m_SupplyPackagePos;
    public bool isSupplyPackage;
    /// <summary>
    /// Returns zero when no box is active, so callers cannot tell that from a box at the world
    /// origin.
    /// </summary>
    public Vector3 GetSupplyPackagePos()
    {
        if (isSupplyPackage)
        {
            return m_SupplyPackagePos;
        }
        else
        {
            return Vector3.zero;
        }
    }
    public void SetSupplyPackagePos(BattleDropMgr.DropItemData _data)
    {
        // Only airdrop boxes drive the guide; weapon drops are ignored.
        if (_data.isExercise)
        {
            isSupplyPackage = true;
            m_SupplyPackagePos = _data.m_thisObj.position;
            if (BattleMgr.Ins.uiBattle)
            {
                BattleMgr.Ins.uiBattle.SetDistanceGuide(true, m_SupplyPackagePos, "宝箱位置");
            }
        }
    }
    public void RemoveSupplyPackagePos(BattleDropMgr.DropItemData _data)
    {
        if (_data.isExercise)
        {
            isSupplyPackage = false;
            m_SupplyPackagePos = Vector3.zero;
            if (BattleMgr.Ins.uiBattle)
            {
                BattleMgr.Ins.uiBattle.SetDistanceGuide(false, m_SupplyPackagePos, string.Empty);
            }
        }
    }
    public int GetParadropTime()
    {
        if (paradropTimer != null)
        {
            return (int)paradropTimer.time;
        }
        else
        {
            // 99 is returned while no timer runs: guide, no airdrops, or after victory.
            return 99;
        }
    }
    //获取空投坐标
    private Vector3 GetDropPoint()
    {
        // Walks the list cyclically; with three points it yields 0, 1, 2, 0 and so on; an empty
        // list yields the origin.
        Vector3 pos = Vector3.zero;
        if (curDropPoint >= 0 && curDropPoint < DropPointlist.Count)
        {
            pos = DropPointlist[curDropPoint];
            curDropPoint = curDropPoint + 1;
            if (curDropPoint == DropPointlist.Count)
            {
                curDropPoint = 0;
            }
        }
        return pos;
    }
    //空投
    public void Paradrop()
    {
        TipMgr.Instance.setTipTextInfo("空投即将出现!", 24, new Vector3(0, 152, 0), new Color32(255, 248, 0, 255), false, 5f);
        ParaDropAaircraft.m_speed = planeSpeed;
        // The route is a straight pass at height 30 through the target, running 200 units out on
        // each side along the horizontal direction from the origin. For target (10,0,0): start
        // (200,30,0), over (10,30,0), end (-200,30,0). A target straight above the origin zeroes
        // the direction, so start and end both become (0,30,0).
        Vector3 pos = GetDropPoint() + Vector3.up * 30;
        Vector3 toward = pos.normalized;
        Vector3 zoomout = toward;
        zoomout.y = 0;
        zoomout.Normalize();
        Vector3 posStr = zoomout * planeScope + Vector3.up * 30;
        Vector3 posEnd = zoomout * planeScope * -1 + Vector3.up * 30;
        AerialRoute.Clear();
        AerialRoute.Add(posStr);
        AerialRoute.Add(pos);
        AerialRoute.Add(posEnd);
        // The callback is set before the flight starts so the plane can release the box on its
        // pass.
        ParaDropAaircraft.Drop = Drop;
        ParaDropAaircraft.StartMoving(AerialRoute);
    }
    /// <summary>
    /// 生成空投箱物资
    /// </summary>
    private void Drop(Vector3 pos)
    {
        // The box falls 30 units from the release point back to the ground point's height.
        CreationDrop(true, pos, pos - Vector3.up * 30);
    }
}
