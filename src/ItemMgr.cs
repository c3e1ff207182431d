/*
 * Keeps the player's item inventory in memory, mirrored by a local storage model. On first access,
 * the lazy singleton loads each stored item with a positive count into ItemBag, keyed by ID, and
 * into ItemEquip, sorted by descending ID. AddItem, UseItem and ClearLocalData each update the
 * storage model and both collections together. Weapon debris for an owned, fully maxed gun becomes
 * diamonds instead of an item. A separate battle bag counts items added during a battle and never
 * touches stored data.
 */
using UnityEngine;
using System.Collections.Generic;
using static GoodsFactory;
using LuaInterface;
using Net;
using tf;

/// <summary>
/// 背包表的ID必须与物品的ID保持一致
/// </summary>
public class ItemMgr
{

    public enum ItemType
    {
        T1_BattleCconsume = 1,
        T2_WeaponDebris = 2,
        T3_ = 3,
        T4_Activity = 4,
        T5_ConsumableMaterial = 5,
        T6_SkillPoint = 6,
        T7_GoldenKey = 7,
        T8_SupplySuit = 8,
        T9_BattleCollect = 9,
        T10_ = 10,
        T11_ = 11,
        T12_ = 12,
        T13_ = 13,
        All = 99,
    }

    static ItemMgr m_Instance;

    /// <summary>
    /// The first access both creates and initializes the manager, and Init reads local storage, so
    /// LocalStorageMgr must be usable by then.
    /// </summary>
    public static ItemMgr Instance {
        get
        {
            if(m_Instance == null){
                m_Instance = new ItemMgr();
                m_Instance.Init();
            }
            return m_Instance;
        }
    }
    
    public GoodsStandard m_ShowBattleItem = new GoodsStandard();

    private StorageItemModel LocalModel;

    //<itemID,ItemData>
    public Dictionary<int, ItemData> ItemBag;
    /// <summary>
    /// Holds the same ItemData objects as ItemBag, sorted by ID from high to low, so GetEquipItem
    /// returns the item with the highest ID.
    /// </summary>
    public List<ItemData> ItemEquip;
    /// <summary>
    /// Maps item ID to count for the current battle.
    /// </summary>
    private Dictionary<int, int> BattleItemBag; 

    public void Init()
    {
        LocalModel = LocalStorageMgr.Instance.GetLocalData<StorageItemModel>(GoodsFactory.Types.TFire_Item);
        InitItemBag();
    }

    public void InitItemBag()
    {
        ItemBag = new Dictionary<int, ItemData>();
        ItemEquip = new List<ItemData>();
        // Stored entries with a count of zero or less are skipped, so used-up items do not come
        // back. Each ItemID may appear only once, because Dictionary.Add throws on a repeated key.
        for (int i = 0; i < LocalModel.Datas.Count; i++)
        {
            if (LocalModel.Datas[i].Number > 0)
            {
                ItemData item = new ItemData();
                item.ID = LocalModel.Datas[i].ItemID;
                item.Number = LocalModel.Datas[i].Number;
                item.Init(item.ID);

                ItemBag.Add(LocalModel.Datas[i].ItemID, item);
                AddEquipItem(item);
            }
        }
    }

    public void AddEquipItem(ItemData data)
    {
        ItemEquip.Add(data);
        // The whole list is sorted again after each add, comparing right to left for descending
        // order. For example, IDs 3, 7 and 5 end up as 7, 5, 3.
        ItemEquip.Sort((ItemData left, ItemData right) =>
        {
            return right.ID.CompareTo(left.ID);
        });
    }

    public void AddItem(int itemID, int addNumber)
    {
        // An owned gun that is fully maxed turns the debris into equivalent × addNumber diamonds;
        // for example, 10 × 3 gives 30. In that case nothing is stored and no statistic is
        // recorded.
        if (DataCenter.Instance.ItemsDB[itemID].type == (int)ItemType.T2_WeaponDebris)
        {
            if (GunMgr.Instance.HaveGun(itemID))
            {
                if (GunMgr.Instance.isMaxAll(GunMgr.Instance.GetGunByWeaponID(itemID).UniqueID))
                {
                    CurrencyMgr.Instance.AddDiamond(DataCenter.Instance.ItemsDB[itemID].equivalent * addNumber);
                    return;
                }
            }
        }

        DataStatistics.StatisticsItemChange(itemID, addNumber);

        //本地数据
        LocalModel.AddLocalData(itemID, addNumber);

        //ItemBag有数据并且ItemID存在
        ItemData item = null;
        if (ItemBag.ContainsKey(itemID))
        {
            item = ItemBag[itemID];
            item.Number += addNumber;
        }
        else//ItemBag或ItemID不存在
        {
            item = new ItemData();
            StorageItemData storage = LocalModel.GetLocalData(itemID);
            item.ID = storage.ItemID;
            item.Number = storage.Number;
            item.Init(item.ID);

            ItemBag.Add(itemID, item);
            AddEquipItem(item);
        }
    }

    public bool IsEquipItem(ItemData data)
    {
        return ItemEquip.Contains(data);
    }

    public List<ActorDataComp> GetTotalByType()
    {
        List<ActorDataComp> list = new List<ActorDataComp>();
        for (int i = 0; i < ItemEquip.Count; i++)
        {
            if (ItemEquip[i].DataConfig.type == (int)ItemType.T1_BattleCconsume)
            {
                list.Add(ItemEquip[i]);
            }
        }
        return list;
    }

    public ItemData GetEquipItem()
    {
        if (ItemEquip != null && ItemEquip.Count > 0)
        {
            return ItemEquip[0];
        }
        return null;
    }

    /// <summary>
    /// Returns false for an ID that is not in the bag; a count exactly equal to costNumber is
    /// enough.
    /// </summary>
    public bool CanCostItem(int itemID, int costNumber)
    {
        if (ItemBag.ContainsKey(itemID))
        {
            ItemData item = ItemBag[itemID];
            if (item.Number >= costNumber)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// On success, both the memory count and storage are lowered, and an item that reaches zero
    /// leaves both collections. On failure, nothing changes.
    /// </summary>
    public bool UseItem(int itemID, int useNumber)
    {
        if (ItemBag.ContainsKey(itemID))
        {
            ItemData item = ItemBag[itemID];
            if (item.Number >= useNumber)
            {
                DataStatistics.StatisticsItemChange(itemID, -useNumber);

                item.Number -= useNumber;
                LocalModel.AddLocalData(itemID, -useNumber);

                if (item.Number <= 0)
                {
                    ItemBag.Remove(itemID);
                    ItemEquip.Remove(item);
                }

                return true;
            }
        }
        return false;
    }

    public int GetItemNum(int itemID)
    {
        if (ItemBag.ContainsKey(itemID))
        {
            ItemData item = ItemBag[itemID];
            return item.Number;
        }
        return 0;
    }

    public void ClearLocalData(int itemID)
    {
        if (ItemBag.ContainsKey(itemID))
        {
            ItemData item = ItemBag[itemID];
            // The whole current count is subtracted from storage, so the stored total drops to
            // match the zero set below.
            LocalModel.AddLocalData(itemID, -item.Number);
            item.Number = 0;//0就表示本金已经为0

            if (item.Number <= 0)
            {
                ItemBag.Remove(itemID);
                ItemEquip.Remove(item);
            }
        }
    }

    public Items GetItemInfo(int itemid)
    {
        // When the lookup yields null, the error is logged and null is still returned to the
        // caller.
        Items item = DataCenter.Instance.ItemsDB[itemid];
        if (item == null)
        {
            Debugger.LogError("Items ID Null!");
        }
        return item;
    }

    /// <summary>
    /// 战斗背包
    /// </summary>
    public void InitBattleItemBag()
    {
        BattleItemBag = new Dictionary<int, int>();
    }

    /// <summary>
    /// After this the battle bag is null until InitBattleItemBag or AddBattleItem makes a new one.
    /// </summary>
    public void ClearBattleItemBag()
    {
        BattleItemBag.Clear();
        BattleItemBag = null;
    }

    public void AddBattleItem(int itemId)
    {
        if (BattleItemBag == null)
            InitBattleItemBag();
        // The first add of an ID starts its count at 1, and each later add raises it by one.
        if (BattleItemBag != null && BattleItemBag.ContainsKey(itemId))
        {
            BattleItemBag[itemId]++;
        }
        else
        {
            BattleItemBag.Add(itemId, 1);
        }
        // The battle UI is told about the purchase only when a battle manager and its UI both
        // exist.
        if (BattleMgr.Ins != null && BattleMgr.Ins.uiBattle != null)
        {
            BattleMgr.Ins.uiBattle.OnBuyGoods();
        }
    }

    public bool UseBattleItem(int itemId, int num = 1)
    {
        // Succeeds only while the count stays at zero or above: a count of 2 with num 2 gives 0
        // and true, while a count of 1 with num 2 gives false. An entry that reaches zero is kept,
        // not removed.
        if (BattleItemBag != null && BattleItemBag.ContainsKey(itemId) && BattleItemBag[itemId] - num>= 0)
        {
            BattleItemBag[itemId]-=num;
            return true;
        }
        return false;
    }

    public int GetBattleItemNum(int itemId)
    {
        if (BattleItemBag != null && BattleItemBag.ContainsKey(itemId))
        {
            return BattleItemBag[itemId];
        }
        else
        {
            return 0;
        }
    }
}
