using UnityEngine;

/// <summary>
/// Story-enemy behaviour: while AI runs, the agent turns toward the enemy its senses found (within
/// their sight range) and shoots at it, taking aim for AimTime seconds between shots. Path-finding
/// is not part of this stand-in of the game's AI.
/// </summary>
public class ComponentEnemy : MonoBehaviour
{
    public float AimTime = 1f;

    private float m_nextShotTime;
    private Agent m_target;

    protected virtual void Update()
    {
        Agent agent = GetComponent<Agent>();
        if (agent == null || !agent.IsAlive || AISystem.Instance.IsPaused)
        {
            return;
        }
        Agent target = agent.BlackBoard.DangerousEnemy;
        if (target != m_target)
        {
            // A new target is aimed at before the first shot.
            m_target = target;
            m_nextShotTime = Time.time + AimTime;
        }
        if (target != null)
        {
            Vector3 dir = target.Position - agent.Position;
            dir.y = 0;
            if (dir != Vector3.zero)
            {
                agent.BlackBoard.Desires.Rotation = Quaternion.LookRotation(dir, Vector3.up);
            }
            if (target.IsAlive && Time.time >= m_nextShotTime)
            {
                m_nextShotTime = Time.time + AimTime;
                agent.FireOnce();
            }
        }
    }
}
