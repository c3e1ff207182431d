/*
 * Tracks how long the owning agent stays inside this trigger and broadcasts each change as
 * MSG_TRAP_PROGRESS. The trigger callbacks set m_inside and send Enter or Exit, Update adds frame
 * time while inside and sends Stay, and Send fills one shared TrapMSGData before every broadcast.
 */
using UnityEngine;

/// <summary>
/// A trap / treasure area: while the owner stays inside, progress runs toward allTime and is
/// broadcast as MSG_TRAP_PROGRESS; leaving broadcasts the exit.
/// </summary>
public class TrapTrigger : MonoBehaviour
{
    public enum ETrapType
    {
        Trap = 0,
        Treasure = 1,
    }

    public enum ETrapEvent
    {
        Enter = 0,
        Stay = 1,
        Exit = 2,
    }

    public class TrapMSGData
    {
        public ETrapType trapType;
        public bool isSuccess;
        public ETrapEvent trapEvent;
        public float passTime;
        public float allTime;
    }

    public ETrapType trapType = ETrapType.Trap;
    public float allTime = 3f;
    /// <summary>
    /// One instance is reused for every broadcast, so a listener that keeps the reference sees
    /// later events overwrite it.
    /// </summary>
    private TrapMSGData m_data = new TrapMSGData();
    private bool m_inside;

    private void OnTriggerEnter(Collider other)
    {
        Agent agent = other.GetComponent<Agent>();
        if (agent == null || !agent.IsOwner)
        {
            return;
        }
        m_inside = true;
        m_data.passTime = 0;
        Send(ETrapEvent.Enter);
    }

    private void OnTriggerExit(Collider other)
    {
        Agent agent = other.GetComponent<Agent>();
        // Exit is sent only after a matching Enter, so leaving without having entered broadcasts
        // nothing.
        if (agent == null || !agent.IsOwner || !m_inside)
        {
            return;
        }
        m_inside = false;
        Send(ETrapEvent.Exit);
    }

    private void Update()
    {
        // Progress stops once isSuccess is set, because nothing shown clears that flag again.
        if (!m_inside || m_data.isSuccess)
        {
            return;
        }
        m_data.passTime += Time.deltaTime;
        // Overshoot is clamped so listeners never see passTime above allTime: with allTime 3 and
        // passTime 2.99, a frame of 0.02 gives 3.01, which becomes 3, sets isSuccess and sends a
        // final Stay.
        if (m_data.passTime >= allTime)
        {
            m_data.passTime = allTime;
            m_data.isSuccess = true;
        }
        Send(ETrapEvent.Stay);
    }

    private void Send(ETrapEvent trapEvent)
    {
        m_data.trapType = trapType;
        m_data.trapEvent = trapEvent;
        m_data.allTime = allTime;
        Messenger.Broadcast<TrapMSGData>("MSG_TRAP_PROGRESS", m_data);
    }
}
