using UnityEngine;

/// <summary>
/// Base of every screen (the root component of a view loaded by UIManager). Screens hide Awake,
/// Start and OnDestroy with their own and call the base; Close destroys the view.
/// </summary>
public class UIBase : MonoBehaviour
{
    public virtual void Awake()
    {
    }

    public virtual void Start()
    {
    }

    protected virtual void OnDestroy()
    {
    }

    /// <summary>
    /// Destroys the view (at the end of the frame, as Unity's Destroy does).
    /// </summary>
    public void Close()
    {
        Close(0f);
    }

    /// <summary>
    /// Destroys the view at the end of the frame. delay is how long the original kept the view's
    /// loaded asset cached after closing; the view itself goes now, so it is neither shown nor
    /// listening after the frame.
    /// </summary>
    public void Close(float delay)
    {
        Destroy(gameObject);
    }
}
