using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list of rows under mGrid, cloned from the row template mItem (wired, or else the first
/// BasicItemView under the grid, which is kept hidden). Create shows the asked number of rows,
/// reusing those made before.
/// </summary>
public class BasicItemViewMag : MonoBehaviour
{
    public UIGrid mGrid;
    public BasicItemView mItem;

    private List<BasicItemView> rows = new List<BasicItemView>();

    void Awake()
    {
        if (mGrid == null)
        {
            mGrid = GetComponentInChildren<UIGrid>(true);
        }
        if (mItem == null)
        {
            mItem = mGrid.GetComponentInChildren<BasicItemView>(true);
        }
        mItem.gameObject.SetActive(false);
    }

    public List<BasicItemView> Create(int count)
    {
        while (rows.Count < count)
        {
            GameObject go = NGUITools.AddChild(mGrid.gameObject, mItem.gameObject);
            rows.Add(go.GetComponent<BasicItemView>());
        }
        List<BasicItemView> result = new List<BasicItemView>();
        for (int i = 0; i < rows.Count; i++)
        {
            rows[i].gameObject.SetActive(i < count);
            if (i < count)
            {
                result.Add(rows[i]);
            }
        }
        return result;
    }
}
