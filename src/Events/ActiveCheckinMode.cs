/*
 * Shows the check-in event's count of claimed days and a claim button; a claim grants the goods of
 * the next unclaimed day in checkin_info, stores the claim time and the raised count in
 * OperateCenter, then redraws. Both the button's visibility and the click go through CanCheckin,
 * which compares the calendar day of the stored time with that of the server's current time.
 */
using UnityEngine;
using tf;

/// <summary>
/// Check-in event: one claim per server day, the next day's goods of checkin_info each time; the counters are OperateCenter's check-in records.
/// </summary>
public class ActiveCheckinMode : ActivePlainMode
{
    GameObject m_btnGet;

    public ActiveCheckinMode()
        : base("UI/Prefab/ActiveCheckinInfo")
    {
    }

    protected override void OnLoadWindow()
    {
        m_btnGet = m_window.transform.Find("BtnGet").gameObject;
        UIEventListener.Get(m_btnGet).onClick = OnClickGet;
    }

    protected override void RefreshInfo(CSGetActiveCenterRes.ActiveInfo act)
    {
        int count = OperateCenter.Instance.GetCheckinActiveSaveCounts();
        m_lblInfo.text = "已签到" + count + "天";
        m_btnGet.SetActive(CanCheckin());
    }

    /// <summary>
    /// A claim is open when the last claim was on an earlier server day and days remain.
    /// </summary>
    bool CanCheckin()
    {
        int count = OperateCenter.Instance.GetCheckinActiveSaveCounts();
        // The claimed count is also the index of the next day to grant, so it must stay below the
        // list length.
        if (count >= m_activeData.checkin_info.checkin_goods_info_list.Count)
        {
            return false;
        }
        // A missing or unparsable stored time leaves last at 0.
        uint last = 0;
        uint.TryParse(OperateCenter.Instance.GetCheckinActiveSaveTimes(), out last);
        // Days compare as yyyyMMdd integers, so a later calendar day is a larger number even
        // across month and year ends.
        int lastDay = int.Parse(UnGfx.ConvertIntDateTime(last).ToString("yyyyMMdd"));
        int today = int.Parse(UnGfx.ConvertIntDateTime(OperateCenter.Instance.curTimeStamp).ToString("yyyyMMdd"));
        return lastDay < today;
    }

    void OnClickGet(GameObject go)
    {
        // Checked again on click, so a click cannot grant a second claim on a day that already has
        // one.
        if (!CanCheckin())
        {
            return;
        }
        int count = OperateCenter.Instance.GetCheckinActiveSaveCounts();
        CheckinGoodsInfo day = m_activeData.checkin_info.checkin_goods_info_list[count];
        GoodsFactory.GoodsStandard[] goods = new GoodsFactory.GoodsStandard[day.goods_info_list.Count];
        for (int i = 0; i < goods.Length; i++)
        {
            goods[i].GoodsID = day.goods_info_list[i].goods_id;
            goods[i].GoodsType = (GoodsFactory.Types)day.goods_info_list[i].goods_type;
            goods[i].Number = day.goods_info_list[i].goods_num;
        }
        GoodsFactory.AddGoods(goods);
        // Storing the current time closes claims until the next server day; the raised count moves
        // the next claim to the following list entry.
        OperateCenter.Instance.SetCheckinActiveSaveTimes(OperateCenter.Instance.curTimeStamp);
        OperateCenter.Instance.SetCheckinActiveSaveCounts(count + 1);
        UIRewardMgr.Instance.LoadUIByReward(goods, null, true, "签到奖励", UIRewardMgr.ShowState.Get);
        RefreshUI(m_activeData);
    }
}
