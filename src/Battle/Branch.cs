using System;
using UnityEngine;

/// <summary>
/// The enemy intro card (出将): name and description of a new enemy, shown after the close-up
/// camera has zoomed in. It stays up for showTime seconds, then hides and raises Finish.
/// </summary>
public class Branch : MonoBehaviour
{
    /// <summary>
    /// Raised when an intro card has been shown to the end.
    /// </summary>
    public static Action Finish;

    public float showTime = 3f;

    private float m_LeftTime = 0f;
    private bool m_IsShowing = false;

    public void Show()
    {
        m_LeftTime = showTime;
        m_IsShowing = true;
        gameObject.SetActive(true);
    }

    void Update()
    {
        if (!m_IsShowing)
        {
            return;
        }
        m_LeftTime -= Time.deltaTime;
        if (m_LeftTime <= 0f)
        {
            m_IsShowing = false;
            gameObject.SetActive(false);
            if (Finish != null)
            {
                Finish();
            }
        }
    }
}
