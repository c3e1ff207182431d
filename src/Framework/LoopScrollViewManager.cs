using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A scrolled list fed with data: RefreshLoopScrollView shows one row per entry of itemDatas,
/// cloned under mGrid from the row template mItem (wired, or else the grid's first child, kept
/// hidden), and hands each row its entry: the row's components get UpdateData(entry)
/// (LoopBaseItem.UpdateData, or a row script's own UpdateData(object)).
/// </summary>
public class LoopScrollViewManager : MonoBehaviour
{
    public UIGrid mGrid;
    public GameObject mItem;

    public List<object> itemDatas = new List<object>();

    private List<GameObject> rows = new List<GameObject>();

    void Awake()
    {
        if (mGrid == null)
        {
            mGrid = GetComponentInChildren<UIGrid>(true);
        }
        if (mItem == null)
        {
            mItem = mGrid.transform.GetChild(0).gameObject;
        }
        mItem.SetActive(false);
    }

    public void RefreshLoopScrollView()
    {
        while (rows.Count < itemDatas.Count)
        {
            rows.Add(NGUITools.AddChild(mGrid.gameObject, mItem));
        }
        for (int i = 0; i < rows.Count; i++)
        {
            rows[i].SetActive(i < itemDatas.Count);
            if (i < itemDatas.Count)
            {
                rows[i].name = ConstStringTable.GetNumIntern(i);
                rows[i].SendMessage("UpdateData", itemDatas[i]);
            }
        }
        mGrid.Reposition();
    }
}
