using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Purchases of Goods rows. Push sells for real money through the SDK's payment (SdkSys); Buy
/// pays gold or diamonds as the row's unit says (a real-money row goes to Push). A paid purchase
/// grants what the goods id sells (the gun whose goodsId it is, the hero whose goods_id it is)
/// and broadcasts "MSG_BUY_CALLBACK"(goodsId, true), "MSG_DATA_UPDATE" and
/// "MSG_CONSUME_UPDATE"(true), on which the screens showing goods refresh; an unpaid one
/// broadcasts "MSG_BUY_CALLBACK"(goodsId, false) and grants nothing. Goods paid with real money are
/// remembered (PlayerPrefs "TFire_BuyGoods_&lt;id&gt;") and can't be bought again.
/// </summary>
public class BuyMgr
{
    private const string BoughtKey = "TFire_BuyGoods_";

    private static BuyMgr instance;

    public static BuyMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new BuyMgr();
            }
            return instance;
        }
    }

    /// <summary>
    /// True while the goods is on sale and not bought yet.
    /// </summary>
    public bool CanBuyGoods(int goodsId)
    {
        return DataCenter.Instance.GoodsDB[goodsId] != null && PlayerPrefs.GetInt(BoughtKey + goodsId, 0) == 0;
    }

    /// <summary>
    /// The SDK's pay point of a goods: its Goods id.
    /// </summary>
    public int GetTruePayPoint(int goodsId)
    {
        return goodsId;
    }

    /// <summary>
    /// Buys with real money: opens the SDK's payment for the goods.
    /// </summary>
    public void Push(int goodsId, int position)
    {
        SdkSys.Instance.RequestPop(GetTruePayPoint(goodsId), position, LevelPatternMgr.Instance.GetNormalLevelID());
    }

    public void Buy(int goodsId, int position)
    {
        Buy(goodsId, position, 0);
    }

    /// <summary>
    /// Buys with gold or diamonds; after a paid purchase a pushGift goods (if any) is offered for
    /// real money.
    /// </summary>
    public void Buy(int goodsId, int position, int pushGift)
    {
        Goods goods = DataCenter.Instance.GoodsDB[goodsId];
        if (goods.unit == (int)AssetsType.RMB)
        {
            Push(goodsId, position);
            return;
        }
        bool diamond = goods.unit == (int)AssetsType.Diamond;
        bool paid = diamond ? CurrencyMgr.Instance.UseDiamond((int)goods.price) : CurrencyMgr.Instance.UseGold((int)goods.price);
        DataStatistics.StatisticsBuyGoods(goodsId, DataStatistics.buyPointType, paid);
        if (!paid)
        {
            TipMgr.Instance.setTipInfo(diamond ? "钻石不足" : "金币不足");
            Messenger.Broadcast<int, bool>("MSG_BUY_CALLBACK", goodsId, false);
            return;
        }
        Deliver(goodsId);
        if (pushGift != 0)
        {
            Push(pushGift, position);
        }
    }

    /// <summary>
    /// The SDK's answer to a payment (SdkSys.RequestPop).
    /// </summary>
    public void OnPayResult(int payPoint, bool paid)
    {
        int goodsId = payPoint;
        DataStatistics.StatisticsBuyGoods(goodsId, DataStatistics.buyPointType, paid);
        if (!paid)
        {
            Messenger.Broadcast<int, bool>("MSG_BUY_CALLBACK", goodsId, false);
            return;
        }
        Goods goods = DataCenter.Instance.GoodsDB[goodsId];
        CurrencyMgr.Instance.AddCostRMB(goods.price);
        PlayerPrefs.SetInt(BoughtKey + goodsId, PlayerPrefs.GetInt(BoughtKey + goodsId, 0) + 1);
        PlayerPrefs.Save();
        Deliver(goodsId);
    }

    private void Deliver(int goodsId)
    {
        List<WeaponConfig> guns = DataCenter.Instance.WeaponConfigDB.Query("select * from " + WeaponConfig.tableName + " where goodsId = @p0", goodsId);
        for (int i = 0; i < guns.Count; i++)
        {
            GoodsFactory.AddGoods(GoodsFactory.Goods((int)GoodsFactory.Types.TFire_Gun, guns[i].id));
        }
        List<PlayerAttr> roles = DataCenter.Instance.PlayerAttrDB.Query("select * from " + PlayerAttr.tableName + " where goods_id = @p0", goodsId);
        for (int i = 0; i < roles.Count; i++)
        {
            GoodsFactory.AddGoods(GoodsFactory.Goods((int)GoodsFactory.Types.TFire_Role, roles[i].id));
        }
        Messenger.Broadcast<int, bool>("MSG_BUY_CALLBACK", goodsId, true);
        Messenger.Broadcast("MSG_DATA_UPDATE");
        Messenger.Broadcast<bool>("MSG_CONSUME_UPDATE", true);
    }
}
