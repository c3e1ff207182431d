/*
 * Tracks the level's enemy agents. A born message adds an agent to the alive list once, and a
 * death message moves it into a dead list with its disappear time. A timer added with a 0.3-second
 * interval counts those times down and asks the LevelObjectMgr to destroy each agent whose time
 * has run out. A level ID of 0 registers neither the listeners nor the timer. Uninitialize
 * unregisters everything, uninitializes each tracked agent and drops the manager reference.
 */
using UnityEngine;
using System.Collections.Generic;

internal class LevelEnemyContainer
{
    /// <summary>
    /// Used both as the timer interval and as the amount subtracted per tick, so the countdown
    /// follows the timer's rhythm.
    /// </summary>
    private const float intervalTime = 0.3f;
    private LevelObjectMgr m_levelObjectMgr;
    private List<Agent> m_listAllAliveNPCGO = new List<Agent>();
    private List<LevelDeadObject> m_listDeadGO = new List<LevelDeadObject>();
    /// <summary>
    /// The handle returned by Timer.Instance.Add, which is needed to remove the timer again.
    /// </summary>
    private object enemyDieTimer;

    public void Initialize(int levelID, LevelObjectMgr levelObjectMgr)
    {
        m_levelObjectMgr = levelObjectMgr;
        if (levelID == 0)
        {
            return;
        }
        RegisterEvent();
    }

    public void Uninitialize()
    {
        UnRegisterEvent();

        // Agents still waiting to disappear are uninitialized directly rather than passed to
        // DestroyEnemy.
        for (int i = m_listDeadGO.Count - 1; i >= 0; i--)
        {
            if (m_listDeadGO[i].obj != null)
            {
                m_listDeadGO[i].obj.UnInitialize();
            }
        }
        m_listDeadGO.Clear();

        for (int i = m_listAllAliveNPCGO.Count - 1; i >= 0; i--)
        {
            m_listAllAliveNPCGO[i].UnInitialize();
        }
        m_listAllAliveNPCGO.Clear();

        m_levelObjectMgr = null;
    }

    public List<Agent> GetAllAliveNPC()
    {
        // Returns the live list itself, so changes made by a caller change what this container
        // tracks.
        return m_listAllAliveNPCGO;
    }

    public void AllEnemyDie()
    {
        for (int i = m_listAllAliveNPCGO.Count - 1; i >= 0; i--)
        {
        }
        m_listAllAliveNPCGO.Clear();
    }

    public void AllEnemyStand()
    {
        int max = m_listAllAliveNPCGO.Count;
        for (int i = 0; i < max; i++)
        {
        }
    }

    public void ShowAllEnemy()
    {
        int count = m_listAllAliveNPCGO.Count;
        for (int i = 0; i < count; i++)
        {
            // Agents that are friendly to the hero are left as they are.
            if (!m_listAllAliveNPCGO[i].IsFriend(LevelSys.Instance.GetHero()))
            {
                m_listAllAliveNPCGO[i].gameObject.SetActive(true);
            }
        }
    }

    public void HideAllEnemy()
    {
        int count = m_listAllAliveNPCGO.Count;
        for (int i = 0; i < count; i++)
        {
            if (!m_listAllAliveNPCGO[i].IsFriend(LevelSys.Instance.GetHero()))
            {
                m_listAllAliveNPCGO[i].gameObject.SetActive(false);
            }
        }
    }

    private void RegisterEvent()
    {
        Messenger.AddListener<Agent>("MSG_ENEMY_BORN", onMSG_ENEMY_BORN);
        Messenger.AddListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", onMSG_ENEMY_DEATH);

        enemyDieTimer = Timer.Instance.Add(intervalTime, -1, onTimer_ProcessDieEnemy);
    }

    private void UnRegisterEvent()
    {
        Messenger.RemoveListener<Agent>("MSG_ENEMY_BORN", onMSG_ENEMY_BORN);
        Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", onMSG_ENEMY_DEATH);

        if (enemyDieTimer != null)
        {
            Timer.Instance.Remove(enemyDieTimer);
            enemyDieTimer = null;
        }
    }

    private void onMSG_ENEMY_BORN(Agent target)
    {
        if (target == null)
        {
            return;
        }

        if (!m_listAllAliveNPCGO.Contains(target))
        {
            m_listAllAliveNPCGO.Add(target);
        }
    }

    private void EnemyDieProcess(Agent target, float delayTime)
    {
        m_listDeadGO.Add(new LevelDeadObject(delayTime, target));
    }

    private void onMSG_ENEMY_DEATH(Agent target, AgentActionDeath deathInfo)
    {
        if (target == null)
        {
            return;
        }
        // A death is queued even for an agent not in the alive list, so such agents are still
        // destroyed once their time runs out.
        if (m_listAllAliveNPCGO.Contains(target))
        {
            m_listAllAliveNPCGO.Remove(target);
            EnemyDieProcess(target, deathInfo.DisappearTime);
        }
        else
        {
            EnemyDieProcess(target, deathInfo.DisappearTime);
        }
    }

    private void onTimer_ProcessDieEnemy()
    {
        // The first pass lowers every timer. The second pass walks backwards so that RemoveAt does
        // not skip entries. A DisappearTime of 0.5 becomes 0.2 and then -0.1, so the agent is
        // destroyed on the second tick; a DisappearTime of 0.3 reaches exactly 0, which is not
        // below zero, so that agent also goes on the second tick.
        int max = m_listDeadGO.Count;
        for (int i = 0; i < max; i++)
        {
            m_listDeadGO[i].fTime -= intervalTime;
        }

        for (int i = max - 1; i >= 0; i--)
        {
            if (m_listDeadGO[i].fTime < 0)
            {
                if (m_levelObjectMgr != null)
                {
                    m_levelObjectMgr.DestroyEnemy(m_listDeadGO[i].obj);
                }
                // The entry is removed even without a manager, so it is not processed again.
                m_listDeadGO.RemoveAt(i);
            }
        }
    }

    private class LevelDeadObject
    {
        public float fTime;
        public Agent obj;

        public LevelDeadObject(float f, Agent o)
        {
            fTime = f;
            obj = o;
        }
    }
}
