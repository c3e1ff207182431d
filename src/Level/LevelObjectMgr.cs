/*
 * Builds enemy agents at run time and keeps each one in a list so the level can destroy them
 * together. A caller passes either an enemy id, which is first turned into a RoleAttr, or a ready
 * RoleAttr. Either way a bare GameObject gets the agent, collider, enemy and sensor components, is
 * initialised on the bad team and is announced. Initialize runs before a level and Uninitialize
 * after it, while DestroyEnemy removes one agent early.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Creates and destroys the level's agent objects. A created monster gets its role data, health
/// (EnemyAttr.hp), default weapons, story-enemy AI and senses, and is announced with MSG_ENEMY_BORN.
/// </summary>
public class LevelObjectMgr
{
    private static LevelObjectMgr s_instance;

    /// <summary>
    /// Created lazily on first access and never reset, so the same list is shared across levels.
    /// </summary>
    public static LevelObjectMgr Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new LevelObjectMgr();
            }
            return s_instance;
        }
    }

    private List<Agent> m_objects = new List<Agent>();

    public void Initialize()
    {
        // Only forgets agents; anything still in the list is not destroyed here.
        m_objects.Clear();
    }

    public void Uninitialize()
    {
        for (int i = 0; i < m_objects.Count; i++)
        {
            if (m_objects[i] != null)
            {
                Object.Destroy(m_objects[i].gameObject);
            }
        }
        m_objects.Clear();
    }

    public Agent CreateMontserObject(int id, Vector3 pos, Vector3 dir, Vector3 scale)
    {
        RoleAttr role = RoleAttr.Create(id, false);
        return CreateMonsterObject(role, pos, dir, scale);
    }

    public Agent CreateMonsterObject(RoleAttr role, Vector3 pos, Vector3 dir, Vector3 scale)
    {
        // Without enemy data the name ends in 0 and the health falls back to 100.
        int enemyId = role != null && role.EAttr != null ? role.EAttr.id : 0;
        GameObject obj = new GameObject("Enemy_" + enemyId);
        obj.transform.position = pos;
        // A zero direction has no facing to look along, so the default rotation is kept.
        if (dir != Vector3.zero)
        {
            obj.transform.rotation = Quaternion.LookRotation(dir, Vector3.up);
        }
        obj.transform.localScale = scale;
        Agent agent = obj.AddComponent<Agent>();
        obj.AddComponent<CapsuleCollider>();
        obj.AddComponent<ComponentEnemy>();
        agent.SensorsComponent = obj.AddComponent<ComponentSensors>();
        float hp = role != null && role.EAttr != null ? role.EAttr.hp : 100;
        agent.Initialize(role, hp, TeamType.Bad, false);
        agent.BlackBoard.Desires.Rotation = obj.transform.rotation;
        m_objects.Add(agent);
        Messenger.Broadcast<Agent>("MSG_ENEMY_BORN", agent);
        return agent;
    }

    public void DestroyEnemy(Agent agent)
    {
        if (agent == null)
        {
            return;
        }
        m_objects.Remove(agent);
        Object.Destroy(agent.gameObject);
    }
}
