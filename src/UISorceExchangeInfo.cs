/*
 * Builds and refreshes the two lists of a window, one of Integral rows and one of task rows, each
 * with its own BasicItemViewMag found in Awake under a fixed path. CreateIntegral and CreateTask
 * ask a manager for one view per data entry, then wrap each view in a plain row object, fill it
 * and keep it in a list. upIntegral and upTask later refill those kept rows, in the same order,
 * from fresh data. Each row's mReset picks an icon by goods type, sets its labels, toggles its
 * state buttons and moves finished rows to the end of their siblings, and the grid then
 * repositions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UISorceExchangeInfo : UIBase
{
    private Transform _transform;
    [HideInInspector] public GameObject m_bTask;
    [HideInInspector] public GameObject m_bIntegral;
    [HideInInspector] public GameObject m_bRules;
    [HideInInspector] public GameObject m_bClose;
    [HideInInspector] public GameObject m_IntegralicoBg;
    [HideInInspector] public UISprite m_sIco;

    [HideInInspector] public UISprite m_integralbg;
    [HideInInspector] public UISprite m_taskbg;
    [HideInInspector] public UILabel m_tActiveIntegral;
    [HideInInspector] public UILabel m_tIntegralCon;
    [HideInInspector] public UILabel m_tActiveCon;
    [HideInInspector] public GameObject m_integralInfo;
    [HideInInspector] public GameObject m_taskInfo;
    [HideInInspector] public BasicItemViewMag m_TaskIv;
    [HideInInspector] public BasicItemViewMag m_IntegralIv;
    /// <summary>
    /// The row wrappers are plain objects, not components; these lists keep them and fix the index
    /// order that upIntegral and upTask rely on.
    /// </summary>
    [HideInInspector] public List<UIIntegralItem> m_lisIntegralItem = new List<UIIntegralItem>();
    [HideInInspector] public List<UITaskItem> m_lisTaskItem = new List<UITaskItem>();
    public void Awake()
    {
        base.Awake();
        _transform = transform;
        m_bTask = UIHelper.ChildObj(_transform, "BTask");
        m_bIntegral = UIHelper.ChildObj(_transform, "BIntegral");
        m_bRules = UIHelper.ChildObj(_transform, "IntegralicoBg/BRules");
        m_bClose = UIHelper.ChildObj(_transform, "BClose");
        m_IntegralicoBg = UIHelper.ChildObj(_transform, "IntegralicoBg");
        m_tActiveIntegral = UIHelper.SubComponentGet<UILabel>(_transform, "IntegralicoBg/TActiveIntegral");
        m_integralbg = UIHelper.SubComponentGet<UISprite>(_transform, "BIntegral/Integralbg");
        m_taskbg = UIHelper.SubComponentGet<UISprite>(_transform, "BTask/Taskbg");
        m_integralInfo = UIHelper.ChildObj(_transform, "IntegralInfo");
        m_taskInfo = UIHelper.ChildObj(_transform, "TaskInfo");
        m_TaskIv = UIHelper.SubComponentGet<BasicItemViewMag>(_transform, "TaskInfo/LoopScrollView");
        m_IntegralIv = UIHelper.SubComponentGet<BasicItemViewMag>(_transform, "IntegralInfo/LoopScrollView");
    }
    public void CreateIntegral(List<SorceExchangeMag.IntegraInfoData> listdata)
    {
        // Create is asked for listdata.Count views, and the loop walks whatever it returns, so
        // each returned view needs a data entry at the same index.
        List<BasicItemView> listItems = m_IntegralIv.Create(listdata.Count);
        // Clearing drops the wrappers from any earlier build, so the list only holds rows of the
        // latest one.
        m_lisIntegralItem.Clear();
        for (int i = 0; i < listItems.Count; ++i)
        {
            UIIntegralItem uiItem = new UIIntegralItem();
            uiItem.m_id = listdata[i].m_id;
            uiItem.Init(listItems[i].transform);
            // A reused row may still wear another reward's frame; the template's is the row's own.
            uiItem.m_sBgDefault = UIHelper.ComponentGet<UITexture>(m_IntegralIv.mItem.transform).mainTexture;
			uiItem.mReset(listdata[i]);
            // Rows are renamed from their index through UIHelper.Num, so their names follow list
            // order rather than the template's.
            listItems[i].transform.name = UIHelper.Num(i);
            m_lisIntegralItem.Add(uiItem);
        }
        // Reposition runs once, after every row is filled, so the layout takes in any row that
        // mReset moved to the end.
        m_IntegralIv.mGrid.Reposition();
    }
	/// <summary>
	/// Refills the kept rows without creating views. listdata must follow the order used for
	/// CreateIntegral and hold at least as many entries as there are rows; extra entries are
	/// ignored. With 5 rows and 7 entries, rows 0 to 4 take entries 0 to 4.
	/// </summary>
	public void upIntegral(List<SorceExchangeMag.IntegraInfoData> listdata)
	{
		for (int i = 0; i < m_lisIntegralItem.Count; ++i)
		{
            m_lisIntegralItem[i].mReset(listdata[i]);
		}
        m_IntegralIv.mGrid.Reposition();
	}

    /// <summary>
    /// Follows the same build steps as CreateIntegral for task rows, but records no default
    /// background.
    /// </summary>
    public void CreateTask(List<SorceExchangeMag.TaskInfoData> listdata)
    {
        List<BasicItemView> listItems = m_TaskIv.Create(listdata.Count);
        m_lisTaskItem.Clear();
        for (int i = 0; i < listItems.Count; ++i)
        {
            UITaskItem uiItem = new UITaskItem();
            uiItem.m_id = listdata[i].m_id;
            uiItem.Init(listItems[i].transform);
            uiItem.mReset(listdata[i]);
            listItems[i].transform.name = UIHelper.Num(i);
            m_lisTaskItem.Add(uiItem);
        }
        m_TaskIv.mGrid.Reposition();
    }
	/// <summary>
	/// Like upIntegral, this matches one entry to each kept row by index.
	/// </summary>
	public void upTask(List<SorceExchangeMag.TaskInfoData> listdata)
	{
		for (int i = 0; i < m_lisTaskItem.Count; ++i)
		{
            m_lisTaskItem[i].mReset(listdata[i]);
		}
        m_TaskIv.mGrid.Reposition();
	}

    /// <summary>
    /// Wraps one task row view. Init must run before mReset, because mReset writes through the
    /// widgets that Init looks up.
    /// </summary>
    public class UITaskItem
    {
        public int m_id;
        public Transform _transform;
        public GameObject m_bNotReceive;
        public GameObject m_bReceive;
        public GameObject m_bReceiveEd;
        public UITexture m_sIco;
        public UILabel m_tConName;
        public UILabel m_tTaskCon;
        [HideInInspector]
        public UILabel m_tCurProgress;
        public BasicItemView m_lbitem;
        public void Init(Transform transform)
        {
            _transform = transform;
            m_bNotReceive = UIHelper.ChildObj(_transform, "BNotReceive");
            m_bReceive = UIHelper.ChildObj(_transform, "BReceive");
            m_bReceiveEd = UIHelper.ChildObj(_transform, "BReceiveEd");
            m_sIco = UIHelper.SubComponentGet<UITexture>(_transform, "SIco");
            m_tConName = UIHelper.SubComponentGet<UILabel>(_transform, "TConName");
            m_tTaskCon = UIHelper.SubComponentGet<UILabel>(_transform, "TTaskCon");
            m_tCurProgress = UIHelper.SubComponentGet<UILabel>(_transform, "BNotReceive/TCurProgress");
            m_lbitem = UIHelper.ComponentGet<BasicItemView>(_transform);
            // Pointing the view's upData at mReset lets the BasicItemView refill this row itself;
            // the object it passes is cast to TaskInfoData.
            m_lbitem.upData = mReset;
        }
        /// <summary>
        /// Text fields for a task row's icon, name, content and progress.
        /// </summary>
        public class Data
        {
            public string m_sIcoV = string.Empty;
            public string m_tConNameV = string.Empty;
            public string m_tTaskConV = string.Empty;
            public string m_tCurProgressV = string.Empty;
        }
		public void mReset(object updateData)
		{
            SorceExchangeMag.TaskInfoData mData = updateData as SorceExchangeMag.TaskInfoData;
            // Only plain items look up their item type to choose how the icon is sized; other
            // goods types set the icon with the false flag. An item type missing from the switch
            // leaves the icon as it was, possibly set for earlier data.
            if (mData.m_item.GoodsType == GoodsFactory.Types.TFire_Item)
            {
                ItemMgr.ItemType itemType = (ItemMgr.ItemType)ItemMgr.Instance.GetItemInfo(mData.m_item.GoodsID).type;
                switch (itemType)
                {
                    case ItemMgr.ItemType.T1_BattleCconsume:
                        UIHelper.SetTexture(m_sIco, mData.m_uiItemdata.m_sIcoV, true);
                        break;
                    case ItemMgr.ItemType.T2_WeaponDebris:
                        // Weapon debris icons get 178 by 80 in both row kinds; T4 icons get 106 by
                        // 62 here but 86 by 74 in Integral rows.
                        UIHelper.SetTexture(m_sIco, mData.m_uiItemdata.m_sIcoV, 178, 80);
                        break;
                    case ItemMgr.ItemType.T4_Activity:
                        UIHelper.SetTexture(m_sIco, mData.m_uiItemdata.m_sIcoV, 106, 62);
                        break;
                    case ItemMgr.ItemType.T5_ConsumableMaterial:
                        UIHelper.SetTexture(m_sIco, mData.m_uiItemdata.m_sIcoV, true);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                UIHelper.SetTexture(m_sIco, mData.m_uiItemdata.m_sIcoV, false);
            }
            m_tConName.text = mData.m_uiItemdata.m_tConNameV;
            m_tTaskCon.text = mData.m_uiItemdata.m_tTaskConV;
            m_tCurProgress.text = mData.m_uiItemdata.m_tCurProgressV;

            // For the three known states exactly one button is active: 0 shows BNotReceive with
            // the progress label inside it, 1 shows BReceive and 2 shows BReceiveEd.
            m_bReceive.SetActive(mData.m_ScheduleType == SorceExchangeMag.ItemBtnType.HasBeenCompleted1);
            m_bNotReceive.SetActive(mData.m_ScheduleType == SorceExchangeMag.ItemBtnType.Unfinished0);
            m_bReceiveEd.SetActive(mData.m_ScheduleType == SorceExchangeMag.ItemBtnType.HaveReceive2);
            // A received task moves to the end of its siblings; a row refilled later with another
            // state is not moved back.
            if (mData.m_ScheduleType == SorceExchangeMag.ItemBtnType.HaveReceive2)
            {
				_transform.SetAsLastSibling();
            }
		}
    }

    /// <summary>
    /// Wraps one Integral row view. Besides the state buttons it keeps the row's own texture as
    /// m_sBg, and CreateIntegral must fill m_sBgDefault before the first mReset, which reads it.
    /// </summary>
    public class UIIntegralItem
    {
        public int m_id;
        public Transform _transform;
        public GameObject m_bNoIntegral;
        public GameObject m_bIntegral;
        public GameObject m_bIntegralEn;
        public UITexture m_sIco;
        public UITexture m_sBg;
        public Texture m_sBgDefault;
        public UILabel m_tResidue;
        public UILabel m_tName;
        public UILabel m_tCon;
        public BasicItemView m_lbitem;
        public void Init(Transform transform)
        {
            _transform = transform;
            m_bNoIntegral = UIHelper.ChildObj(_transform, "BNoIntegral");
            m_bIntegral = UIHelper.ChildObj(_transform, "BIntegral");
            m_bIntegralEn = UIHelper.ChildObj(_transform, "BIntegralEn");
            m_sIco = UIHelper.SubComponentGet<UITexture>(_transform, "SIco");
            // The component on the row's root is the same kind CreateIntegral reads from the
            // template to get the default texture.
            m_sBg = UIHelper.ComponentGet<UITexture>(_transform);
            m_tName = UIHelper.SubComponentGet<UILabel>(_transform, "TName");
            m_tCon = UIHelper.SubComponentGet<UILabel>(_transform, "TCon");
            m_tResidue = UIHelper.SubComponentGet<UILabel>(_transform, "TResidue");
            m_lbitem = UIHelper.ComponentGet<BasicItemView>(_transform);
            m_lbitem.upData = mReset;
        }
        public class Data
        {
            public string m_sIcoV = string.Empty;
            public string m_tNameV = string.Empty;
            public string m_tConV = string.Empty;
            public string m_tResidueV = string.Empty;
        }
        public void mReset(object updateData)
        {
			var mData = updateData as SorceExchangeMag.IntegraInfoData;
            // TrueItem rewards get a fixed background frame and show the remaining count; other
            // types get the row's own background back.
            m_sBg.mainTexture = m_sBgDefault;
            if (mData.m_GetItem.GoodsType == GoodsFactory.Types.TFire_TrueItem)
            {
                UIHelper.SetTexture(m_sBg, "UI/Texture/dikuang5",false);
                UIHelper.SetTexture(m_sIco, mData.m_uiItemdata.m_sIcoV, true);
                // The residue text is only written in this branch; for other types the label keeps
                // its old text but is hidden further down.
                m_tResidue.text = mData.m_uiItemdata.m_tResidueV;
            }
            else if (mData.m_GetItem.GoodsType == GoodsFactory.Types.TFire_Item)
            {
                ItemMgr.ItemType itemType = (ItemMgr.ItemType)ItemMgr.Instance.GetItemInfo(mData.m_GetItem.GoodsID).type;
                switch (itemType)
                {
                    case ItemMgr.ItemType.T1_BattleCconsume:
                        UIHelper.SetTexture(m_sIco, mData.m_uiItemdata.m_sIcoV, true);
                        break;
                    case ItemMgr.ItemType.T2_WeaponDebris:
                        UIHelper.SetTexture(m_sIco, mData.m_uiItemdata.m_sIcoV, 178, 80);
                        break;
                    case ItemMgr.ItemType.T4_Activity:
                        // T4 icons are sized 86 by 74 here, unlike the 106 by 62 used in task
                        // rows.
                        UIHelper.SetTexture(m_sIco, mData.m_uiItemdata.m_sIcoV, 86, 74);
                        break;
                    case ItemMgr.ItemType.T5_ConsumableMaterial:
                        UIHelper.SetTexture(m_sIco, mData.m_uiItemdata.m_sIcoV, true);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Goods that are neither TrueItem nor Item pass the true flag here, where task
                // rows pass false.
                UIHelper.SetTexture(m_sIco, mData.m_uiItemdata.m_sIcoV, true);
            }
            m_tName.text = mData.m_uiItemdata.m_tNameV;
            m_tCon.text = mData.m_uiItemdata.m_tConV;
            m_tResidue.gameObject.SetActive(mData.m_GetItem.GoodsType == GoodsFactory.Types.TFire_TrueItem);
            // A completed row with 3 exchanges left shows BIntegral. A completed row with 0 left
            // shows none of the three buttons and moves to the end, as state 2 does while showing
            // BIntegralEn. State 0 shows BNoIntegral.
            m_bIntegral.SetActive(mData.m_ScheduleType == SorceExchangeMag.ItemBtnType.HasBeenCompleted1 && mData.m_RestExchangeNum > 0);
            m_bNoIntegral.SetActive(mData.m_ScheduleType == SorceExchangeMag.ItemBtnType.Unfinished0);
            m_bIntegralEn.SetActive(mData.m_ScheduleType == SorceExchangeMag.ItemBtnType.HaveReceive2);
            if (mData.m_ScheduleType == SorceExchangeMag.ItemBtnType.HaveReceive2 || (mData.m_ScheduleType == SorceExchangeMag.ItemBtnType.HasBeenCompleted1 && mData.m_RestExchangeNum == 0))
            {
                _transform.SetAsLastSibling();
            }
        }
    }
}
