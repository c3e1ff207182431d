// Stand-in for NGUI's interaction: a click is SendMessage("OnClick") on the object; UIButton runs its onClick
// delegates, UIToggle flips its value, UIEventListener calls onClick with the object.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    readonly Callback callback;

    public EventDelegate(Callback call) { callback = call; }

    public void Execute() { callback?.Invoke(); }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate d in list.ToArray()) d.Execute();
    }

    /// <summary>
    /// A callback already in the list is added again here; NGUI's EventDelegate.Add skips one that
    /// is already there.
    /// </summary>
    public static void Add(List<EventDelegate> list, Callback call) { list.Add(new EventDelegate(call)); }

    public static void Set(List<EventDelegate> list, Callback call) { list.Clear(); list.Add(new EventDelegate(call)); }
}

public class UIButtonColor : MonoBehaviour
{
    public GameObject tweenTarget;
}

public class UIButton : UIButtonColor
{
    public static UIButton current;
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public bool isEnabled = true;
    public string normalSprite;

    void OnClick()
    {
        if (!isEnabled) return;
        current = this;
        EventDelegate.Execute(onClick);
        current = null;
    }
}

public class UIToggle : MonoBehaviour
{
    public static UIToggle current;
    public int group;
    public bool startsActive;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    bool state;
    bool started;

    public bool value
    {
        get { return started ? state : startsActive; }
        set { Set(value, true); }
    }

    void Awake()
    {
        if (!started) { state = startsActive; started = true; }
    }

    void OnClick()
    {
        // Clicking a checked toggle in a group leaves it checked; NGUI's UIToggle lets it uncheck
        // when optionCanBeNone is set, a field this stub lacks.
        if (group != 0 && value) return;
        value = !value;
    }

    public void Set(bool state, bool notify)
    {
        started = true;
        if (this.state == state) return;
        // Only toggles under the same parent are unchecked; NGUI's UIToggle unchecks each enabled
        // toggle of the group, wherever it is.
        if (state && group != 0 && transform.parent != null)
        {
            foreach (UIToggle other in transform.parent.GetComponentsInChildren<UIToggle>(true))
                if (other != this && other.group == group && other.value) other.Set(false, notify);
        }
        this.state = state;
        if (notify)
        {
            UIToggle previous = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = previous;
        }
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public object parameter;
    public VoidDelegate onClick;
    public VoidDelegate onDoubleClick;
    public BoolDelegate onPress;
    public BoolDelegate onHover;
    public VectorDelegate onDrag;
    public VoidDelegate onDragStart;
    public VoidDelegate onDragEnd;

    void OnClick() { onClick?.Invoke(gameObject); }

    void OnDoubleClick() { onDoubleClick?.Invoke(gameObject); }

    void OnPress(bool isPressed) { onPress?.Invoke(gameObject, isPressed); }

    void OnDrag(Vector2 delta) { onDrag?.Invoke(gameObject, delta); }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }
}

public static class UICamera
{
    public static Camera mainCamera;
    public static Camera currentCamera;
    public static GameObject hoveredObject;
    public static Vector3 lastTouchPosition;
}
