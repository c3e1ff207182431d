/*
 * Builds and shows the exchange shop window. Show asks for the prefab once, and when it arrives
 * OnLoadShop wires the close button, fills the rows from BuildData and sets the money display.
 * Later Show calls reactivate the loaded window and rebuild rows and money through RefreshUI.
 * isExist blocks a second load while the first is still pending, and Close clears it together with
 * the window reference, so the next Show loads the prefab anew.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Escape exchange shop: one row per Exchange table row, paid with the row's cost goods.
/// </summary>
public class ExchangeShopMag
{
    static ExchangeShopMag ins;
    public static ExchangeShopMag Ins
    {
        get
        {
            if (ins == null)
            {
                ins = new ExchangeShopMag();
            }
            return ins;
        }
    }

    UIExchangeShop m_window;
    /// <summary>
    /// Set when a load is requested and cleared by Close; it stops repeated Show calls from
    /// requesting the prefab again before OnLoadShop has run.
    /// </summary>
    bool isExist;

    public void Show()
    {
        // Window already loaded: reactivate it and rebuild its contents, since holdings may have
        // changed since it was last shown.
        if (m_window != null)
        {
            m_window.gameObject.SetActive(true);
            RefreshUI();
            return;
        }
        if (isExist)
        {
            return;
        }
        isExist = true;
        UIManager.Instance.LoadUI("UI/Prefab/ExchangeShop", OnLoadShop);
    }

    void OnLoadShop(UIBase obj)
    {
        m_window = obj as UIExchangeShop;
        m_window.m_ttitle.text = "兑换商店";
        UIEventListener.Get(m_window.m_btn_close).onClick = OnClickClose;
        // CreateIntegral builds the rows the first time; RefreshUI later passes a rebuilt list to
        // upIntegral instead.
        m_window.CreateIntegral(BuildData());
        RefreshMoney();
    }

    void OnClickClose(GameObject go)
    {
        SoundMgr.Instance.PlayClip("Click");
        Close();
    }

    /// <summary>
    /// Row data from the tables: the reward's icon and name, the cost's icon and count.
    /// </summary>
    List<UIExchangeShop.UIitem.Data> BuildData()
    {
        List<UIExchangeShop.UIitem.Data> list = new List<UIExchangeShop.UIitem.Data>();
        List<Exchange> rows = DataCenter.Instance.ExchangeDB.GetAllList();
        for (int i = 0; i < rows.Count; i++)
        {
            UIExchangeShop.UIitem.Data data = new UIExchangeShop.UIitem.Data();
            data.m_id = rows[i].id;
            data.m_islevel = false;
            // Only the first reward goods and the first cost goods are shown; a row with none
            // keeps the Data defaults for those fields.
            List<GoodsFactory.GoodsStandard> reward = GoodsFactory.RewardConvertGoodsList(rows[i].reward);
            if (reward.Count > 0)
            {
                data.m_iiconV = GoodsFactory.GetIconName(reward[0]);
                // A reward of 5 of goods named Gem shows as "Gem*5".
                data.m_tnameV = GoodsFactory.GetGoodsName(reward[0]) + "*" + reward[0].Number;
            }
            GoodsFactory.GoodsStandard[] cost = GoodsFactory.GetCostGoods(rows[i].cost);
            if (cost.Length > 0)
            {
                data.m_iconIocV = GoodsFactory.GetIconName(cost[0]);
                data.m_tpriceNumV = cost[0].Number.ToString();
            }
            list.Add(data);
        }
        return list;
    }

    /// <summary>
    /// The money icon and count show the first row's cost goods and how many the player holds.
    /// </summary>
    void RefreshMoney()
    {
        List<Exchange> rows = DataCenter.Instance.ExchangeDB.GetAllList();
        // With an empty table or a first row without cost goods, the money icon and count are left
        // as they were.
        if (rows.Count == 0)
        {
            return;
        }
        GoodsFactory.GoodsStandard[] cost = GoodsFactory.GetCostGoods(rows[0].cost);
        if (cost.Length == 0)
        {
            return;
        }
        UIHelper.SetTexture(m_window.m_imoney, GoodsFactory.GetIconName(cost[0]), false);
        // The held count is looked up in ItemMgr by the cost's GoodsID alone, whatever its goods
        // type.
        m_window.m_tAllNum.text = ItemMgr.Instance.GetItemNum((int)cost[0].GoodsID).ToString();
    }

    public void RefreshUI()
    {
        m_window.upIntegral(BuildData());
        RefreshMoney();
    }

    public void Close()
    {
        if (m_window != null)
        {
            m_window.Close();
            // Dropping the reference makes the next Show load the prefab rather than reactivate
            // it.
            m_window = null;
        }
        isExist = false;
    }
}
