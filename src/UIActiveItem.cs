/*
 * One selectable activity row. UpdateItem stores a type and an id along with the title and badge,
 * and a click passes the stored pair to whatever SelectActiveCall holds.
 */
using UnityEngine;

public class UIActiveItem : MonoBehaviour
{
    public UILabel lblTitle;
    public UIToggle tglSelf;
    public delegate void SelectActiveDelegate(int type, int id);
    public SelectActiveDelegate SelectActiveCall;

    private int activeType;
    private int activeID;
    private Transform cacheTr;
    private UISprite sprHot;
    private UISprite sprNew;
    private UISprite sprLimit;

    void Awake()
    {
        cacheTr = transform;
        tglSelf = cacheTr.GetComponent<UIToggle>();
        lblTitle = cacheTr.Find("lblTitle").GetComponent<UILabel>();
        sprHot = cacheTr.Find("sprHot").GetComponent<UISprite>();
        sprNew = cacheTr.Find("sprNew").GetComponent<UISprite>();
        sprLimit = cacheTr.Find("sprLimit").GetComponent<UISprite>();
        // The handler added here is removed again in OnDestroy, so a destroyed row leaves no
        // handler on its listener.
        UIEventListener.Get(gameObject).onClick += ClickSelf;
    }

    void OnDestroy()
    {
        UIEventListener.Get(gameObject).onClick -= ClickSelf;
    }

    private void ClickSelf(GameObject go)
    {
        // A click with no subscriber does nothing; before UpdateItem has run, the pair sent is 0
        // and 0.
        if (SelectActiveCall != null)
        {
            SelectActiveCall(activeType, activeID);
        }
    }

    public void UpdateItem(int actType, int actID, string title, int label_Type)
    {
        activeType = actType;
        activeID = actID;
        lblTitle.text = title;
        // At most one badge shows: 1 lights sprLimit, 2 lights sprHot and 3 lights sprNew, while 0
        // or any other value hides all three.
        sprHot.enabled = (label_Type != 0 && (label_Type == 2));
        sprNew.enabled = (label_Type != 0 && (label_Type == 3));
        sprLimit.enabled = (label_Type != 0 && (label_Type == 1));
    }
}
