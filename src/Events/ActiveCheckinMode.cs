using UnityEngine;
using tf;

/// <summary>
/// Check-in event: one claim per server day, the next day's goods of checkin_info each time; the counters are OperateCenter's check-in records.
/// </summary>
public class ActiveCheckinMode : IActiveMode
{
    UIBase m_window;
    CSGetActiveInfoRes m_activeData;
    UILabel m_lblTime;
    UILabel m_lblInfo;
    GameObject m_btnGet;

    public void Show(CSGetActiveInfoRes activeData)
    {
        m_activeData = activeData;
        if (m_window != null)
        {
            m_window.gameObject.SetActive(true);
            RefreshUI(activeData);
        }
        else
        {
            UIManager.Instance.LoadUI("UI/Prefab/ActiveCheckinInfo", OnLoadInfo);
        }
    }

    void OnLoadInfo(UIBase obj)
    {
        m_window = obj;
        m_lblTime = m_window.transform.Find("LblTime").GetComponent<UILabel>();
        m_lblInfo = m_window.transform.Find("LblInfo").GetComponent<UILabel>();
        m_btnGet = m_window.transform.Find("BtnGet").gameObject;
        UIEventListener.Get(m_btnGet).onClick = OnClickGet;
        RefreshUI(m_activeData);
    }

    public void Hide()
    {
        if (m_window != null)
        {
            m_window.gameObject.SetActive(false);
        }
        m_activeData = null;
    }

    public void Close()
    {
        if (m_window != null)
        {
            m_window.Close(20f);
            m_window = null;
        }
    }

    public void RefreshUI(CSGetActiveInfoRes activeData)
    {
        m_activeData = activeData;
        CSGetActiveCenterRes.ActiveInfo act = OperateCenter.Instance.GetDuringActive((EnmActiveType)activeData.active_type);
        m_lblTime.text = UnGfx.ConvertIntDateTime(act.start_timestamp).ToString("yyyy/MM/dd") + "-" + UnGfx.ConvertIntDateTime(act.end_timestamp).ToString("yyyy/MM/dd");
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
        if (count >= m_activeData.checkin_info.checkin_goods_info_list.Count)
        {
            return false;
        }
        uint last = 0;
        uint.TryParse(OperateCenter.Instance.GetCheckinActiveSaveTimes(), out last);
        int lastDay = int.Parse(UnGfx.ConvertIntDateTime(last).ToString("yyyyMMdd"));
        int today = int.Parse(UnGfx.ConvertIntDateTime(OperateCenter.Instance.curTimeStamp).ToString("yyyyMMdd"));
        return lastDay < today;
    }

    void OnClickGet(GameObject go)
    {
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
        OperateCenter.Instance.SetCheckinActiveSaveTimes(OperateCenter.Instance.curTimeStamp);
        OperateCenter.Instance.SetCheckinActiveSaveCounts(count + 1);
        UIRewardMgr.Instance.LoadUIByReward(goods, null, true, "签到奖励", UIRewardMgr.ShowState.Get);
        RefreshUI(m_activeData);
    }
}
