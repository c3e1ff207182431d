/*
 * Holds the golden-egg window's widgets and the jackpot list shown in its scroll view. Awake finds
 * each widget by its child path, so the prefab must keep those names. CreateItem asks the scroll
 * view for one view per data entry and wraps each in a UIItem, which reads a tf.JackpotGoodsInfo
 * to show an icon and a name with a count. upIntegral refills the existing items in order.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Random = System.Random;

public class UILotteryInfo : UIBase
{
    Transform _transform;
    #region UI graph
    [HideInInspector]
    public GameObject m_bGoldEgg3;
    [HideInInspector]
    public GameObject m_bLottery;
    [HideInInspector]
    public GameObject m_bTreasureBox;
    [HideInInspector]
    public GameObject m_bGoldEgg2;
    [HideInInspector]
    public GameObject m_bClose;
    [HideInInspector]
    public GameObject m_bRule;
    [HideInInspector]
    public GameObject m_bGoldEgg1;
    [HideInInspector]
    public GameObject m_effect;
    [HideInInspector]
    public UISprite m_noLottery;
    [HideInInspector]
    public UILabel m_lReceive;
    [HideInInspector]
    public UILabel m_lActTime;
    [HideInInspector]
    public UILabel m_lHave;
    [HideInInspector]
    public UILabel m_lAlready;
    [HideInInspector]
    public UILabel m_lConsume;
    [HideInInspector]
    public UITexture m_tTreasureBox;
    [HideInInspector]
    public BasicItemViewMag m_scrollView;
    #endregion
    public List<UIItem> listItem = new List<UIItem>();
    public UILotteryInfo()
    {
    }
    /// <summary>
    /// base.Awake runs first. Paths such as BTreasureBox/Effect are relative to this transform, and
    /// BTreasureBox serves both as a button object and as a UITexture.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        _transform = transform;
        m_bGoldEgg3 = _transform.ChildObj("BGoldEgg3");
        m_bLottery = _transform.ChildObj("BLottery");
        m_bTreasureBox = _transform.ChildObj("BTreasureBox");
        m_bGoldEgg2 = _transform.ChildObj("BGoldEgg2");
        m_bClose = _transform.ChildObj("BClose");
        m_bRule = _transform.ChildObj("BRule");
        m_bGoldEgg1 = _transform.ChildObj("BGoldEgg1");
        m_effect = _transform.ChildObj("BTreasureBox/Effect");
        m_noLottery = _transform.SubComponentGet<UISprite>("NoLottery");
        m_tTreasureBox = _transform.SubComponentGet<UITexture>("BTreasureBox");
        m_lReceive = _transform.SubComponentGet<UILabel>("LReceive");
        m_lActTime = _transform.SubComponentGet<UILabel>("LActTime");
        m_lHave = _transform.SubComponentGet<UILabel>("LHave");
        m_lAlready = _transform.SubComponentGet<UILabel>("LAlready");
        m_lConsume=_transform.SubComponentGet<UILabel>("LConsume");
        m_scrollView = _transform.SubComponentGet<BasicItemViewMag>("ScrollView");
    }

    /// <summary>
    /// Each view is named by its index, and its wrapper is appended to listItem, which this class
    /// never clears.
    /// </summary>
    public void CreateItem(object[] listdata)
    {
      
        List<BasicItemView> items = m_scrollView.Create(listdata.Length);

        for (int i = 0; i < items.Count; i++)
        {
            UIItem item = new UIItem();
            item.Init(items[i].transform);
            item.mReset(listdata[i]);
            items[i].transform.name = UIHelper.Num(i);
            listItem.Add(item);
        }
    }

    /// <summary>
    /// Pairs data with items by index, so listdata needs at least listItem.Count entries.
    /// </summary>
    public void upIntegral(List<object> listdata)
    {
        for (int i = 0; i < listItem.Count; i++)
        {
            listItem[i].mReset(listdata[i]);
        }
    }
    public class UIItem 
    {
        Transform _transform;
        #region UI graph
        public int m_id;
        public UITexture m_sIco;
        public UILabel m_lName;
        public BasicItemView m_lbitem;        
        #endregion
        public UIItem()
        {
        }
        /// <summary>
        /// Looks up the icon texture and the name label under the given view. It also sets the
        /// view's upData to mReset, so the BasicItemView can feed new data through the same path.
        /// </summary>
        public void Init(Transform transform)
        {
            _transform = transform;
            m_sIco = _transform.SubComponentGet<UITexture>("SIco");
            m_lName = _transform.SubComponentGet<UILabel>("LName");
            m_lbitem = UIHelper.ComponentGet<BasicItemView>(_transform);
            m_lbitem.upData = mReset;
        }
        public void mReset(System.Object updateData)
        {
            // The data must be a tf.JackpotGoodsInfo; any other type leaves jackpot null, and the
            // next line throws.
            tf.JackpotGoodsInfo jackpot = updateData as tf.JackpotGoodsInfo;
            GoodsFactory.GoodsStandard goods = new GoodsFactory.GoodsStandard();
            goods.GoodsID = jackpot.goods_id;
            goods.goType = jackpot.goods_type;
            // The icon is fitted with 160 and 60 as size arguments. The label reads as name, then
            // x, then count; a jackpot with goods_num 3 shows the name followed by x3.
            UIHelper.SetTextureAdaptive(m_sIco, GoodsFactory.GetIconName(goods), 160, 60);
            m_lName.text = string.Format("{0}x{1}", GoodsFactory.GetGoodsName(goods), jackpot.goods_num);
        }
        /// <summary>
        /// Plain holder of an id, an icon value and a name value, starting at 0 and empty strings.
        /// </summary>
        public class Data
        {
            public int m_id= 0;
            public string m_sIcoV= String.Empty;
            public string m_lNameV= String.Empty;
            public Data()
            {
            }
        }
    }
}
