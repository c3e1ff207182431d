/*
 * Drives one dropped pickup from spawn to removal. Init stores the drop data, announces
 * non-exercise drops at once and arms a one-shot timer that recycles the drop after data.time.
 * Update either glides an exercise drop toward data.endPos and announces it on arrival, or spins
 * an ordinary drop in place. OnTriggerEnter reacts to contact with an Agent: it credits the owner,
 * dispatches on the goods type and in most branches calls Recycle. Recycle is shared by the timer
 * and the pickup path, and the isRecycle flag lets only the first of them hand the object back to
 * BattleDropMgr.
 */
using UnityEngine;
using LuaInterface;

public class ItemDrop : MonoBehaviour
{
    private Agent agent;

    /// <summary>
    /// Set by Recycle and cleared by Init, so a pooled instance can be reused; while it is true,
    /// later Recycle calls and the expiry timer do nothing.
    /// </summary>
    public bool isRecycle = false;

    public BattleDropMgr.DropItemData data;

    /// <summary>
    /// True until an exercise drop reaches its end position; after that Update stops moving it.
    /// </summary>
    private bool drop = true;

    /// <summary>
    /// Lerp rate for the exercise glide; it grows every frame by addSpeed, so the drop speeds up as
    /// it falls.
    /// </summary>
    private float speed = 0.1f;

    private float addSpeed = 0.1f;

    private TextMesh m_text;
    /// <summary>
    /// Must run before the drop is active, since Update and OnTriggerEnter read data. Exercise
    /// drops are announced later, when Update lands them.
    /// </summary>
    public void Init(BattleDropMgr.DropItemData _data)
    {
        data = _data;
        isRecycle = false;
        drop = true;
        if (!data.isExercise)
        {
            Messenger.Broadcast<BattleDropMgr.DropItemData>("MSG_Battle_Drop_Item_Prepared_Completed", data);
        }
        addSpeed = _data.addSpeed;
        // One-shot expiry: after data.time the drop is recycled, unless a pickup already recycled
        // it or its object is gone.
        Timer.Instance.Add(data.time, 1, () => {
            if (data.m_thisObj && !isRecycle)
            {
                Recycle();
            }
        });
    }
    
    void Update()
    {
        if(data != null && data.m_ChildTransform != null)
        {
            if (data.isExercise && drop)
            {
                // With speed 0.1 and addSpeed 0.1, speed is about 1.1 after 10 seconds, so each
                // frame covers deltaTime*1.1 of the remaining gap. Because the approach slows near
                // the target, the drop snaps into place once it is within 0.15 units.
                transform.position = Vector3.Lerp(transform.position, data.endPos, Time.deltaTime * speed);
                speed += Time.deltaTime * addSpeed;
                if (Vector3.Distance(transform.position, data.endPos) <= 0.15f)
                {
                    transform.position = data.endPos;
                    Messenger.Broadcast<BattleDropMgr.DropItemData>("MSG_Battle_Drop_Item_Prepared_Completed", data);
                    drop = false;
                }
            }
            else if(!data.isExercise)
            {
                // Rotate takes Euler degrees, so an ordinary drop turns 0.7 degrees about the
                // vertical axis every frame.
                transform.Rotate(Vector3.up * 0.7f);
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Colliders without an Agent are ignored.
        agent = other.gameObject.GetComponent<Agent>();
        if (agent == null)
        {
            return;
        }

        // Exercise drops only credit the owner, who gets the item message here in escape levels.
        // The broadcast below covers every other level type, for the owner only.
        if (data.isExercise)
        {
            if (agent.IsOwner)
            {
                BattleDropMgr.Ins.AddPickupItem(data.m_Attribute);
                BattleMgr.Ins.UpEscapeData();

                if(LevelSys.Instance.GetLevelType() == LevelType.Level_Escape_Type)
                {
                    Messenger.Broadcast<GoodsFactory.GoodsStandard>("MSG_GetBattleItem", data.m_Attribute);
                }
            }

            // This tip is shown whichever agent touched the exercise drop, not only the owner.
            TipMgr.Instance.setTipTextInfo("空投被拾取!!", 24, new Vector3(0, -152), new Color32(255, 0, 0, 255), false, 1.0f);
        }
        if (agent.IsOwner && LevelSys.Instance.GetLevelType() != LevelType.Level_Escape_Type)
        {
            Messenger.Broadcast<GoodsFactory.GoodsStandard>("MSG_GetBattleItem", data.m_Attribute);
        }
        switch (data.m_Attribute.GoodsType)
        {
            case GoodsFactory.Types.TFire_Diamond:
                Recycle();
                break;
            case GoodsFactory.Types.TFire_Gold:
                Recycle();
                break;
            case GoodsFactory.Types.TFire_Gun:
                if (agent.IsOwner)
                {
                    UIMasterWeaponMgr.Instance.Close();
                    UIMasterWeaponMgr.Instance.LoadUI(data.m_Attribute.GoodsID);
                    // Removing before adding keeps a single ClickChange subscription, even after
                    // repeated gun pickups.
                    UIMasterWeaponMgr.Instance.ClickChange -= ClickChange;
                    UIMasterWeaponMgr.Instance.ClickChange += ClickChange;
                    Recycle();
                }
                else if (!data.isPickup)
                {
                    Recycle();
                }
                break;
            case GoodsFactory.Types.TFire_Item:
                {
                    if (agent.IsOwner)
                    {
                        // Only type 1 (a battle item plus an escape data refresh) and type 9 (one
                        // unit added to the inventory plus a battle item refresh) change state;
                        // other types only show the tip.
                        var item = ItemMgr.Instance.GetItemInfo(data.m_Attribute.GoodsID);
                        TipMgr.Instance.setTipTextInfo(string.Format("您获得{0}道具", item.name), 24, new Vector3(0, -152), new Color32(255, 248, 0, 255), false, 1.0f);

                        //逃生模式
                        if (item.type == 1)
                        {
                            ItemMgr.Instance.AddBattleItem(data.m_Attribute.GoodsID);
                            //刷新人物界面——道具提示
                            BattleMgr.Ins.UpEscapeData();
                        }//燃料
                        else if (item.type == 9)
                        {
                            ItemMgr.Instance.AddItem(data.m_Attribute.GoodsID, 1);
                            BattleMgr.Ins.UpBattleItem();
                        }
                    }
                    // Item drops are recycled on any agent's contact, whether or not that agent is
                    // the owner.
                    Recycle();
                }
                break;
            case GoodsFactory.Types.TFire_Role:
                Recycle();
                break;
            case GoodsFactory.Types.TFire_TempGun:
                Recycle();
                break;
            case GoodsFactory.Types.TFire_EXP:
                Recycle();
                break;
            default:
                Recycle();
                break;
        }

    }

    /// <summary>
    /// Being static, this handler holds no reference to the drop, so it still works after the drop
    /// is recycled. It switches the player's gun to the chosen id and closes the weapon panel.
    /// </summary>
    private static void ClickChange(int gunId)
    {
        LevelSys.Instance.SwitchPlayerGun(gunId, 0);
        UIMasterWeaponMgr.Instance.Close();
    }

    public void Recycle()
    {
        GM.UseDebug(() =>
        {
            Debugger.Log("回收道具");
        });

        // data.m_thisObj uses Unity's object truth test, so a destroyed object fails it.
        if (data.m_thisObj && !isRecycle)
        {
            if (data.isExercise)
            {
                Messenger.Broadcast<BattleDropMgr.DropItemData>("MSG_Battle_Drop_Item_Complete_Mission", data);
            }
            isRecycle = true;
            BattleDropMgr.Ins.RecycleItem(this);
        }
    }
}
