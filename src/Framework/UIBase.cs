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
    /// Hides the view and destroys it at the end of the frame.
    /// </summary>
    public void Close()
    {
        Close(0f);
    }

    /// <summary>
    /// Hides the view at once (its OnDisable runs now, while its manager still holds it) and
    /// destroys it at the end of the frame. delay is how long the original kept the view's loaded
    /// asset cached after closing.
    /// </summary>
    public void Close(float delay)
    {
        gameObject.SetActive(false);
        Destroy(gameObject);
    }
}
