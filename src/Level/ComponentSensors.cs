using UnityEngine;

/// <summary>
/// An enemy's senses: the nearest living hostile agent within sight becomes its blackboard's
/// DangerousEnemy.
/// </summary>
public class ComponentSensors : MonoBehaviour
{
    public float SightRange = 30f;

    protected virtual void Update()
    {
        Agent agent = GetComponent<Agent>();
        if (agent == null || !agent.IsAlive || LevelSys.Instance == null || AISystem.Instance.IsPaused)
        {
            return;
        }
        Agent hero = LevelSys.Instance.GetHero();
        if (hero != null && hero != agent && hero.IsAlive && !agent.IsFriend(hero)
            && Vector3.Distance(hero.Position, agent.Position) <= SightRange)
        {
            agent.BlackBoard.DangerousEnemy = hero;
        }
        else
        {
            agent.BlackBoard.DangerousEnemy = null;
        }
    }
}
