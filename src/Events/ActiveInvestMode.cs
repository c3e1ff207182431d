using UnityEngine;
using tf;

/// <summary>
/// Investment event: shows the period and the RMB spent during it (OperateCenter counts purchases).
/// </summary>
public class ActiveInvestMode : ActivePlainMode
{
    public ActiveInvestMode()
        : base("UI/Prefab/ActiveInvestInfo")
    {
    }

    protected override void RefreshInfo(CSGetActiveCenterRes.ActiveInfo act)
    {
        m_lblInfo.text = "活动期间已累计投资" + OperateCenter.Instance.MoneyFlyCount(act.id) + "元";
    }
}
