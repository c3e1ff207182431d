using UnityEngine;
using tf;

/// <summary>
/// Recharge event: shows the period and the RMB recharged during it (OperateCenter counts purchases).
/// </summary>
public class ActiveRechargeMode : ActivePlainMode
{
    public ActiveRechargeMode()
        : base("UI/Prefab/ActiveRechargeInfo")
    {
    }

    protected override void RefreshInfo(CSGetActiveCenterRes.ActiveInfo act)
    {
        m_lblInfo.text = "活动期间已累计充值" + OperateCenter.Instance.MoneyFlyCount(act.id) + "元";
    }
}
