using UnityEngine;

/// <summary>
/// The level clock of the battle screen (sprite_timeBG/timecount): shows the time spent in the
/// level as m:ss.
/// </summary>
public class TimeCount : MonoBehaviour
{
    public UILabel timeLabel;

    private int m_LastSecond = -1;

    void Update()
    {
        int second = (int)Time.timeSinceLevelLoad;
        if (second != m_LastSecond && timeLabel != null)
        {
            m_LastSecond = second;
            timeLabel.text = string.Format("{0}:{1:D2}", second / 60, second % 60);
        }
    }
}
