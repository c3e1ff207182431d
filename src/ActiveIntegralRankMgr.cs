/*
 * Shows the cool-summer ranking window and handles claiming the rank reward. Show takes a rank
 * reply and asks ActiveCoolSummerMgr whether the claim phase is on. It then either reactivates the
 * existing window or loads the prefab, whose load callback wires the buttons and a random-name
 * listener before filling the UI. A claim fetches the reward list once. In-game goods are granted
 * directly. A physical item instead asks for a phone number and address and is marked received
 * only after that upload succeeds.
 */
using System.Collections.Generic;
using UnityEngine;
using tf;
using Net;
public class ActiveIntegralRankMgr
{
    static ActiveIntegralRankMgr instance;
    /// <summary>
    /// Non-null only while the window is loaded; Close clears it, and reply handlers check it
    /// because a reply can arrive after closing.
    /// </summary>
    private UIIntegralRankInfo m_window;
    private CSQueryRankRes m_activeData;
    private StorageCoolSummerRecordModel m_storageModel;
    /// <summary>
    /// Captured once in Show, so it stays fixed while the window stays open; it decides whether the
    /// award button is shown.
    /// </summary>
    private bool m_isPrize;
    public static ActiveIntegralRankMgr Instance
    {
        get
        {
            if (instance == null)
                instance = new ActiveIntegralRankMgr();
            return instance;
        }
    }

    public void Show(CSQueryRankRes activeData)
    {
        m_activeData = activeData;
        m_storageModel = LocalStorageMgr.Instance.GetLocalData<StorageCoolSummerRecordModel>(GoodsFactory.Types.TFire_ActiveCoolSummer);
        // IsGetPhase needs the server time, activity info and rank info already loaded in
        // ActiveCoolSummerMgr.
        m_isPrize = ActiveCoolSummerMgr.Instance.IsGetPhase();
        if (m_window != null)
        {
            m_window.gameObject.SetActive(true);
            RefreshUI(activeData);
        }
        else
        {
            UIManager.Instance.LoadUI("UI/Prefab/ActiveIntegralRank", OnLoadIntegralRank);
        }
    }
    void OnLoadIntegralRank(UIBase obj)
    {
        m_window = obj as UIIntegralRankInfo;
        AddListener();
        RefreshUI(m_activeData);
    }

    private void AddListener()
    {
        UIEventListener.Get(m_window.m_btnClose).onClick += Close;
        UIEventListener.Get(m_window.m_btnAward).onClick += ResponseBtnAward;
        // The random-name listener lives as long as the window and is removed in RemoveListener.
        HttpHelper.HH.AddListener(CSCmdType.CS_RAND_NAME_RES, OnRandNameCallBack);
    }
    void RemoveListener()
    {
        UIEventListener.Get(m_window.m_btnClose).onClick -= Close;
        UIEventListener.Get(m_window.m_btnAward).onClick -= ResponseBtnAward;
        HttpHelper.HH.RemoveListener(CSCmdType.CS_RAND_NAME_RES, OnRandNameCallBack);
    }
    /// <summary>
    /// Also drops the singleton, so the next Show creates a fresh manager and loads the prefab
    /// again. Does nothing if no window is loaded.
    /// </summary>
    public void Close()
    {
        if (m_window != null)
        {
            RemoveListener();
            m_window.Close(20);
            m_window = null;
            instance = null;
        }
    }

    /// <summary>
    /// Keeps the window object, so a later Show only reactivates and refreshes it.
    /// </summary>
    public void Hide()
    {
        if (m_window)
        {
            m_window.gameObject.SetActive(false);
            m_activeData = null;
        }
    }

    public void RefreshUI(CSQueryRankRes activeData)
    {
        // Assumes the activity is still running: data and the rule lookup below are used without
        // null checks.
        var data = OperateCenter.Instance.GetDuringActive(EnmActiveType.EnmActiveTypeCoolSummer);

        // Both timestamps are formatted as year/month/day and joined by a dash.
        m_window.m_lblTime.text = UnGfx.ConvertIntDateTime(data.start_timestamp).ToString("yyyy/MM/dd") + "-" + UnGfx.ConvertIntDateTime(data.end_timestamp).ToString("yyyy/MM/dd");
        m_window.m_loopScrollView.itemDatas.Clear();
        for (int i = 0; i < activeData.query_rank_list.Count; i++)
        {
            m_window.m_loopScrollView.itemDatas.Add(activeData.query_rank_list[i]);
        }
        m_window.m_loopScrollView.RefreshLoopScrollView();
        
        m_window.m_myitem.UpdateItem(activeData.my_rank.rank, activeData.my_rank.name, activeData.my_rank.score + "" );
        //规则
        m_window.m_text.Clear();
        m_window.m_text.Add(OperateCenter.Instance.GetDuringActive(EnmActiveType.EnmActiveTypeCoolSummer).rule);
        // The button shows only when the claim-phase check in Show passed.
        m_window.m_btnAward.gameObject.SetActive(m_isPrize);
    }

    void Close(GameObject go)
    {
        Close();
    }
    /// 奖品 领奖
    void ResponseBtnAward(GameObject go)
    {
        ClaimReward();
    }
    void ClaimReward()
    {
        // A physical prize whose phone upload did not go through is claimed again from the reward the server gave.
        if (ActiveCoolSummerMgr.Instance.m_GoodsInfoList != null)
            OnGetActiveReward();
        else
            ActiveCoolSummerMgr.Instance.GetActiveReward(OnGetActiveReward);
    }

    /// <summary>
    /// If the record already says received, nothing is granted and only the button is hidden.
    /// Otherwise the first reward's type picks the path. A physical item asks for contact details
    /// and returns early, leaving the record unreceived so a later press can try again. Any other
    /// list is granted, shown and marked received. An empty list is still marked received.
    /// </summary>
    void OnGetActiveReward()
    {
        if (!m_storageModel.IsReceive())
        {
            //发放奖励
            List<GoodsFactory.GoodsStandard> rewards = ActiveCoolSummerMgr.Instance.GetGoodsInfoList();
            if (rewards.Count > 0)
            {
                if (rewards[0].GoodsType == GoodsFactory.Types.TFire_TrueItem)
                {
                    // Received, and the button hidden, once the phone upload succeeds.
                    UIActiveMgr.Instance.UploadPhone("领取奖励", OnClickCommit);
                    return;
                }
                else
                {
                    GoodsFactory.AddGoods(rewards);
                    UIRewardMgr.Instance.LoadUIByReward(rewards.ToArray(), null, true, "参赛奖励");
                }
            }
            m_storageModel.SetReceive();
        }
        // The window may have been closed before the reply came.
        if (m_window != null)
            m_window.m_btnAward.gameObject.SetActive(false);
    }


    /// <summary>
    /// Sends the entered contact details with the running activity's type and id and the first
    /// reward's id. It relies on the reward list being non-empty, as it was when the physical-item
    /// path led here.
    /// </summary>
    void OnClickCommit(string phoneNumber, string address)
    {
        var activeData = OperateCenter.Instance.GetDuringActive(EnmActiveType.EnmActiveTypeCoolSummer);
        List<GoodsFactory.GoodsStandard> rewards = ActiveCoolSummerMgr.Instance.GetGoodsInfoList();
        // A listener is added for each submission and removed when the reply arrives.
        HttpHelper.HH.AddListener(CSCmdType.CS_UPLOAD_USER_PHONE_RES, OnUploadPhoneCallback);
        CSUploadUserPhoneReq req = new CSUploadUserPhoneReq();
        req.phone_num = phoneNumber;
        req.address = address;
        req.active_type = activeData.type;
        req.active_id = activeData.id;
        req.reward_info = "清凉一夏排名奖励ID：" + rewards[0].GoodsID;
        HttpHelper.HH.SendMsg(CSCmdType.CS_UPLOAD_USER_PHONE_REQ, req);
    }
    void OnUploadPhoneCallback(Message msg)
    {
        if (msg != null)
        {
            CSUploadUserPhoneRes res = msg.Body<CSUploadUserPhoneRes>();
            if (res != null)
            {
                if (res.RetCode == 0)
                {
                    TipMgr.Instance.setTipInfo("上传成功");
                    // Only here does a physical prize become received, so a failed upload leaves
                    // the award button usable.
                    m_storageModel.SetReceive();
                    if (m_window != null)
                        m_window.m_btnAward.gameObject.SetActive(false);
                }
                else
                {
                    TipMgr.Instance.SetNetTipInfo(res.RetCode);
                }
            }
        }
        HttpHelper.HH.RemoveListener(CSCmdType.CS_UPLOAD_USER_PHONE_RES, OnUploadPhoneCallback);
    }

    void OnRandNameCallBack(Message msg)
    {
        if (msg != null)
        {
            var res = msg.Body<CSRandNameRes>();
            if (res != null)
            {
                if (res.RetCode == 0)
                {
                    // Opens the change-name popup with the name from the server reply.
                    POPMgr.POPWindow(POPMgr.POPTYPE.ChangeName, new string[] { res.Name });
                }
                else
                {
                    TipMgr.Instance.SetNetTipInfo(res.RetCode);
                }
            }
        }
    }
}
