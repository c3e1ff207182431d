using UnityEngine;

/// <summary>
/// A touch stick of the battle screen (move stick or fire stick). Presses and drags on it are
/// sent to every handler of the static RockerEvent, tagged with the stick's name ("Fire" for the
/// fire stick).
/// </summary>
public class Rocker : MonoBehaviour
{
    public class RockerData
    {
        public string name;
        public bool isPress;
        public Vector2 delta;
    }

    public delegate void RockerEventHandler(RockerData data);

    /// <summary>
    /// A plain static delegate, not an event: the guide assigns it with = as well as +=/-=.
    /// </summary>
    public static RockerEventHandler RockerEvent;

    public string rockerName = "Move";
    public UISprite centerSp;       //中心图标 (Bg/Center/Ccsp)

    private RockerData m_Data = new RockerData();

    public void SetCenterSp(string spriteName)
    {
        if (centerSp != null)
        {
            centerSp.spriteName = spriteName;
        }
    }

    void OnPress(bool isPressed)
    {
        m_Data.name = rockerName;
        m_Data.isPress = isPressed;
        if (!isPressed)
        {
            m_Data.delta = Vector2.zero;
        }
        SendEvent();
    }

    void OnDrag(Vector2 delta)
    {
        m_Data.name = rockerName;
        m_Data.isPress = true;
        m_Data.delta = delta;
        SendEvent();
    }

    private void SendEvent()
    {
        if (RockerEvent != null)
        {
            RockerEvent(m_Data);
        }
    }
}
