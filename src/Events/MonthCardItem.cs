/*
 * Shows one reward goods as an icon and a "name*count" label, such as "Gem*3".
 */
using UnityEngine;

/// <summary>
/// One daily month-card reward: icon and "name*count".
/// </summary>
public class MonthCardItem : MonoBehaviour
{
    public UITexture icon;
    public UILabel lblName;

    void Awake()
    {
        // The children must be named "icon" and "lblName" for these lookups.
        icon = transform.Find("icon").GetComponent<UITexture>();
        lblName = transform.Find("lblName").GetComponent<UILabel>();
    }

    public void setInfo(GoodsFactory.GoodsStandard goods)
    {
        UIHelper.SetTexture(icon, GoodsFactory.GetIconName(goods), false);
        lblName.text = GoodsFactory.GetGoodsName(goods) + "*" + goods.Number;
    }
}
