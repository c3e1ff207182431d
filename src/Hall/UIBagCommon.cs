using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The side bag panel of the level-prep screens ("UI/Prefab/BagCommon"): a title, the gun category
/// tabs (up_grid, toggles named by gun type 1-4), and one UIBagCommonItem row per hero or gun
/// (cloned from scrollview/item into scrollview/grid). The return button closes it through
/// UIBagCommonMgr.
/// </summary>
public class UIBagCommon : UIBase
{
    public UILabel lblTitle;
    public UIGrid up_grid;
    public List<UIToggle> gunTypeList = new List<UIToggle>();

    private UIScrollView scrollView;
    private UIGrid grid;
    private GameObject itemTemplate;
    private List<UIBagCommonItem> items = new List<UIBagCommonItem>();

    private void Awake()
    {
        base.Awake();
        lblTitle = transform.Find("lblTitle").GetComponent<UILabel>();
        up_grid = transform.Find("up_grid").GetComponent<UIGrid>();
        for (int i = 0; i < up_grid.transform.childCount; i++)
        {
            UIToggle toggle = up_grid.transform.GetChild(i).GetComponent<UIToggle>();
            gunTypeList.Add(toggle);
            UIEventListener.Get(toggle.gameObject).onClick = OnClickType;
        }
        scrollView = transform.Find("scrollview").GetComponent<UIScrollView>();
        grid = transform.Find("scrollview/grid").GetComponent<UIGrid>();
        itemTemplate = transform.Find("scrollview/item").gameObject;
        UIEventListener.Get(transform.Find("btnReturn").gameObject).onClick = OnClickReturn;
    }

    /// <summary>
    /// Shows the rows for a new list, from the top.
    /// </summary>
    public void RefreshScrollView(List<ActorDataComp> datas)
    {
        RefreshGridDatas(datas);
        scrollView.ResetPosition();
    }

    /// <summary>
    /// Fills the rows in order with the given data; rows beyond the list are hidden.
    /// </summary>
    public void RefreshGridDatas(List<ActorDataComp> datas)
    {
        for (int i = 0; i < datas.Count; i++)
        {
            if (i == items.Count)
            {
                GameObject item = NGUITools.AddChild(grid.gameObject, itemTemplate);
                item.SetActive(true);
                items.Add(item.GetComponent<UIBagCommonItem>());
            }
            items[i].gameObject.SetActive(true);
            items[i].SetData(datas[i]);
        }
        for (int i = datas.Count; i < items.Count; i++)
        {
            items[i].gameObject.SetActive(false);
        }
        grid.Reposition();
    }

    void OnClickType(GameObject go)
    {
        UIBagCommonMgr.Instance.RefreshTypeUI((UIBagCommonMgr.ShowType)int.Parse(go.name));
    }

    void OnClickReturn(GameObject go)
    {
        UIBagCommonMgr.Instance.CloseSelf();
    }
}
