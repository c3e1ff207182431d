/*
 * Scripted escape-mode tutorial. Initialize subscribes to battle and guide messages, sets the
 * survivor count to 5, and from a Timer callback fetches the mode's enemy and drop components and
 * places two hidden cubes. When guide steps end, it spawns enemies, calls in a supply drop or
 * turns on auto fire. Enemy deaths count enemyNum down until the mode's game over runs.
 * Uninitialize removes the same listeners.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class GuidEscape
{
	private BattleDropComp m_dropComp;

	private EscapeComp m_escapeComp;

	private EscapeEnemyComp m_escapeEnemyComp;

	private List<Agent> enemylist = new List<Agent>();

	/// <summary>
	/// Enemies still alive; the four CreateEnemy calls in GuidEnd match this starting value.
	/// </summary>
	private int enemyNum = 4;

	public void Initialize(EscapeComp comp)
	{
		init();
		m_escapeComp = comp;
		m_escapeComp.MaxNumberPeople = 5;
		m_escapeComp.CurNumberPeople = 5;
		// m_escapeEnemyComp and m_dropComp are set only inside this callback, and both CreateEnemy
		// and GuidEnd rely on them.
		Timer.Instance.Add(0f, 1, delegate
		{
			m_escapeEnemyComp = LevelSys.Instance.GetPlayMode().GetComponent<EscapeEnemyComp>(ModeComponentType.COMP_ESCAPE_ENEMY);
			m_dropComp = LevelSys.Instance.GetPlayMode().GetComponent<BattleDropComp>(ModeComponentType.COMP_BATTLEFIELD_DROP);
			Messenger.Broadcast("MSG_ESCAPE", "MSG_ESCAPE");
			m_escapeEnemyComp.InitData();
			GameObject battleDropPool = BattleDropMgr.Ins.BattleDropPool;
			GameObject gameObject = GameObject.CreatePrimitive(PrimitiveType.Cube);
			gameObject.transform.SetParent(battleDropPool.transform);
			gameObject.transform.position = new Vector3(8.95f, 0f, 10.66f);
			gameObject.transform.localScale = new Vector3(30.3f, 4.861f, 7.12f);
			// Turning off the renderer hides the cube, while the collider that a primitive comes
			// with stays in place.
			gameObject.GetComponent<MeshRenderer>().enabled = false;
			gameObject = GameObject.CreatePrimitive(PrimitiveType.Cube);
			gameObject.transform.SetParent(battleDropPool.transform);
			gameObject.transform.position = new Vector3(9.02f, 0f, 2.09f);
			gameObject.transform.localScale = new Vector3(30.3f, 4.861f, 7.12f);
			gameObject.GetComponent<MeshRenderer>().enabled = false;
		});
	}

	public void Uninitialize()
	{
		Uninit();
	}

	private void init()
	{
		// Each AddListener is mirrored in Uninit with the same message name and type arguments,
		// which the removal has to match.
		Messenger.AddListener<string, UIBase>("MSG_UI_Load_accomplish", OnLoadUI);
		Messenger.AddListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", onMSG_ENEMY_DEATH);
		Messenger.AddListener<Agent, AgentActionDeath>("MSG_PLAYER_DEATH", onMSG_PLAYER_DEATH);
		Messenger.AddListener<Agent, AgentActionInjury>("MSG_PLAYER_DAMAGE", onMSG_PLAYER_DAMAGE);
		Messenger.AddListener<LevelType, int>("MSG_BATTLE_VICTORY", StopReborn);
		Messenger.AddListener<BattleDropMgr.DropItemData>("MSG_Battle_Drop_Item_Prepared_Completed", SetSupplyPackagePos);
		Messenger.AddListener<int, int>("MSG_GUIDE_STR", GuidStr);
		Messenger.AddListener<int, int>("MSG_GUIDE_END", GuidEnd);
	}

	private void Uninit()
	{
		Messenger.RemoveListener<string, UIBase>("MSG_UI_Load_accomplish", OnLoadUI);
		Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", onMSG_ENEMY_DEATH);
		Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_PLAYER_DEATH", onMSG_PLAYER_DEATH);
		Messenger.RemoveListener<Agent, AgentActionInjury>("MSG_PLAYER_DAMAGE", onMSG_PLAYER_DAMAGE);
		Messenger.RemoveListener<LevelType, int>("MSG_BATTLE_VICTORY", StopReborn);
		Messenger.RemoveListener<BattleDropMgr.DropItemData>("MSG_Battle_Drop_Item_Prepared_Completed", SetSupplyPackagePos);
		Messenger.RemoveListener<int, int>("MSG_GUIDE_STR", GuidStr);
		Messenger.RemoveListener<int, int>("MSG_GUIDE_END", GuidEnd);
	}

	public void CreateEnemy(int id)
	{
		PVPMate pVPMate = DataCenter.Instance.PVPMateDB[82];
		MatchPlayer matchPlayer = MatchDataMgr.Instance.CreateEnemy(pVPMate);
		// id indexes the birth points, so it must be below their count; GuidEnd uses 0 to 3.
		NormalAttr target = m_escapeEnemyComp.m_birthPoints[id];
		Agent enemy = m_escapeEnemyComp.CreateActor(matchPlayer, target);
		Messenger.Broadcast("MSG_ENEMY_BORN", enemy);
	}

	public void GuidStr(int step, int subStep)
	{
	}

	public void GuidEnd(int step, int subStep)
	{
		// Only step 103 has effects, and substeps 1, 5, 7 and 8 each act as that substep ends.
		if (step == 103)
		{
			if (subStep == 1)
			{
				CreateEnemy(0);
			}
			else if (subStep == 5)
			{
				// The plane settings are written before Paradrop so that the drop uses them.
				m_dropComp.planeScope = 1f;
				m_dropComp.planeSpeed = 20f;
				m_dropComp.Paradrop();
			}
			else if (subStep == 7)
			{
				BattleMgr.Ins.uiBattle.OnAutoFireSwitch(isOn: true);
			}
			else if (subStep == 8)
			{
				CreateEnemy(1);
				CreateEnemy(2);
				CreateEnemy(3);
				GuideMgr.Instance.SetExiteGame();
			}
		}
	}

	private void OnLoadUI(string uiName, UIBase ui)
	{
		if (uiName == "MasterWeapon")
		{
			Messenger.Broadcast("MSG_LOAD_MASTER_WEAPON", "MSG_LOAD_MASTER_WEAPON");
		}
	}

	private void StopReborn(LevelType arg1, int arg2)
	{
	}

	private void onMSG_PLAYER_DEATH(Agent arg1, AgentActionDeath arg2)
	{
	}

	/// <summary>
	/// The tutorial has no death for the hero: a hit leaves him 1 hp at least.
	/// </summary>
	private void onMSG_PLAYER_DAMAGE(Agent hero, AgentActionInjury injury)
	{
		// Health below 1 is raised to 1: -20 becomes 1 and 0.4 becomes 1, while 35 stays 35.
		hero.BlackBoard.Health = Mathf.Max(hero.BlackBoard.Health, 1f);
	}

	private void onMSG_ENEMY_DEATH(Agent arg1, AgentActionDeath arg2)
	{
		// The count shown is enemies left plus the hero, so the first kill makes enemyNum 3 and
		// CurNumberPeople 4.
		enemyNum--;
		m_escapeComp.CurNumberPeople = enemyNum + 1;
		BattleMgr.Ins.UpEscapeData();
		// On the last kill the count is pinned to 1, the backup task message fires, the mode's
		// game over runs and auto fire is switched on.
		if (enemyNum == 0)
		{
			GuideMgr.Instance.SetExiteGame();
			m_escapeComp.CurNumberPeople = 1;
			Messenger.Broadcast("MSG_Backup_Task_1", (ObscuredFloat)1f);
			m_escapeComp.GameOvers();
			CVar.GetSafeCvar("EnableAutoFire", true).Boolean = true;
		}
	}

	private void SetSupplyPackagePos(BattleDropMgr.DropItemData arg1)
	{
	}

	public void Update()
	{
	}
}
