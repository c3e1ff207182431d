/*
 * Builds the exchange shop panel, where each cell trades a cost for a reward up to a per-entry
 * limit. Awake caches the panel's widgets. CreateIntegral asks the scroll view manager for one
 * cell per data entry, wraps each cell in a UIitem, then binds and repositions it. upIntegral
 * later rebinds the same items in the same order. Each UIitem looks up its exchange record by id
 * and shows its buy button only while the buy limit and the cost both allow it. A buy click spends
 * the cost, grants the reward and asks ExchangeShopMag to refresh.
 */
using UnityEngine;
using System.Collections.Generic;
using Net;
using tf;

public class UIExchangeShop : UIBase {
    //***************产生变量******************
	private  Transform _transform;

    [HideInInspector]
    public GameObject   m_btn_close    ;
    [HideInInspector]
    public UITexture m_imoney;
    [HideInInspector]
    public UILabel   m_tAllNum    ;
    [HideInInspector]
    public UILabel   m_ttitle     ;
    [HideInInspector]
    public GameObject   m_grid     ;
    /// <summary>
    /// Scroll view manager that creates the cell views; Awake takes it from the "ScrollView" child.
    /// </summary>
    public BasicItemViewMag m_IntegralIv;


    //********************************************

    # region  数据内部类
    public class UIitem
    {
        //***************产生变量******************
        Transform _transform;
        /// <summary>
        /// Exchange id; it must be assigned before Init, because Init uses it to look up the
        /// exchange record.
        /// </summary>
        public int m_id;
        public GameObject   m_btn_buy    ;
        public UISprite    m_ilevel      ;
        public UITexture    m_iconIoc     ;
        public UITexture    m_iicon       ;
        public UITexture    m_bg;
        public UILabel   m_tpriceNum   ;
        public UILabel   m_tname       ;
        public UILabel   m_thint;
        public BasicItemView m_lbitem;

        /// <summary>
        /// Exchange record fetched once in Init; mReset and the buy handler both read its itemId,
        /// maxNum, cost and reward.
        /// </summary>
        Exchange ex;
        Data data;

        //*********************************************
        public class Data
        {
            /// <summary>
            /// Display values for one cell; CreateIntegral copies m_id into the matching UIitem
            /// before calling Init.
            /// </summary>
            public int m_id;
            public bool m_islevel;
            public string m_ilevelV = string.Empty        ;
            public string m_iconIocV = string.Empty       ;
            public string m_iiconV = string.Empty         ;
            public string m_tpriceNumV = string.Empty     ;
            public string m_tnameV = string.Empty   ;
            public string m_bgV = string.Empty;
        }

        //**********************操作方法******************
        public void Init(Transform transform)
        {
            _transform = transform;
            m_btn_buy = UIHelper.ChildObj(_transform, "Btn_buy");
            m_ilevel = UIHelper.SubComponentGet<UISprite>(_transform, "Ilevel");
            m_iconIoc = UIHelper.SubComponentGet<UITexture>(_transform, "IconIoc");
            m_iicon = UIHelper.SubComponentGet<UITexture>(_transform, "Iicon");
            m_bg = UIHelper.SubComponentGet<UITexture>(_transform, "bg");
            m_tpriceNum = UIHelper.SubComponentGet<UILabel>(_transform, "TpriceNum");
            m_tname = UIHelper.SubComponentGet<UILabel>(_transform, "Tname");
            m_thint = UIHelper.SubComponentGet<UILabel>(_transform, "Thint");
            m_lbitem = UIHelper.ComponentGet<BasicItemView>(_transform);
            // Lets the cell view push new data straight into mReset.
            m_lbitem.upData = mReset;
            UIEventListener.Get(m_btn_buy.gameObject).onClick = ResponseBtn_buy;

            // Needs m_id already set; CreateIntegral sets it just before calling Init.
            ex = DataCenter.Instance.ExchangeDB[m_id];
        }

        public void mReset(object updateData)
        {
            // updateData must be a non-null Data, or the cast gives null and the next line throws.
            data = updateData as Data;

            m_ilevel.spriteName = data.m_ilevelV;
            m_ilevel.gameObject.SetActive(data.m_islevel);
            UIHelper.SetTexture(m_bg, data.m_bgV, false);
            UIHelper.SetTexture(m_iconIoc, data.m_iconIocV, true);
            UIHelper.SetTexture(m_iicon, data.m_iiconV, true);
            m_tpriceNum.text = data.m_tpriceNumV;
            m_tname.text = data.m_tnameV;

            // Buy stays hidden unless both checks pass. With maxNum 3, an owned count of 2 moves
            // on to the cost check, while 3 shows the limit hint.
            bool isbuy = false;
            m_thint.text = string.Empty;
            if (ItemMgr.Instance.GetItemNum(ex.itemId) < ex.maxNum)
            {
                if (GoodsFactory.CanCostGoods(ex.cost)) { isbuy = true; }
                else { m_thint.text = "消耗物品不足"; }
            }
            else { m_thint.text = "已用完兑换次数"; }
            m_btn_buy.SetActive(isbuy);
        }
        #endregion

        //*****************事件**************

        private void ResponseBtn_buy(GameObject go)
        {
            // Repeats the mReset checks at click time, since stock or currency may have changed
            // since the cell was drawn.
            if (ItemMgr.Instance.GetItemNum(ex.itemId) < ex.maxNum && GoodsFactory.CanCostGoods(ex.cost))
            {
                GoodsFactory.CostGoodsByCostID(ex.cost);
                GoodsFactory.AddRewardGoods(ex.reward);
                // Adds one of the counter item, which is what the maxNum check counts against.
                ItemMgr.Instance.AddItem(ex.itemId, 1);
                UIRewardMgr.Instance.LoadUIByReward(GoodsFactory.RewardConvertGoodsList(ex.reward).ToArray(), null, true, "兑换成功", UIRewardMgr.ShowState.Get);
                // The refresh runs last, so redrawn cells see the spent cost and the raised
                // counter.
                ExchangeShopMag.Ins.RefreshUI();
            }
        }
    }
    /// <summary>
    /// Kept in the same order as the data list passed to CreateIntegral, which upIntegral relies
    /// on.
    /// </summary>
    public List<UIitem> m_lisIntegralItem;
    public void Awake()
    { base.Awake();
        _transform = transform;
        m_btn_close = UIHelper.ChildObj(_transform, "Btn_close");
        m_imoney = UIHelper.SubComponentGet<UITexture>(_transform, "Imoney");
        m_tAllNum = UIHelper.SubComponentGet<UILabel>(_transform, "Imoney/TAllNum");
        m_ttitle = UIHelper.SubComponentGet<UILabel>(_transform, "Ttitle");
        m_IntegralIv = UIHelper.SubComponentGet<BasicItemViewMag>(_transform, "ScrollView");
    }
    public void CreateIntegral(List<UIitem.Data> listdata)
    {
        m_lisIntegralItem = new List<UIitem>();
        // One view per data entry; the loop below pairs lis[i] with listdata[i].
        List<BasicItemView> lis = m_IntegralIv.Create(listdata.Count);
        for (int i = 0; i < lis.Count; i++)
        {
            UIitem item = new UIitem();
            item.m_id = listdata[i].m_id;
            item.Init(lis[i].transform);
            item.mReset(listdata[i]);
            // Names each cell object after its exchange id.
            lis[i].transform.name = UIHelper.Num(item.m_id);
            m_lisIntegralItem.Add(item);
        }
        m_IntegralIv.mGrid.Reposition();
    }
    public void upIntegral(List<UIitem.Data> listdata)
    {
        // Needs CreateIntegral to have run first, and listdata must hold at least as many entries
        // as there are items, in the same order.
        for (int i = 0; i < m_lisIntegralItem.Count; i++)
        {
            m_lisIntegralItem[i].mReset(listdata[i]);
        }
        m_IntegralIv.mGrid.Reposition();
    }
}
