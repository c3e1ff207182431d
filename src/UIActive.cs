/*
 * Holds the activity window's widgets. Awake runs the base setup, then finds each widget by a
 * fixed child path: the top bar, the tag scroll view and grid, the tag template inside the grid,
 * and the empty-state object.
 */
using UnityEngine;

public class UIActive : UIBase
{
    public UITop windowTop;               // 顶部

    public UIScrollView tagScrollView;      // 显示标签的滚动条
    public UIGrid tagGrid;                // 显示标签列表
    private Transform cacheTr;
    public UIActiveTagItem tagPrefab;     // 标签预制件

    public GameObject noActive;          // 无活动
    void Awake()
    {
        base.Awake();
        cacheTr = transform;
        windowTop = cacheTr.Find("windowTop").GetComponent<UITop>();

        tagScrollView = cacheTr.Find("tagScrollView").GetComponent<UIScrollView>();
        tagGrid = cacheTr.Find("tagScrollView/tagGrid").GetComponent<UIGrid>();
        // The template is a child of the grid itself, so it exists under the grid before any tags
        // are added.
        tagPrefab = cacheTr.Find("tagScrollView/tagGrid/TagItem").GetComponent<UIActiveTagItem>();
        noActive = cacheTr.Find("noActive").gameObject;
    }
}
