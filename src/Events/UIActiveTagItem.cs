using UnityEngine;

/// <summary>
/// One tab of the event centre: icon, title (normal and chosen), red dot, and the event it stands
/// for in mData.
/// </summary>
public class UIActiveTagItem : MonoBehaviour
{
    public UIToggle tglSelf;
    public UILabel lblTitle;
    public UILabel lblChoseTitle;
    public UISprite sprIcon;
    public GameObject red;
    public object mData;

    public GameObject cacheGo
    {
        get { return gameObject; }
    }

    void Awake()
    {
        tglSelf = GetComponent<UIToggle>();
        lblTitle = transform.Find("lblTitle").GetComponent<UILabel>();
        lblChoseTitle = transform.Find("lblChoseTitle").GetComponent<UILabel>();
        sprIcon = transform.Find("icon").GetComponent<UISprite>();
        red = transform.Find("red").gameObject;
    }

    /// <summary>
    /// The label type of the event picks the icon sprite "activeLabel&lt;type&gt;".
    /// </summary>
    public void SetIcon(int labelType)
    {
        sprIcon.spriteName = "activeLabel" + labelType;
    }

    public void SetTitle(string title)
    {
        lblTitle.text = title;
        lblChoseTitle.text = title;
    }

    public void EnableRed(bool enable)
    {
        red.SetActive(enable);
    }
}
