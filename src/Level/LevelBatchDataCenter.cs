using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Data side of a running level: its level data file, the enemy root object, the hero's creation
/// and the drop ids of the placed enemies.
/// </summary>
public class LevelBatchDataCenter
{
    private int m_levelID;
    private LevelAttr m_levelAttr;
    private LevelObjectMgr m_objectMgr;
    private LevelSwitchMgr m_switchMgr;
    private LevelDataInfo m_levelData;
    private GameObject m_enemyRoot;

    /// <summary>
    /// Reads LocalConfig/SubLevelData/&lt;levelDataName&gt;; null if there is no such file.
    /// </summary>
    public static LevelDataInfo CreateLevelObjectWithFile(string levelDataName)
    {
        DataEdit dataEdit = new DataEdit(0);
        return dataEdit.Load<LevelDataInfo>("LocalConfig/SubLevelData/" + levelDataName);
    }

    public void Initialize(int levelId, LevelAttr attr, LevelObjectMgr objectMgr, LevelSwitchMgr switchMgr)
    {
        m_levelID = levelId;
        m_levelAttr = attr;
        m_objectMgr = objectMgr;
        m_switchMgr = switchMgr;
        m_levelData = attr != null ? CreateLevelObjectWithFile(attr.levelDataName) : null;
        m_enemyRoot = new GameObject("EnemyRoot");
    }

    public void Uninitialize()
    {
        if (m_enemyRoot != null)
        {
            Object.Destroy(m_enemyRoot);
            m_enemyRoot = null;
        }
        m_levelData = null;
    }

    public LevelDataInfo GetLevelData()
    {
        return m_levelData;
    }

    public GameObject GetEnemyRoot()
    {
        return m_enemyRoot;
    }

    /// <summary>
    /// Drop id of each placed enemy, keyed by its order in the level data.
    /// </summary>
    public void GetAllEnemyItemDropIdx(Dictionary<int, int> dropIdx)
    {
        if (m_levelData == null || m_levelData.batches == null)
        {
            return;
        }
        int index = 0;
        for (int i = 0; i < m_levelData.batches.Length; i++)
        {
            LevelMonsterInfo[] monsters = m_levelData.batches[i].monsters;
            if (monsters == null)
            {
                continue;
            }
            for (int j = 0; j < monsters.Length; j++)
            {
                if (monsters[j].dropId != 0 && !dropIdx.ContainsKey(index))
                {
                    dropIdx.Add(index, monsters[j].dropId);
                }
                index++;
            }
        }
    }

    /// <summary>
    /// Places the hero where the level data's birth point is (LevelHero may move it to the scene's
    /// "Player" object afterwards).
    /// </summary>
    public void CreateLevelObjects()
    {
        if (m_levelData != null && m_levelData.birth != null && LevelSys.Instance != null)
        {
            Agent hero = LevelSys.Instance.GetHero();
            if (hero != null)
            {
                Utility_GameObject.SetObjectPosion(hero.GameObject, m_levelData.birth.Position, m_levelData.birth.Rotate, Vector3.one);
            }
        }
    }

    /// <summary>
    /// Creates the player's agent: role roleId, health from its PlayerAttr (heroHp + hpExtra),
    /// the equipped guns as weapons (the first in hand).
    /// </summary>
    public Agent CreatePlayer(int roleId, PlayerDataComp player, bool isHero)
    {
        RoleAttr role = RoleAttr.Create(roleId, true);
        GameObject obj = new GameObject(isHero ? "Hero" : "Player_" + roleId);
        Agent agent = obj.AddComponent<Agent>();
        obj.AddComponent<CapsuleCollider>();
        float hp = 100;
        if (role != null && role.PAttr != null)
        {
            hp = role.PAttr.heroHp + role.PAttr.hpExtra;
        }
        agent.Initialize(role, hp, TeamType.Good, isHero);
        for (int i = 0; i < 4; i++)
        {
            GunData gun = GunMgr.Instance.GetEquipWeaponByIndex(i);
            if (gun == null)
            {
                break;
            }
            if (!agent.WeaponComponent.Weapons.ContainsKey((int)gun.WeaponID))
            {
                agent.WeaponComponent.AddWeapon(gun);
            }
            if (i == 0)
            {
                agent.BlackBoard.GunData = gun;
                agent.WeaponComponent.SwitchWeapons((int)gun.WeaponID);
            }
        }
        return agent;
    }
}
