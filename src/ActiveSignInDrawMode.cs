/*
 * Drives the sign-in red packet popup. Show stores the activity reply, then either shows the
 * existing window again or loads the prefab. The load callback fetches the running activity info
 * and the local storage model before it wires the buttons and draws. Claim state lives in storage
 * as two strings, the last claim timestamp and the number of claims made, which isShowBtn parses
 * into the two int fields. A receive tap first asks for server time; OnTime then grants the next
 * day's goods, raises the count and saves both values. RefreshUI, isShowBtn and OnTime all read
 * m_activeData, so Show must run before them.
 */
using UnityEngine;


using tf;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using static GoodsFactory;

public class ActiveSignInDrawMode : IActiveMode
{
    private UISignInDrawInfo m_window;
    private const EnmActiveType m_actType = EnmActiveType.EnmActiveTypeNewCheckin;
    CSGetActiveInfoRes m_activeData;
    StorageActiveModel m_Storage;
    CSGetActiveCenterRes.ActiveInfo m_ActiveInfo;

    /// <summary>
    /// Storage key under the check-in activity type for the last claim timestamp, written in
    /// OnTime.
    /// </summary>
    public static string sSignInDrawTime = "1s";

    int m_SignInDrawTime = 0;

    /// <summary>
    /// Storage key for how many daily packets have been claimed so far.
    /// </summary>
    public static string sSignInDrawNum = "2s";

    int m_SignInDrawNum = 0;

    public ActiveSignInDrawMode()
    {
        // The red packet pops up over the main menu and goes with it (not through Close, which turns the
        // leaving menu's effects back on).
        Messenger.AddListener<string>("MSG_LOAD_MAIN_EXIT", (string msg) =>
        {
            if (m_window != null)
            {
                RemoveListener();
                m_window.Close(20f);
                m_window = null;
            }
        });
    }

    public void Show(CSGetActiveInfoRes activeData)
    {
        m_activeData = activeData;

        if (m_window != null)
        {
            m_window.gameObject.SetActive(true);

            RefreshUI(activeData);
        }
        else
        {
            // Loading is asynchronous; the info, storage and listeners are set up only when
            // OnLoadSignInDrawInfo runs.
            UIManager.Instance.LoadUI("UI/Prefab/ActiveSignInDrawInfo", OnLoadSignInDrawInfo);
        }
    }

    void OnLoadSignInDrawInfo(UIBase obj)
    {
        m_window = obj as UISignInDrawInfo;

        m_ActiveInfo = OperateCenter.Instance.GetDuringActive(EnmActiveType.EnmActiveTypeNewCheckin);

        // m_Storage must be set before RefreshUI, because isShowBtn inside it parses the saved
        // values.
        m_Storage = LocalStorageMgr.Instance.GetLocalData<StorageActiveModel>(GoodsFactory.Types.TFire_ActiveData);

        AddListener();

        RefreshUI(m_activeData);
    }

    void AddListener()
    {
        UIEventListener.Get(m_window.m_bReceive.gameObject).onClick += ResponseBReceive;
        UIEventListener.Get(m_window.m_bClose.gameObject).onClick += ResponseBClose;
        UIEventListener.Get(m_window.m_bRule.gameObject).onClick += ResponseBRule;
    }

    void RemoveListener()
    {
        UIEventListener.Get(m_window.m_bReceive.gameObject).onClick -= ResponseBReceive;
        UIEventListener.Get(m_window.m_bClose.gameObject).onClick -= ResponseBClose;
        UIEventListener.Get(m_window.m_bRule.gameObject).onClick -= ResponseBRule;
    }

    public void Close()
    {
        if (m_window != null)
        {
            RemoveListener();
            m_window.Close(20f);
            m_window = null;
        }

        // Runs even when no window is open, so every Close turns the main menu effects back on.
        HallSys.Instance.GetUIMainMenu().isShowEff(true);

    }

    public void Hide()
    {
        if (m_window)
        {
            m_window.gameObject.SetActive(false);
            // With the data cleared, RefreshUI, the rule button and a claim all need a fresh Show
            // first.
            m_activeData = null;
        }
    }

    public void RefreshUI(CSGetActiveInfoRes activeData)
    {
        // Reads the stored m_activeData rather than the parameter; both dates are check-in info
        // timestamps converted by UnGfx.
        m_window.m_lActTime.text = string.Format("活动时间:{0} - {1}",
           UnGfx.ConvertIntDateTime(m_activeData.checkin_info.start_time_stamp).ToString("yyyy/MM/dd"),
            UnGfx.ConvertIntDateTime(m_activeData.checkin_info.end_time_stamp).ToString("yyyy/MM/dd"));
        m_window.m_lRulesText.text = m_ActiveInfo.rule;
        m_window.m_bReceive.gameObject.SetActive(isShowBtn());
        // The "no claim" sprite mirrors the receive button, showing exactly when the button is not
        // active in the hierarchy.
        m_window.m_noReceive.gameObject.SetActive(!m_window.m_bReceive.gameObject.activeInHierarchy);
    }

    void ResponseBReceive(GameObject go)
    {
        OperateCenter.Instance.GetServerTime(OnTime);
    }

    void ResponseBClose(GameObject go)
    {
        Close();
    }

    void ResponseBRule(GameObject go)
    {
        UIRuleMgr.Instance.LoadUI("活动规则", m_activeData.checkin_info.rule);
    }

    public bool isInActiveTime()
    {
        long curtime = OperateCenter.Instance.curTimeStamp;
        long startime = m_ActiveInfo.start_timestamp;
        long endtime = m_ActiveInfo.end_timestamp;
        // A result of 0 from UnGfx.WithTimeL counts as inside the window; the bounds come from the
        // activity center entry, not the check-in dates shown in the label.
        return UnGfx.WithTimeL(curtime, startime, endtime) == 0;
    }
    /// <summary>
    /// 是否显示 签到 按钮
    /// </summary>
    /// <returns></returns>
    public bool isShowBtn()
    {
        // int.Parse throws if the stored value is not an integer string.
        m_SignInDrawTime = int.Parse(m_Storage.LoadInfo(EnmActiveType.EnmActiveTypeNewCheckin, sSignInDrawTime));
        m_SignInDrawNum = int.Parse(m_Storage.LoadInfo(EnmActiveType.EnmActiveTypeNewCheckin, sSignInDrawNum));
        // Both values at zero means nothing has been claimed yet, so the first packet is open
        // whatever the date.
        if (m_SignInDrawTime == 0 && m_SignInDrawNum == 0) { return true; }
        else
        {
            // Example: with 7 entries and a count of 3, the fourth packet is open if
            // UnGfx.DateDiffDay puts now at least one day after the last claim; once the count
            // reaches 7 this branch always fails.
            if (m_SignInDrawNum < m_activeData.checkin_info.checkin_goods_info_list.Count)
            {
                DateTime now = UnGfx.ConvertIntDateTime(OperateCenter.Instance.curTimeStamp);
                DateTime lastClaimTime = UnGfx.ConvertIntDateTime(m_SignInDrawTime);
                ObscuredInt day = UnGfx.DateDiffDay(now, lastClaimTime);
                if (day > 0)
                {
                    return true;
                }
            }
        }
        return false;
    }

    private void OnTime()
    {
        // Server time is fetched first and the claim is granted only inside the activity window
        // and while a claim is open, so a second reply of a double tap grants nothing.
        if (isInActiveTime() && isShowBtn())
        {
            // Indexes with the current count, which isShowBtn has just kept below the list length.
            CheckinGoodsInfo dayGoods = m_activeData.checkin_info.checkin_goods_info_list[m_SignInDrawNum];
            GoodsStandard[] goods = new GoodsStandard[dayGoods.goods_info_list.Count];

            for (int i = 0; i < dayGoods.goods_info_list.Count; i++)
            {
                goods[i] = new GoodsStandard();
                goods[i].GoodsID = dayGoods.goods_info_list[i].goods_id;
                goods[i].GoodsType = (Types)dayGoods.goods_info_list[i].goods_type;
                goods[i].Number = dayGoods.goods_info_list[i].goods_num;
            }

            // Goods are added to the inventory before the reward popup shows them.
            GoodsFactory.AddGoods(goods);
            UIRewardMgr.Instance.LoadUIByReward(goods, null, true, "获得红包奖励", UIRewardMgr.ShowState.Get);
            //设置
            m_SignInDrawNum += 1;
            // The timestamp and the new count are saved together; isShowBtn reads both back on the
            // next check.
            m_Storage.SaveInfo(EnmActiveType.EnmActiveTypeNewCheckin, sSignInDrawTime, OperateCenter.Instance.curTimeStamp.ToString());
            m_Storage.SaveInfo(EnmActiveType.EnmActiveTypeNewCheckin, sSignInDrawNum, UIHelper.Num(m_SignInDrawNum));

            // The window may have been closed before the server time came back.
            if (m_window != null)
                this.RefreshUI(m_activeData);
        }
    }
}
