using UnityEngine;
using tf;

/// <summary>
/// Base of the plain event views: one window (the mode's view path) with the event's period on
/// LblTime and the mode's text on LblInfo. Show loads the window the first time and shows it again
/// after; Hide hides it and Close closes it.
/// </summary>
public abstract class ActivePlainMode : IActiveMode
{
    protected UIBase m_window;
    protected CSGetActiveInfoRes m_activeData;
    protected UILabel m_lblInfo;
    UILabel m_lblTime;
    readonly string m_viewPath;

    protected ActivePlainMode(string viewPath)
    {
        m_viewPath = viewPath;
    }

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
            UIManager.Instance.LoadUI(m_viewPath, OnLoadInfo);
        }
    }

    void OnLoadInfo(UIBase obj)
    {
        m_window = obj;
        m_lblTime = m_window.transform.Find("LblTime").GetComponent<UILabel>();
        m_lblInfo = m_window.transform.Find("LblInfo").GetComponent<UILabel>();
        OnLoadWindow();
        RefreshUI(m_activeData);
    }

    /// <summary>
    /// Finds the mode's own widgets of the just-loaded window, before its first refresh.
    /// </summary>
    protected virtual void OnLoadWindow()
    {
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
        RefreshInfo(act);
    }

    /// <summary>
    /// Fills the mode's text (and its button, if any) for m_activeData, the event act.
    /// </summary>
    protected abstract void RefreshInfo(CSGetActiveCenterRes.ActiveInfo act);
}
