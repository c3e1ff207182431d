/*
 * Fills the melee clearance screen. SetReward writes the experience and gold lines, and repeated
 * SetDrop calls fill award slots in order. Every award slot starts hidden in Awake.
 * CheckIsCloseDropGo, called after the last SetDrop, hides the whole drop area when no slot was
 * used.
 */
using UnityEngine;

public class UIMeleeClearance : UIBase
{
    public GameObject btnReturn;
    public UIMeleeClearTeamItem[] clearTeamItems;
    Transform cacheTr;

    UILabel lblExp;
    UILabel lblGold;
    public UIAwardItem[] awardArray;
    public GameObject goDrop;
    int dropIndex;

    void Awake()
    {
        base.Awake();

        cacheTr = transform;
        btnReturn = cacheTr.Find("btnReturn").gameObject;
        lblExp = cacheTr.Find("Labels/lblExp").GetComponent<UILabel>();
        lblGold = cacheTr.Find("Labels/lblGold").GetComponent<UILabel>();
        clearTeamItems = cacheTr.Find("Team/Grid").GetComponentsInChildren<UIMeleeClearTeamItem>();

        awardArray = cacheTr.Find("drop/awardGrid").GetComponentsInChildren<UIAwardItem>();
        for (int i = 0; i < awardArray.Length; i++)
        {
            awardArray[i].gameObject.SetActive(false);
        }

        goDrop = this.transform.Find("drop").gameObject;
        dropIndex = 0;
    }

    public void SetReward(int exp, int gold)
    {
        // The text uses NGUI color tags: [rrggbb] starts a color and [-] ends it.
        lblExp.text = "[5a99f0]经验[-]       +" + exp.ToString();
        lblGold.text = "[5a99f0]黄金[-]       [c48950]+" + gold.ToString() + "[-]";
    }
    /// <summary>
    /// 设置通关掉落
    /// </summary>
    public void SetDrop(GoodsFactory.GoodsStandard dropGoods)
    {
        // Goods with a Number of zero or less are ignored and take no slot. Each accepted drop
        // consumes the next slot, so three accepted calls show slots 0 to 2. T4_Activity items and
        // non-item goods are sized 64x64; any other item is sized 128x64.
        if (dropGoods.Number > 0)
        {
            awardArray[dropIndex].gameObject.SetActive(true);

            if (dropGoods.GoodsType == GoodsFactory.Types.TFire_Item && DataCenter.Instance.ItemsDB[dropGoods.GoodsID].type == (int)ItemMgr.ItemType.T4_Activity)
            {
                awardArray[dropIndex].UpdateItem(dropGoods, 64, 64);
            }
            else if (dropGoods.GoodsType == GoodsFactory.Types.TFire_Item)
            {
                awardArray[dropIndex].UpdateItem(dropGoods, 128, 64);
            }
            else
            {
                awardArray[dropIndex].UpdateItem(dropGoods, 64, 64);
            }
            dropIndex++;
        }
    }

    public void CheckIsCloseDropGo()
    {
        if (dropIndex <= 0)
        {
            this.goDrop.SetActive(false);
        }
    }
}
