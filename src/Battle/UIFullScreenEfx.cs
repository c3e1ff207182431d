using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Full-screen effects (red hurt flash, green cure glow, ...): ShowEfx turns on the child named
/// after the effect type for the given seconds.
/// </summary>
public class UIFullScreenEfx : MonoBehaviour
{
    private Dictionary<UIEfxType, float> m_EndTimes = new Dictionary<UIEfxType, float>();

    public void ShowEfx(UIEfxType type, float time)
    {
        Transform efx = transform.Find(type.ToString());
        if (efx == null)
        {
            return;
        }
        efx.gameObject.SetActive(true);
        m_EndTimes[type] = Time.time + time;
    }

    void Update()
    {
        if (m_EndTimes.Count == 0)
        {
            return;
        }
        List<UIEfxType> ended = new List<UIEfxType>();
        foreach (KeyValuePair<UIEfxType, float> it in m_EndTimes)
        {
            if (Time.time >= it.Value)
            {
                ended.Add(it.Key);
            }
        }
        for (int i = 0; i < ended.Count; i++)
        {
            m_EndTimes.Remove(ended[i]);
            transform.Find(ended[i].ToString()).gameObject.SetActive(false);
        }
    }
}
