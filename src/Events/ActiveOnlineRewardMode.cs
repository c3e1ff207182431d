using UnityEngine;
using tf;

/// <summary>
/// Online-gift event: shows the period and the event's rule text.
/// </summary>
public class ActiveOnlineRewardMode : ActivePlainMode
{
    public ActiveOnlineRewardMode()
        : base("UI/Prefab/ActiveOnlineRewardInfo")
    {
    }

    protected override void RefreshInfo(CSGetActiveCenterRes.ActiveInfo act)
    {
        m_lblInfo.text = act.rule;
    }
}
