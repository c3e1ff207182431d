using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Battlefield drops of the running level: a pool of drop objects (ItemDrop on a trigger cube),
/// the drops lying in the field (under UsePonl), the airdrop plane, and the airdrop goods the
/// hero picked up.
/// </summary>
public class BattleDropMgr
{
    /// <summary>
    /// One drop: what it is, where it appears and lands, how long it stays.
    /// </summary>
    public class DropItemData
    {
        public float addSpeed;
        public GoodsFactory.Types m_Type;
        public int m_ChildType;
        public GoodsFactory.GoodsStandard m_Attribute;
        public float time;
        public bool isExercise;
        public Vector3 setPos;
        public Vector3 endPos;
        public Vector3 toward;
        public Vector3 scaling;
        public bool isPickup;
        public Transform m_thisObj;
        public Transform m_ChildTransform;
        public string key;

        /// <summary>
        /// Pool key: goods type and drop kind.
        /// </summary>
        public void Initkey()
        {
            // For example, TFire_Item (4) with child type 2 gives "4_2".
            key = (int)m_Type + "_" + m_ChildType;
        }
    }

    private static BattleDropMgr s_ins;

    public static BattleDropMgr Ins
    {
        get
        {
            if (s_ins == null)
            {
                s_ins = new BattleDropMgr();
            }
            return s_ins;
        }
    }

    public GameObject BattleDropPool;
    public GameObject UsePonl;
    private List<ItemDrop> m_freeItems = new List<ItemDrop>();
    private List<GoodsFactory.GoodsStandard> m_cache = new List<GoodsFactory.GoodsStandard>();
    private List<GoodsFactory.GoodsStandard> m_pickupItems = new List<GoodsFactory.GoodsStandard>();
    private ParaDrop m_aircraft;

    public void Init()
    {
        // Any earlier pool is destroyed first, so calling Init twice leaves only one pool.
        Close();
        BattleDropPool = new GameObject("BattleDropPool");
        UsePonl = new GameObject("UsePonl");
        UsePonl.transform.SetParent(BattleDropPool.transform);
    }

    /// <summary>
    /// The goods this level can drop.
    /// </summary>
    public void Cache(List<GoodsFactory.GoodsStandard> goods)
    {
        // The list is copied, so later changes to the caller's list do not alter the cache. Close
        // does not clear the cache.
        m_cache = new List<GoodsFactory.GoodsStandard>(goods);
    }

    public void Close()
    {
        if (BattleDropPool != null)
        {
            // Destroying the pool also destroys UsePonl and every drop under it. The free list is
            // cleared because its entries are gone.
            Object.Destroy(BattleDropPool);
        }
        if (m_aircraft != null)
        {
            Object.Destroy(m_aircraft.gameObject);
        }
        BattleDropPool = null;
        UsePonl = null;
        m_aircraft = null;
        m_freeItems.Clear();
        m_pickupItems.Clear();
    }

    /// <summary>
    /// The airdrop plane: a hidden object with the hatch bones ParaDrop looks up.
    /// </summary>
    public ParaDrop GetAaircraft()
    {
        // Unity's == also counts a destroyed plane as null, so a new plane is built in that case.
        if (m_aircraft == null)
        {
            GameObject plane = new GameObject("Aaircraft");
            GameObject root = new GameObject("Bone006");
            root.transform.SetParent(plane.transform);
            for (int i = 1; i < 6; i++)
            {
                // These names must match the bones ParaDrop looks up.
                GameObject bone = new GameObject("Bone00" + UIHelper.Num(i));
                bone.transform.SetParent(root.transform);
            }
            m_aircraft = plane.AddComponent<ParaDrop>();
            // The plane is created inactive, and the caller activates it.
            plane.SetActive(false);
        }
        return m_aircraft;
    }

    public void ShowDropItem(DropItemData data)
    {
        ItemDrop item;
        if (m_freeItems.Count > 0)
        {
            // Reuses the last freed drop. Removing from the end shifts nothing in the list.
            item = m_freeItems[m_freeItems.Count - 1];
            m_freeItems.RemoveAt(m_freeItems.Count - 1);
        }
        else
        {
            // A new drop is a cube whose collider becomes a trigger, with an empty "model" child
            // that is found below as m_ChildTransform.
            GameObject obj = GameObject.CreatePrimitive(PrimitiveType.Cube);
            obj.name = "DropItem";
            Collider collider = obj.GetComponent<Collider>();
            if (collider != null)
            {
                collider.isTrigger = true;
            }
            GameObject model = new GameObject("model");
            model.transform.SetParent(obj.transform);
            item = obj.AddComponent<ItemDrop>();
        }
        Transform trans = item.transform;
        // Needs Init first, because UsePonl is null before Init and after Close.
        trans.SetParent(UsePonl.transform);
        // A moving drop starts at setPos. Any other drop appears where it lands.
        trans.position = data.isExercise ? data.setPos : data.endPos;
        trans.localScale = data.scaling;
        data.m_thisObj = trans;
        data.m_ChildTransform = trans.Find("model");
        item.gameObject.SetActive(true);
        // data gets its transforms before ItemDrop receives it.
        item.Init(data);
    }

    public void RecycleItem(ItemDrop item)
    {
        item.gameObject.SetActive(false);
        if (BattleDropPool != null)
        {
            // After Close there is no pool, so the drop stays where it is, hidden.
            item.transform.SetParent(BattleDropPool.transform);
        }
        // A drop recycled twice is listed only once, so it cannot be handed out twice.
        if (!m_freeItems.Contains(item))
        {
            m_freeItems.Add(item);
        }
    }

    public void AddPickupItem(GoodsFactory.GoodsStandard goods)
    {
        m_pickupItems.Add(goods);
    }

    public int GetPickupItemNum()
    {
        return m_pickupItems.Count;
    }
}
