/*
 * Turns config rows into goods and sends each goods to the manager that owns it. Cost and Reward
 * rows become GoodsStandard arrays through AddSlot, which drops slots of type 0; switches on the
 * goods type then route each goods to CurrencyMgr, ItemMgr, GunMgr or RoleMgr to be checked, paid
 * or granted, or to the config tables for its name and icon. CanCostGoods(costId) and
 * CostGoodsByCostID both work from the same GetCostGoods list.
 */
using System.Collections.Generic;

/// <summary>
/// Goods of every kind (currencies, guns, items, ...): granting, cost checks and payment, reward
/// and cost rows turned into goods, and their names and icons. Types also names the local-storage
/// keys.
/// </summary>
public static class GoodsFactory
{
    /// <summary>
    /// The goods-type numbers double as storage keys: CurrencyMgr loads the gold, diamond and
    /// honour balances under TFire_Gold, TFire_Diamond and TFire_Honor.
    /// </summary>
    public enum Types
    {
        // Goods types (server goods_type values).
        TFire_Gold = 1,
        TFire_Diamond = 2,
        TFire_Gun = 3,
        TFire_Item = 4,
        TFire_Role = 5,
        TFire_TempGun = 6,
        TFire_EXP = 7,
        TFire_Honor = 8,
        TFire_TrueItem = 10,

        // Local-storage keys.
        TFire_LevelRewardAction = 100,
        TFire_SevenDayStartTime,
        TFire_NewComerGiftData,
        TFire_NewComerGetTimes,
        TFire_SignPush,
        TFire_SignTime,
        TFire_PVPGuide,
        TFire_LastBattleUseGun,
        TFire_TreasureActID,
        TFire_CheckinGetCounts,
        TFire_ActiveGetTimes,
        TFire_ActiveCostMoney,
        TFire_ActiveID,
        TFire_ActiveCoolSummer,
        TFire_ActiveData,
        TFire_ActiveSorceExchange,
        TFire_Athletics,
        TFire_ChallengeData,
        TFire_CostGold,
        TFire_CostDiamond,
        TFire_CostRMB,
    }

    /// <summary>
    /// A number of one goods: its type and id.
    /// </summary>
    public struct GoodsStandard
    {
        public int GoodsID;
        public Types GoodsType;
        /// <summary>
        /// The count granted, paid or shown; the reward window prints it after an "x".
        /// </summary>
        public int Number;

        /// <summary>
        /// GoodsType as its number.
        /// </summary>
        public int goType
        {
            // The setter accepts any int; a value with no named member still casts and then falls
            // to the default branch of each switch.
            get { return (int)GoodsType; }
            set { GoodsType = (Types)value; }
        }
    }

    public static GoodsStandard Goods(int type, int id)
    {
        GoodsStandard goods = new GoodsStandard();
        goods.GoodsType = (Types)type;
        goods.GoodsID = id;
        goods.Number = 1;
        return goods;
    }

    /// <summary>
    /// The goods of a Cost row; empty when the cost id has no row.
    /// </summary>
    public static GoodsStandard[] GetCostGoods(int costId)
    {
        List<GoodsStandard> goods = new List<GoodsStandard>();
        // When the lookup gives null the list stays empty; only the row's two slots are read.
        Cost cost = DataCenter.Instance.CostDB[costId];
        if (cost != null)
        {
            AddSlot(goods, cost.type1, cost.id1, cost.num1);
            AddSlot(goods, cost.type2, cost.id2, cost.num2);
        }
        return goods.ToArray();
    }

    /// <summary>
    /// True when every goods of the cost can be paid; false for a cost id with no goods.
    /// </summary>
    public static bool CanCostGoods(int costId)
    {
        GoodsStandard[] goods = GetCostGoods(costId);
        // An empty cost is not payable, so a missing row, or one whose two slots are both type 0,
        // gives false rather than true.
        if (goods.Length == 0)
        {
            return false;
        }
        for (int i = 0; i < goods.Length; i++)
        {
            if (!CanCostGoods(goods[i]))
            {
                return false;
            }
        }
        return true;
    }

    public static bool CanCostGoods(GoodsStandard goods)
    {
        return CanCostGoods(goods.GoodsType, goods.GoodsID, goods.Number);
    }

    public static bool CanCostGoods(Types type, int id, int num)
    {
        // Only gold, diamonds, honour and items can be checked; any other type, such as a gun or
        // hero slot, makes that goods unpayable and so fails the whole cost.
        switch (type)
        {
            case Types.TFire_Gold:
                return CurrencyMgr.Instance.CanCostGold(num);
            case Types.TFire_Diamond:
                return CurrencyMgr.Instance.CanCostDiamond(num);
            case Types.TFire_Honor:
                return CurrencyMgr.Instance.CanCostHonor(num);
            case Types.TFire_Item:
                return ItemMgr.Instance.CanCostItem(id, num);
            default:
                return false;
        }
    }

    public static void CostGoodsByCostID(int costId)
    {
        // Pays each goods in order without checking the whole cost first; CanCostGoods(costId) is
        // the check over the same list.
        GoodsStandard[] goods = GetCostGoods(costId);
        for (int i = 0; i < goods.Length; i++)
        {
            CostGoods(goods[i]);
        }
    }

    public static void CostGoods(GoodsStandard goods)
    {
        CostGoods(goods.GoodsType, goods.GoodsID, goods.Number);
    }

    public static void CostGoods(Types type, int id, int num)
    {
        // Types with no case here, guns and heroes among them, pass through without effect.
        switch (type)
        {
            case Types.TFire_Gold:
                CurrencyMgr.Instance.UseGold(num);
                break;
            case Types.TFire_Diamond:
                CurrencyMgr.Instance.UseDiamond(num);
                break;
            case Types.TFire_Honor:
                CurrencyMgr.Instance.UseHonor(num);
                break;
            case Types.TFire_Item:
                ItemMgr.Instance.UseItem(id, num);
                break;
        }
    }

    /// <summary>
    /// Grants the goods: currencies to CurrencyMgr, items to ItemMgr, a gun to GunMgr (at level 1
    /// with its configured quality; a gun already owned turns into its fragments there), a hero to
    /// RoleMgr.
    /// </summary>
    public static void AddGoods(GoodsStandard goods)
    {
        // Types with no case, such as TFire_TempGun, TFire_EXP and TFire_TrueItem, grant nothing,
        // although GetGoodsName and GetIconName still name EXP and temporary guns.
        switch (goods.GoodsType)
        {
            case Types.TFire_Gold:
                CurrencyMgr.Instance.AddGold(goods.Number);
                break;
            case Types.TFire_Diamond:
                CurrencyMgr.Instance.AddDiamond(goods.Number);
                break;
            case Types.TFire_Honor:
                CurrencyMgr.Instance.AddHonor(goods.Number);
                break;
            case Types.TFire_Item:
                ItemMgr.Instance.AddItem(goods.GoodsID, goods.Number);
                break;
            case Types.TFire_Gun:
                WeaponConfig weapon = DataCenter.Instance.WeaponConfigDB[goods.GoodsID];
                GunMgr.Instance.AddGun(goods.GoodsID, 1, weapon.weaponOrder, weapon.weaponQuality);
                break;
            case Types.TFire_Role:
                RoleMgr.Instance.AddRole(goods.GoodsID);
                break;
        }
    }

    public static void AddGoods(GoodsStandard[] goods)
    {
        for (int i = 0; i < goods.Length; i++)
        {
            AddGoods(goods[i]);
        }
    }

    public static void AddGoods(List<GoodsStandard> goods)
    {
        for (int i = 0; i < goods.Count; i++)
        {
            AddGoods(goods[i]);
        }
    }

    public static void AddRewardGoods(int rewardId)
    {
        // Looks the Reward row up by id and grants its filled slots in slot order, one AddGoods
        // call each.
        AddGoods(RewardConvertGoodsList(rewardId));
    }

    /// <summary>
    /// The goods of a Reward row (its filled slots, in order).
    /// </summary>
    public static GoodsStandard[] RewardConvertGoods(Reward reward)
    {
        List<GoodsStandard> goods = new List<GoodsStandard>();
        // Slots are read 1 to 4 and each of type 0 is skipped, so a row with slots 1 and 3 filled
        // gives a two-element array with slot 1 first.
        AddSlot(goods, reward.type1, reward.id1, reward.num1);
        AddSlot(goods, reward.type2, reward.id2, reward.num2);
        AddSlot(goods, reward.type3, reward.id3, reward.num3);
        AddSlot(goods, reward.type4, reward.id4, reward.num4);
        return goods.ToArray();
    }

    public static List<GoodsStandard> RewardConvertGoodsList(int rewardId)
    {
        // The List constructor copies the goods, so the returned list is the caller's own.
        return new List<GoodsStandard>(RewardConvertGoods(DataCenter.Instance.RewardDB[rewardId]));
    }

    public static string GetGoodsName(GoodsStandard goods)
    {
        switch (goods.GoodsType)
        {
            case Types.TFire_Gold:
                return "金币";
            case Types.TFire_Diamond:
                return "钻石";
            case Types.TFire_Honor:
                return "荣誉";
            case Types.TFire_EXP:
                return "经验";
            case Types.TFire_Gun:
            case Types.TFire_TempGun:
                return DataCenter.Instance.WeaponConfigDB[goods.GoodsID].weaponName;
            case Types.TFire_Role:
                return DataCenter.Instance.PlayerAttrDB[goods.GoodsID].heroName;
            default:
                // Every type without its own case, items and TFire_TrueItem included, is looked up
                // by GoodsID in the Items table.
                return DataCenter.Instance.ItemsDB[goods.GoodsID].name;
        }
    }

    public static string GetIconName(GoodsStandard goods)
    {
        switch (goods.GoodsType)
        {
            case Types.TFire_Gold:
                return "icon_gold";
            case Types.TFire_Diamond:
                return "icon_diamond";
            case Types.TFire_Honor:
                return "icon_honor";
            case Types.TFire_EXP:
                return "icon_exp";
            case Types.TFire_Gun:
            case Types.TFire_TempGun:
                return DataCenter.Instance.WeaponConfigDB[goods.GoodsID].weaponPic;
            case Types.TFire_Role:
                return DataCenter.Instance.PlayerAttrDB[goods.GoodsID].pic;
            default:
                // Same fall-through as GetGoodsName: any type not named above takes its icon from
                // the Items row for GoodsID.
                return DataCenter.Instance.ItemsDB[goods.GoodsID].icon;
        }
    }

    private static void AddSlot(List<GoodsStandard> goods, int type, int id, int num)
    {
        // Type 0 marks an unused slot; a slot with a type but a Number of 0 is still kept.
        if (type != 0)
        {
            GoodsStandard slot = new GoodsStandard();
            slot.GoodsType = (Types)type;
            slot.GoodsID = id;
            slot.Number = num;
            goods.Add(slot);
        }
    }
}
