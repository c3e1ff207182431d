/*
 * Fills one award entry: an icon texture and a text label. The string overload sets both directly.
 * The goods overloads get the icon and name from GoodsFactory and write the label as name, "*",
 * then the count, so 3 of an item named Gold shows "Gold*3". TFire_Diamond, TFire_Honor and
 * TFire_Gold icons are set pixel-perfect; other goods use default sizing or the given width and
 * height.
 */
using UnityEngine;

public class UIAwardItem : MonoBehaviour
{
    public UITexture txtIcon;
    public UILabel lblName;

	/// <summary>
	/// Children are found by fixed names, so a prefab without "icon" or "content" makes Find return
	/// null and GetComponent throw.
	/// </summary>
	void Awake()
	{
        txtIcon = transform.Find("icon").GetComponent<UITexture>();
        lblName = transform.Find("content").GetComponent<UILabel>();
    }

    public void UpdateItem(string iconName, string name)
    {
        UIHelper.SetTexture(txtIcon, iconName, true);
        lblName.text = name;
    }

    public void UpdateItem(GoodsFactory.GoodsStandard goods)
    {
        // Pixel-perfect sizing is chosen only for the three TFire currency types; every other
        // goods type keeps the icon's current size.
        bool makePixelPerfect = false;
        if (goods.GoodsType == GoodsFactory.Types.TFire_Diamond ||
            goods.GoodsType == GoodsFactory.Types.TFire_Honor ||
            goods.GoodsType == GoodsFactory.Types.TFire_Gold)
        {
            makePixelPerfect = true;
        }
        UIHelper.SetTexture(txtIcon, GoodsFactory.GetIconName(goods), makePixelPerfect);
        lblName.text = GoodsFactory.GetGoodsName(goods) + "*" + goods.Number;
    }

    /// <summary>
    /// Currency types ignore width and height and take the same path as the single-argument
    /// overload.
    /// </summary>
    public void UpdateItem(GoodsFactory.GoodsStandard goods, int width, int height)
    {
        if (goods.GoodsType == GoodsFactory.Types.TFire_Diamond ||
            goods.GoodsType == GoodsFactory.Types.TFire_Honor ||
            goods.GoodsType == GoodsFactory.Types.TFire_Gold)
        {
            UIHelper.SetTexture(txtIcon, GoodsFactory.GetIconName(goods), true);
        }
        else
        {
            UIHelper.SetTexture(txtIcon, GoodsFactory.GetIconName(goods), width, height);
        }
        lblName.text = GoodsFactory.GetGoodsName(goods) + "*" + goods.Number;
    }
}
