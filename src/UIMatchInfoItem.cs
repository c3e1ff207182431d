/*
 * Shows one row of a match list: a highlight sprite, a name and two counts.
 */
using UnityEngine;

public class UIMatchInfoItem : MonoBehaviour
{
    public UISprite sprOwn;
    public UILabel lblName;
    public UILabel lblKill;
    public UILabel lblDeath;

    private Transform cacheTr;

    void Awake()
    {
        cacheTr = transform;
        sprOwn = cacheTr.Find("sprOwnBg").GetComponent<UISprite>();
        lblName = cacheTr.Find("lblName").GetComponent<UILabel>();
        lblKill = cacheTr.Find("lblKill").GetComponent<UILabel>();
        lblDeath = cacheTr.Find("lblDeath").GetComponent<UILabel>();
    }

    public void UpdateItem(bool isOwn, string name, int kill, int death)
    {
        // isOwn only toggles the highlight sprite. The counts go through
        // ConstStringTable.GetNumIntern.
        sprOwn.enabled = isOwn;
        lblName.text = name;
        lblKill.text = ConstStringTable.GetNumIntern(kill);
        lblDeath.text = ConstStringTable.GetNumIntern(death);
    }

    /// <summary>
    /// Empties every text but lets the caller still choose the highlight, which leaves the row
    /// blank.
    /// </summary>
    public void UpdateItem(bool show)
    {
        sprOwn.enabled = show;
        lblName.text = string.Empty;
        lblKill.text = string.Empty;
        lblDeath.text = string.Empty;
    }
}
