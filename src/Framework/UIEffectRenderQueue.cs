using UnityEngine;

/// <summary>
/// Keeps a 3D effect's renderer drawn in step with an NGUI panel: each frame its material's render
/// queue follows the panel's depth (NGUI panels start at queue 3000) and its sorting order the
/// panel's.
/// </summary>
public class UIEffectRenderQueue : MonoBehaviour
{
    public UIPanel panel;

    void LateUpdate()
    {
        Renderer r = GetComponent<Renderer>();
        if (panel == null || r == null)
        {
            return;
        }
        r.material.renderQueue = 3000 + panel.depth + 1;
        r.sortingOrder = panel.sortingOrder;
    }
}
