using UnityEngine;
using tf;

/// <summary>
/// Investment event: shows the period and the RMB spent during it (OperateCenter counts purchases).
/// </summary>
public class ActiveInvestMode : IActiveMode
{
    UIBase m_window;
    CSGetActiveInfoRes m_activeData;
    UILabel m_lblTime;
    UILabel m_lblInfo;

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
            UIManager.Instance.LoadUI("UI/Prefab/ActiveInvestInfo", OnLoadInfo);
        }
    }

    void OnLoadInfo(UIBase obj)
    {
        m_window = obj;
        m_lblTime = m_window.transform.Find("LblTime").GetComponent<UILabel>();
        m_lblInfo = m_window.transform.Find("LblInfo").GetComponent<UILabel>();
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
        m_lblInfo.text = "活动期间已累计投资" + OperateCenter.Instance.MoneyFlyCount(act.id) + "元";
    }
}
