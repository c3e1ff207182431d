using UnityEngine;

/// <summary>
/// A level switch (trigger area): finished once the hero enters it.
/// </summary>
public class BaseSwitch : MonoBehaviour
{
    public int ID;
    public float Radius = 2f;
    private bool m_finish;

    public bool IsFinish()
    {
        return m_finish;
    }

    public void Finish()
    {
        m_finish = true;
    }

    private void OnTriggerEnter(Collider other)
    {
        Agent agent = other.GetComponent<Agent>();
        // Only the owner agent finishes the switch. Other agents entering it do nothing.
        if (agent != null && agent.IsOwner)
        {
            Finish();
        }
    }

    private void Update()
    {
        // Once finished, a switch stays finished and is not checked again.
        if (m_finish || LevelSys.Instance == null)
        {
            return;
        }
        Agent hero = LevelSys.Instance.GetHero();
        // The distance is also checked every frame, so the switch finishes without a trigger
        // contact. A dead hero does not count.
        if (hero != null && hero.IsAlive && Vector3.Distance(hero.Position, transform.position) <= Radius)
        {
            Finish();
        }
    }
}
