using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The escape-mode battle overlay (UI/Prefab/PVPBattle): a kill feed of "killer killed victim"
/// lines that fade out after a few seconds, and a kill banner with the combo count when the hero
/// kills.
/// </summary>
public class UIPVPBattleInfo : UIBase
{
    public GameObject MatchInfo;        //对战信息
    public UIGrid deathGrid;            //击杀信息列表
    public GameObject deathItem;        //击杀信息模板 (子节点 killer, victim, combo)
    public GameObject killEffect;       //击杀提示
    public UILabel killLabel;           //连杀数
    public int maxDeathItem = 3;
    public float deathShowTime = 3f;
    public float killShowTime = 1.5f;

    private class DeathLine
    {
        public GameObject go;
        public float endTime;
    }

    private List<DeathLine> m_Lines = new List<DeathLine>();
    private float m_KillEndTime = -1f;

    public void ShowDeathInfo(string killer, TeamType killerTeam, string victim, TeamType victimTeam, int combo)
    {
        if (m_Lines.Count >= maxDeathItem)
        {
            RemoveLine(0);
        }
        GameObject go = Object.Instantiate(deathItem, deathItem.transform.parent);
        go.SetActive(true);
        go.transform.Find("killer").GetComponent<UILabel>().text = TeamColor(killerTeam) + killer + "[-]";
        go.transform.Find("victim").GetComponent<UILabel>().text = TeamColor(victimTeam) + victim + "[-]";
        go.transform.Find("combo").GetComponent<UILabel>().text = combo > 1 ? "x" + combo.ToString() : string.Empty;
        DeathLine line = new DeathLine();
        line.go = go;
        line.endTime = Time.time + deathShowTime;
        m_Lines.Add(line);
        deathGrid.Reposition();
    }

    public void PlayKill(PVPEntity entity)
    {
        killEffect.SetActive(true);
        killLabel.text = entity.comboCount.ToString();
        m_KillEndTime = Time.time + killShowTime;
    }

    void Update()
    {
        for (int i = m_Lines.Count - 1; i >= 0; i--)
        {
            if (Time.time >= m_Lines[i].endTime)
            {
                RemoveLine(i);
                deathGrid.Reposition();
            }
        }
        if (m_KillEndTime >= 0f && Time.time >= m_KillEndTime)
        {
            m_KillEndTime = -1f;
            killEffect.SetActive(false);
        }
    }

    private void RemoveLine(int index)
    {
        // Hidden at once so that a Reposition in the same frame leaves it out; Destroy only
        // takes effect at the end of the frame.
        m_Lines[index].go.SetActive(false);
        Object.Destroy(m_Lines[index].go);
        m_Lines.RemoveAt(index);
    }

    private static string TeamColor(TeamType team)
    {
        return team == TeamType.Good ? "[00FF00]" : "[FF0000]";
    }
}
