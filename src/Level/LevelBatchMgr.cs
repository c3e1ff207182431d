using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns the level's enemy batches in order: the first at start, each next one when every enemy
/// of the current batch is dead (MSG_LEVEL_BATCH_OVER(levelID, batch number) is broadcast then).
/// </summary>
public class LevelBatchMgr
{
    private LevelBatchDataCenter m_dataCenter;
    private LevelAttr m_levelAttr;
    private LevelBatchInfo[] m_batches;
    /// <summary>
    /// -1 means no batch has spawned yet. SpawnNextBatch raises it before use.
    /// </summary>
    private int m_curBatch = -1;
    private List<Agent> m_batchEnemys = new List<Agent>();
    private bool m_cleared;

    public void Initialize(LevelBatchDataCenter dataCenter, LevelAttr attr)
    {
        m_dataCenter = dataCenter;
        m_levelAttr = attr;
        m_cleared = false;
        m_curBatch = -1;
        m_batchEnemys.Clear();
        LevelDataInfo data = dataCenter.GetLevelData();
        // Missing data gives zero batches, and IsAllBatchOver is then true at once.
        m_batches = data != null && data.batches != null ? data.batches : new LevelBatchInfo[0];
        Messenger.AddListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", onMSG_ENEMY_DEATH);
        SpawnNextBatch();
    }

    public void Uninitialize()
    {
        Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", onMSG_ENEMY_DEATH);
        m_batchEnemys.Clear();
    }

    public bool IsAllBatchOver()
    {
        // With 3 batches this is true once m_curBatch is 2 and its enemies are dead, or at any
        // time after ClearBatch.
        return m_cleared || (m_curBatch >= m_batches.Length - 1 && m_batchEnemys.Count == 0);
    }

    /// <summary>
    /// Stops spawning: no further batch comes.
    /// </summary>
    public void ClearBatch()
    {
        m_cleared = true;
        m_batchEnemys.Clear();
    }

    public void GetAllEnemyItemDropIdx(Dictionary<int, int> dropIdx)
    {
        if (m_dataCenter != null)
        {
            m_dataCenter.GetAllEnemyItemDropIdx(dropIdx);
        }
    }

    public void Debug()
    {
        // The batch is shown counting from 1.
        LuaInterface.Debugger.Log(string.Format("LevelBatchMgr: batch {0}/{1}, alive {2}", m_curBatch + 1, m_batches.Length, m_batchEnemys.Count));
    }

    private void SpawnNextBatch()
    {
        // Empty batches are skipped in the same call, so one call spawns at most one non-empty
        // batch.
        while (!m_cleared && m_curBatch < m_batches.Length - 1)
        {
            m_curBatch++;
            LevelMonsterInfo[] monsters = m_batches[m_curBatch].monsters;
            if (monsters == null || monsters.Length == 0)
            {
                continue;
            }
            for (int i = 0; i < monsters.Length; i++)
            {
                Agent enemy = LevelSys.Instance.CreateEnemy(monsters[i].id, monsters[i].Position);
                // A zero rotation keeps the enemy's spawn rotation.
                if (monsters[i].Rotate != Vector3.zero)
                {
                    enemy.Transform.eulerAngles = monsters[i].Rotate;
                }
                if (monsters[i].gunId != 0)
                {
                    LevelSys.Instance.SwitchAgentGun(enemy, monsters[i].gunId);
                }
                m_batchEnemys.Add(enemy);
            }
            return;
        }
    }

    private void onMSG_ENEMY_DEATH(Agent enemy, AgentActionDeath info)
    {
        // Deaths of enemies outside this batch, and a repeated death of the same enemy, are
        // ignored.
        if (m_cleared || !m_batchEnemys.Remove(enemy))
        {
            return;
        }
        if (m_batchEnemys.Count == 0)
        {
            // The batch number counts from 1, and the level id is 0 without a LevelAttr. The
            // broadcast goes out before the next batch spawns.
            Messenger.Broadcast<int, int>("MSG_LEVEL_BATCH_OVER", m_levelAttr != null ? m_levelAttr.id : 0, m_curBatch + 1);
            SpawnNextBatch();
        }
    }
}
