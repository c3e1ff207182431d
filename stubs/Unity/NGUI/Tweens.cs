// Stand-in for NGUI's tweens: they run over frames (Time.deltaTime) and fire onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    /// <summary>
    /// delay is never read, so a tween moves from its first frame, while NGUI's tweener first waits
    /// delay seconds.
    /// </summary>
    public float delay;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    float factor;
    bool forward = true;
    bool running;

    public float tweenFactor { get { return factor; } set { factor = Mathf.Clamp01(value); Sample(factor); } }

    protected abstract void Sample(float f);

    public void PlayForward() { Play(true); }

    public void PlayReverse() { Play(false); }

    public void Play(bool forward)
    {
        this.forward = forward;
        running = true;
        enabled = true;
    }

    public void ResetToBeginning() { factor = forward ? 0f : 1f; Sample(factor); }

    public void AddOnFinished(EventDelegate.Callback call) { EventDelegate.Add(onFinished, call); }

    public void SetOnFinished(EventDelegate.Callback call) { EventDelegate.Set(onFinished, call); }

    void Update()
    {
        if (!running) return;
        // The step uses Time.deltaTime, which timeScale scales, while NGUI's tweens ignore time
        // scale by default and step by real time.
        float step = duration > 0 ? Time.deltaTime / duration : 1f;
        factor = Mathf.Clamp01(factor + (forward ? step : -step));
        Sample(factor);
        if (forward ? factor >= 1f : factor <= 0f)
        {
            running = false;
            EventDelegate.Execute(onFinished);
        }
    }

    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T tween = go.GetComponent<T>();
        if (tween == null) tween = go.AddComponent<T>();
        tween.duration = duration;
        tween.factor = 0f;
        tween.Play(true);
        return tween;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;

    protected override void Sample(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition t = Begin<TweenPosition>(go, duration);
        t.from = go.transform.localPosition;
        t.to = pos;
        return t;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;

    protected override void Sample(float f) { transform.localScale = Vector3.Lerp(from, to, f); }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale t = Begin<TweenScale>(go, duration);
        t.from = go.transform.localScale;
        t.to = scale;
        return t;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;

    protected override void Sample(float f)
    {
        UIRect rect = GetComponent<UIRect>();
        if (rect != null) rect.alpha = Mathf.Lerp(from, to, f);
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;

    protected override void Sample(float f) { transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, f)); }
}
