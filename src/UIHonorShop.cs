/*
 * Shows the honor shop. SetShopItem keeps a pool of cells cloned from a template and fills one
 * cell per package from HonorShopDB. It names each cell with its package id. A buy click reads
 * that id back from the cell name and sends a buy request. The response, handled only while the
 * panel is enabled, either shows a tip for an empty goods list or updates the remaining honor and
 * grants the first goods entry.
 */
using UnityEngine;
using System.Collections.Generic;
using tf;
using Net;


public class UIHonorShop : UIBase {

    private UIButton btnClose;
    public UILabel myHonorNum;
    private UIGrid grid;
    private UITexture item;
    private List<UITexture> itemList;

    void Awake()
    {
        base.Awake();
        InitComp();
    }

    void InitComp()
    {
        btnClose = UIHelper.SubComponentGet<UIButton>(transform,"btn_close");
        myHonorNum = UIHelper.SubComponentGet<UILabel>(transform, "money/Label");
        grid = UIHelper.SubComponentGet<UIGrid>(transform, "scroll/grid");
        item = UIHelper.SubComponentGet<UITexture>(transform, "scroll/grid/item");
        // The template's buy button is wired here, and each clone is wired as it is created.
        UIHelper.AddClickCallbackSelf(item.transform.Find("btn_buy"), BuyGoods);
        UIHelper.AddClickCallbackSelf(btnClose.transform, CloseUI);
        itemList = new List<UITexture>();
        itemList.Add(item);
    }
    void CloseUI(GameObject go)
    {
        this.gameObject.SetActive(false);
    }
    public void SetShopItem(CSQueryShopRes info)
    {
        List<PackgeInfo> list = info.packge_list;
        // Adds clones until there is one cell per package.
        for (int i = itemList.Count; i < list.Count; i++)
        {
            UITexture icon = NGUITools.AddChild(grid.gameObject, item.gameObject).GetComponent<UITexture>();
            UIHelper.AddClickCallbackSelf(icon.transform.Find("btn_buy"), BuyGoods);
            itemList.Add(icon);
        }
        for (int i = 0; i < list.Count; i++)
        {
            itemList[i].gameObject.SetActive(true);
            HonorShop honorshop = DataCenter.Instance.HonorShopDB[list[i].id];
            // goodsType 1 passes true to SetTexture for the icon, and every other type passes
            // false.
            if (honorshop.goodsType == 1)
            {
                UIHelper.SetTexture(itemList[i].transform.Find("icon").GetComponent<UITexture>(), honorshop.pic, true);
            }
            else
            {
                UIHelper.SetTexture(itemList[i].transform.Find("icon").GetComponent<UITexture>(), honorshop.pic, false);
            }
            UIHelper.SetTexture(itemList[i], honorshop.objectFrame, false);
            itemList[i].transform.Find("price").GetComponent<UILabel>().text = list[i].price.ToString();
            itemList[i].transform.Find("name").GetComponent<UILabel>().text = honorshop.name + "*" + list[i].goods_num;
            // BuyGoods parses this name, so the cell name must be the package id.
            itemList[i].name = list[i].id.ToString();
        }
        // Hides the cells left over from a longer earlier list.
        for (int i = list.Count; i < itemList.Count; i++)
        {
            itemList[i].gameObject.SetActive(false);
        }
    }

    void BuyGoods(GameObject go)
    {
        // The click comes from the btn_buy child, so its parent is the cell that SetShopItem
        // named.
        int id = int.Parse(go.transform.parent.name);
        CSBuyGoodsReq req = new CSBuyGoodsReq();
        req.packge_id = id;
        HttpHelper.HH.SendMsg(CSCmdType.CS_BUY_GOODS_REQ, req, true);
    }

    void OnEnable()
    {
        // Paired with the removal in OnDisable, so buy responses are handled only while the panel
        // is enabled.
        HttpHelper.HH.AddListener(CSCmdType.CS_BUY_GOODS_RES, BuyCallBack); 
    }

    void OnDisable()
    {
        HttpHelper.HH.RemoveListener(CSCmdType.CS_BUY_GOODS_RES, BuyCallBack);  
    }

    void BuyCallBack(Message msg)
    {
        if (msg != null)
        {
            CSBuyGoodsRes res = msg.Body<CSBuyGoodsRes>();
            // An empty goods list shows a tip and returns before any state is changed.
            if (res.goods_info_list.Count == 0)
            {
                TipMgr.Instance.setTipInfo("荣誉币不足");
                return;
            }
            // Set before AddGoods, so the change type is already in place when the goods are
            // added.
            DataStatistics.changeType = ChangeType.HonoShop;
            myHonorNum.text = ConstStringTable.GetNumIntern(res.remaining_honor_num);
            GoodsFactory.GoodsStandard reward;
            // Only the first entry of goods_info_list is granted.
            reward.GoodsID = res.goods_info_list[0].goods_id;
            reward.GoodsType = (GoodsFactory.Types)res.goods_info_list[0].goods_type;
            reward.Number = res.goods_info_list[0].goods_num;
            GoodsFactory.AddGoods(reward);
            TipMgr.Instance.setTipInfo("购买成功");
        }
        else
        {
            TipMgr.Instance.setTipInfo("服务器异常");
        }
    }

    void SetPlayerHonor(Message msg)
    {
        if (msg != null)
        {
            CSGetPlayerDataRes info = msg.Body<CSGetPlayerDataRes>();
            // An empty data list shows 0; otherwise the first entry's DataNum is shown.
            if (info.data_list.Count == 0)
            {
                myHonorNum.text = "0";
                return;
            }
            myHonorNum.text = info.data_list[0].DataNum.ToString();
        }
    }

    
}
