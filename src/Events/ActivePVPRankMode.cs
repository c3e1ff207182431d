using UnityEngine;
using tf;

/// <summary>
/// PVP ranking event: shows the period, the end of the ranking and the event's rule text.
/// </summary>
public class ActivePVPRankMode : ActivePlainMode
{
    public ActivePVPRankMode()
        : base("UI/Prefab/ActivePVPRankInfo")
    {
    }

    protected override void RefreshInfo(CSGetActiveCenterRes.ActiveInfo act)
    {
        string end = m_activeData.pvp_rank_info != null ? UnGfx.ConvertIntDateTime(m_activeData.pvp_rank_info.end_time_stamp).ToString("yyyy/MM/dd HH:mm") : string.Empty;
        m_lblInfo.text = "排名截止: " + end + "\n" + act.rule;
    }
}
