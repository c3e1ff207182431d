using System;
using UnityEngine;

/// <summary>
/// A countdown in whole seconds, run by Timer: optionally shows the time left on a label each
/// second and calls onOver when it reaches zero.
/// </summary>
public class TimeElapse
{
    private object m_Timer;
    private int m_LeftTime;
    private UILabel m_Label;
    private Action m_OnOver;
    private bool m_ShowMinute;

    /// <summary>
    /// showMinute: the label reads m:ss instead of plain seconds.
    /// </summary>
    public void Begin(int seconds, UILabel label, Action onOver, bool showMinute)
    {
        End();
        m_LeftTime = seconds;
        m_Label = label;
        m_OnOver = onOver;
        m_ShowMinute = showMinute;
        ShowTime();
        m_Timer = Timer.Instance.Add(1f, -1, OnSecond);
    }

    public void Begin(int seconds, Action onOver, bool showMinute)
    {
        Begin(seconds, null, onOver, showMinute);
    }

    public void End()
    {
        if (m_Timer != null)
        {
            Timer.Instance.Remove(m_Timer);
            m_Timer = null;
        }
    }

    public int GetLeftTime()
    {
        return m_LeftTime;
    }

    private void OnSecond()
    {
        m_LeftTime--;
        ShowTime();
        if (m_LeftTime <= 0)
        {
            End();
            if (m_OnOver != null)
            {
                m_OnOver();
            }
        }
    }

    private void ShowTime()
    {
        if (m_Label == null)
        {
            return;
        }
        if (m_ShowMinute)
        {
            m_Label.text = string.Format("{0}:{1:D2}", m_LeftTime / 60, m_LeftTime % 60);
        }
        else
        {
            m_Label.text = m_LeftTime.ToString();
        }
    }
}
