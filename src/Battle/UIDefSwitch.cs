using System;
using UnityEngine;

/// <summary>
/// An on/off switch (auto fire). A click flips it and tells the owner; SetOnOff only changes
/// what it shows.
/// </summary>
public class UIDefSwitch : MonoBehaviour
{
    public GameObject onObj;    //开 (on)
    public GameObject offObj;   //关 (off)

    private bool m_IsOn;
    private Action<bool> m_OnToggle;

    public void SetState(bool isOn, Action<bool> onToggle)
    {
        m_OnToggle = onToggle;
        SetOnOff(isOn);
    }

    public void SetOnOff(bool isOn)
    {
        m_IsOn = isOn;
        if (onObj != null)
        {
            onObj.SetActive(isOn);
        }
        if (offObj != null)
        {
            offObj.SetActive(!isOn);
        }
    }

    void OnClick()
    {
        SetOnOff(!m_IsOn);
        if (m_OnToggle != null)
        {
            m_OnToggle(m_IsOn);
        }
    }
}
