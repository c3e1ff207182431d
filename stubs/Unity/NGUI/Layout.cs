// Stand-in for NGUI's layout: UIGrid lays its children out by cell size, UIScrollView resets, NGUITools adds children.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f, cellHeight = 200f;
    public int maxPerLine;
    public bool hideInactive = true;
    public bool sorting;
    public bool repositionNow;

    public List<Transform> GetChildList()
    {
        var list = new List<Transform>();
        foreach (Transform t in transform) if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
        return list;
    }

    /// <summary>
    /// sorting is never read, so children keep their hierarchy order; NGUI's UIGrid sorts them when
    /// asked.
    /// </summary>
    public void Reposition()
    {
        repositionNow = false;
        int x = 0, y = 0;
        foreach (Transform t in GetChildList())
        {
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, 0)
                : new Vector3(cellWidth * y, -cellHeight * x, 0);
            if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
        }
    }

    void Update() { if (repositionNow) Reposition(); }
}

/// <summary>
/// Fixed cells here; NGUI's UITable sizes its cells from each child's bounds.
/// </summary>
public class UITable : UIGrid { }

public class UIScrollView : MonoBehaviour
{
    public void ResetPosition() { transform.localPosition = Vector3.zero; }

    public void UpdatePosition() { }
}

public class UIWrapContent : MonoBehaviour { }

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab, parent.transform);
        go.name = prefab.name;
        go.layer = parent.layer;
        return go;
    }

    public static GameObject AddChild(GameObject parent)
    {
        var go = new GameObject("GameObject");
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    public static void SetActive(GameObject go, bool state) { go.SetActive(state); }

    public static void Destroy(Object obj) { Object.Destroy(obj); }
}
