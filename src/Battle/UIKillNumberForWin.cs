/*
 * Counts enemy deaths toward a kill target and shows them as "killed/needed" on the label.
 * SetNeedKillNumber resets the count and subscribes to the enemy-death message, each death raises
 * the count and redraws, and OnDestroy unsubscribes.
 */
using UnityEngine;

/// <summary>
/// Win-condition hint for "kill N enemies" levels: shows the kills made so far against the number
/// needed.
/// </summary>
public class UIKillNumberForWin : MonoBehaviour
{
    public UILabel numberLabel;

    private int m_NeedKill;
    private int m_Killed;
    private bool m_Listening = false;

    public void SetNeedKillNumber(int num)
    {
        m_NeedKill = num;
        m_Killed = 0;
        // The flag keeps a second call from adding the handler again, which would count each death
        // twice.
        if (!m_Listening)
        {
            m_Listening = true;
            Messenger.AddListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", OnEnemyDeath);
        }
        Refresh();
    }

    private void OnEnemyDeath(Agent target, AgentActionDeath death)
    {
        // The count stops at the target, so with 5 needed a sixth death still shows 5/5.
        if (m_Killed < m_NeedKill)
        {
            m_Killed++;
        }
        Refresh();
    }

    private void Refresh()
    {
        if (numberLabel != null)
        {
            numberLabel.text = m_Killed.ToString() + "/" + m_NeedKill.ToString();
        }
    }

    void OnDestroy()
    {
        if (m_Listening)
        {
            Messenger.RemoveListener<Agent, AgentActionDeath>("MSG_ENEMY_DEATH", OnEnemyDeath);
            m_Listening = false;
        }
    }
}
