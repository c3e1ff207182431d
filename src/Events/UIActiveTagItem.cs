using UnityEngine;

/// <summary>
/// One tab of the event centre: an event tab (UIActiveItem: title, toggle and the badge of its
/// label type) with the title shown while chosen, a red dot and the event it stands for in mData.
/// The tab is named after its title, so each tab can be found by path.
/// </summary>
public class UIActiveTagItem : UIActiveItem
{
    public object mData;

    public GameObject cacheGo
    {
        get { return gameObject; }
    }

    public UILabel lblChoseTitle
    {
        get { return transform.Find("lblChoseTitle").GetComponent<UILabel>(); }
    }

    /// <summary>
    /// The label type picks the tab's badge; the event itself is known by mData, not by the
    /// tab's own type and id.
    /// </summary>
    public void SetIcon(int labelType)
    {
        UpdateItem(0, 0, lblTitle.text, labelType);
    }

    public void SetTitle(string title)
    {
        name = title;
        lblTitle.text = title;
        lblChoseTitle.text = title;
    }

    public void EnableRed(bool enable)
    {
        transform.Find("red").gameObject.SetActive(enable);
    }
}
