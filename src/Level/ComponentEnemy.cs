using UnityEngine;

/// <summary>
/// Story-enemy behaviour: while AI runs, the agent turns toward the enemy its senses found.
/// Aiming, shooting and path-finding are not part of this stand-in of the game's AI.
/// </summary>
public class ComponentEnemy : MonoBehaviour
{
    protected virtual void Update()
    {
        Agent agent = GetComponent<Agent>();
        if (agent == null || !agent.IsAlive || AISystem.Instance.IsPaused)
        {
            return;
        }
        Agent target = agent.BlackBoard.DangerousEnemy;
        if (target != null)
        {
            Vector3 dir = target.Position - agent.Position;
            dir.y = 0;
            if (dir != Vector3.zero)
            {
                agent.BlackBoard.Desires.Rotation = Quaternion.LookRotation(dir, Vector3.up);
            }
        }
    }
}
