using UnityEngine;

/// <summary>
/// Score of one fighter in a PVP/escape match: kills, deaths, head shots and the running combo
/// (kills within the combo window of each other).
/// </summary>
public class PVPEntity
{
    public int killCount;
    public int deadCount;
    public int headShotCount;
    public int comboCount;
    private float m_comboEndTime;

    public void AddDead(Agent attacker, Agent victim, BodyPart bodyPart)
    {
        deadCount++;
        comboCount = 0;
        m_comboEndTime = 0;
    }

    public void AddOneCombo(float window)
    {
        if (Time.time <= m_comboEndTime)
        {
            comboCount++;
        }
        else
        {
            comboCount = 1;
        }
        m_comboEndTime = Time.time + window;
    }

    public void AddKill(Agent attacker, Agent victim, BodyPart bodyPart)
    {
        killCount++;
        if (bodyPart == BodyPart.Head)
        {
            headShotCount++;
        }
    }
}
