using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Senses of a PVP/escape bot: any living agent of another team (the hero or another bot) within
/// sight can be its DangerousEnemy; the nearest is taken.
/// </summary>
public class PvPComponentSensors : ComponentSensors
{
    protected override void Update()
    {
        Agent agent = GetComponent<Agent>();
        if (agent == null || !agent.IsAlive || LevelSys.Instance == null || AISystem.Instance.IsPaused)
        {
            return;
        }
        List<Agent> candidates = new List<Agent>(LevelSys.Instance.GetAllAliveNPC());
        candidates.Add(LevelSys.Instance.GetHero());
        Agent best = null;
        float bestDist = SightRange;
        for (int i = 0; i < candidates.Count; i++)
        {
            Agent other = candidates[i];
            if (other == null || other == agent || !other.IsAlive || agent.IsFriend(other))
            {
                continue;
            }
            float dist = Vector3.Distance(other.Position, agent.Position);
            if (dist <= bestDist)
            {
                bestDist = dist;
                best = other;
            }
        }
        agent.BlackBoard.DangerousEnemy = best;
    }
}
