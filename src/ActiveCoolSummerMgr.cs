/*
 * Keeps the client state for the cool-summer activity in a lazily created singleton. The activity
 * info, the player's rank page, the server time and the reward list each arrive in a server reply
 * and are kept in public fields. Each request method stores its callback in the one shared
 * CallBack field and sends a message. The matching handler saves the reply and runs the callback
 * only when RetCode is 0; otherwise it usually shows a network tip. AddIntegral writes the
 * player's item count to local storage and then uploads it as the rank score. IsGetPhase reads the
 * server time, activity info and rank fields together, so those three requests must have completed
 * before it is called.
 */
using UnityEngine;
using System.Collections.Generic;
using Net;
using tf;
using CodeStage.AntiCheat.ObscuredTypes;

public class ActiveCoolSummerMgr
{
    /// <summary>
    /// Created on the first read of Instance and dropped by Close, so every field below starts from
    /// its default again on the next access.
    /// </summary>
    static ActiveCoolSummerMgr instance;

    /// <summary>
    /// Local record for this activity; it holds the saved score as a string and the received flag
    /// that IsGetPhase and the rank window check.
    /// </summary>
    StorageCoolSummerRecordModel m_storageModel;

    public tf.CSQueryRankRes m_rankingInfo;
    public tf.CSGetActiveInfoRes m_ActiveInfo;
    /// <summary>
    /// Set by OnGetServerTime; until then it is DateTime.MinValue, which makes the time check in
    /// IsGetPhase fail.
    /// </summary>
    public System.DateTime m_curTime;

    /// <summary>
    /// Written as a side effect by AddIntegral and GetDrop; when the collect list is not empty,
    /// both leave the id of its last entry here.
    /// </summary>
    public int m_itemId;
    public int m_itemType;

    public List<GoodsInfo> m_GoodsInfoList;

    /// <summary>
    /// Shared by every request, so only one request can be pending: a second call replaces the
    /// callback that the first reply will run. Handlers invoke it without a null check.
    /// </summary>
    System.Action CallBack;

    public static ActiveCoolSummerMgr Instance
    {
        get
        {
            if (instance == null)
                instance = new ActiveCoolSummerMgr();
            return instance;
        }
    }

    /// <summary>
    /// Dropping the instance discards every cached reply; the next Instance read starts empty.
    /// </summary>
    public void Close()
    {
        instance = null;
    }

    /// <summary>
    /// Stores the player's current count of the activity item as the score. While the activity runs
    /// and the user is not new, it also uploads that score. _CallBack runs only after a successful
    /// upload and never when the upload is skipped.
    /// </summary>
    public void AddIntegral(System.Action _CallBack = null)
    {
        m_storageModel = LocalStorageMgr.Instance.GetLocalData<StorageCoolSummerRecordModel>(GoodsFactory.Types.TFire_ActiveCoolSummer);
        m_storageModel.Load(GoodsFactory.Types.TFire_ActiveCoolSummer.ToString());
        ObscuredInt count = m_storageModel.GetValue();
        var itemInfos = OperateCenter.Instance.GetCollectNetItem(EnmActiveType.EnmActiveTypeCoolSummer);
        // The first slot of drop 130000 is the fallback item. Any entry in the collect list
        // replaces it, and the loop keeps the last entry's id: with collect ids 5 and 9, item 9 is
        // counted.
        DropConfig drop = DataCenter.Instance.DropConfigDB[130000];
        m_itemId = drop.id1;
        for (var i = 0; i < itemInfos.Count; i++)
        {
            m_itemId = itemInfos[i].id;
        }
        // This overwrites the value just loaded from storage, so the score is always the live item
        // count, not a running total.
        count = ItemMgr.Instance.GetItemNum(m_itemId);

        // Saving before the upload lets UploadIntegral read the score back from storage.
        m_storageModel.SaveValue = count.ToString();
        m_storageModel.Save();

        if (IsOpen())
        {
            if (!UserMgr.Instance.IsNewUser())
            {
                // The lambda null-checks _CallBack because OnUploadIntegral calls CallBack
                // directly.
                UploadIntegral(() =>
                {
                    if (_CallBack != null)
                        _CallBack();
                });
            }
        }
    }

    public bool IsOpen()
    {
        // Open means only that the operate center currently lists a running activity of this type;
        // no dates are compared here.
        CSGetActiveCenterRes.ActiveInfo data = OperateCenter.Instance.GetDuringActive(EnmActiveType.EnmActiveTypeCoolSummer);
        if (data != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Picks one of the five reward slots of drop 130000 at random. When the collect list has
    /// entries, the id and type are replaced by the last entry's; the Number always comes from the
    /// chosen slot.
    /// </summary>
    public GoodsFactory.GoodsStandard GetDrop()
    {

        DropConfig drop = DataCenter.Instance.DropConfigDB[130000];
        GoodsFactory.GoodsStandard[] goodStandards = new GoodsFactory.GoodsStandard[5];
        for (int i = 0; i < 5; i++)
        {
            if (i == 0)
            {
                goodStandards[i].GoodsType = (GoodsFactory.Types)drop.type1;
                goodStandards[i].GoodsID = drop.id1;
                goodStandards[i].Number = drop.num1;
            }
            else if (i == 1)
            {
                goodStandards[i].GoodsType = (GoodsFactory.Types)drop.type2;
                goodStandards[i].GoodsID = drop.id2;
                goodStandards[i].Number = drop.num2;
            }
            else if (i == 2)
            {
                goodStandards[i].GoodsType = (GoodsFactory.Types)drop.type3;
                goodStandards[i].GoodsID = drop.id3;
                goodStandards[i].Number = drop.num3;
            }
            else if (i == 3)
            {
                goodStandards[i].GoodsType = (GoodsFactory.Types)drop.type4;
                goodStandards[i].GoodsID = drop.id4;
                goodStandards[i].Number = drop.num4;
            }
            else if (i == 4)
            {
                goodStandards[i].GoodsType = (GoodsFactory.Types)drop.type5;
                goodStandards[i].GoodsID = drop.id5;
                goodStandards[i].Number = drop.num5;
            }
        }

        // Unity's integer Random.Range excludes the upper bound, so index runs from 0 to 4 and
        // each slot is equally likely.
        int index = Random.Range(0, 5);

        GoodsFactory.GoodsStandard standard = goodStandards[index];

        var itemInfos = OperateCenter.Instance.GetCollectNetItem(EnmActiveType.EnmActiveTypeCoolSummer);
        m_itemId = standard.GoodsID;
        m_itemType = (int)standard.GoodsType;
        for (var i = 0; i < itemInfos.Count; i++)
        {
            m_itemId = itemInfos[i].id;
            m_itemType = itemInfos[i].type;
        }

        standard.GoodsID = m_itemId;
        standard.GoodsType = (GoodsFactory.Types)m_itemType;

        return standard;
    }

    /// <summary>
    /// Turns the reward list stored by OnGetActiveReward into goods entries in the same order;
    /// before any reward reply it returns an empty list.
    /// </summary>
    public List<GoodsFactory.GoodsStandard> GetGoodsInfoList()
    {
        List<GoodsFactory.GoodsStandard> goods = new List<GoodsFactory.GoodsStandard>();

        if (m_GoodsInfoList != null)
        {
            var standard = new GoodsFactory.GoodsStandard();
            for (int i = 0; i < m_GoodsInfoList.Count; i++)
            {
                standard = new GoodsFactory.GoodsStandard();
                standard.GoodsID = m_GoodsInfoList[i].goods_id;
                standard.GoodsType = (GoodsFactory.Types)m_GoodsInfoList[i].goods_type;
                standard.Number = m_GoodsInfoList[i].goods_num;
                goods.Add(standard);
            }
            return goods;
        }
        return new List<GoodsFactory.GoodsStandard>();
    }

    /// <summary>
    /// True only when all of these hold: the activity is running, the activity info has arrived,
    /// the server time is after the PVP rank end and before the activity end, the rank is 1 to 999,
    /// and the local record shows no reward received. m_rankingInfo must already be set by
    /// GetMyRankList, because it is read without a null check.
    /// </summary>
    public bool IsGetPhase()
    {
        var activeData = OperateCenter.Instance.GetDuringActive(EnmActiveType.EnmActiveTypeCoolSummer);
        var ActiveInfo = Instance.m_ActiveInfo;
        if (activeData == null || ActiveInfo == null)
        {
            return false;
        }
        m_storageModel = LocalStorageMgr.Instance.GetLocalData<StorageCoolSummerRecordModel>(GoodsFactory.Types.TFire_ActiveCoolSummer);
        int myRank = Instance.m_rankingInfo.my_rank.rank;
        bool isPrize = false;
        System.DateTime endTime = UnGfx.ConvertIntDateTime(ActiveInfo.pvp_rank_info.end_time_stamp);
        System.DateTime actEndTime = UnGfx.ConvertIntDateTime(activeData.end_timestamp);
        // Example: with the rank ending on day 10, the activity ending on day 12 and a server time
        // on day 11, rank 37 gives true. Rank 0 or 1000, or a time on day 12, gives false.
        if (System.DateTime.Compare(Instance.m_curTime, endTime) > 0 && System.DateTime.Compare(Instance.m_curTime, actEndTime) < 0 && myRank > 0 && myRank < 1000 && !m_storageModel.IsReceive())
        {
            isPrize = true;
        }
        else
        {
            isPrize = false;
        }
        return isPrize;
    }

    public void GetActiveInfo(System.Action _CallBack)
    {
        CallBack = _CallBack;
        CSGetActiveInfoReq req = new CSGetActiveInfoReq();
        req.active_type = (int)EnmActiveType.EnmActiveTypeCoolSummer;
        // This request passes its handler straight to SendMsg instead of adding a listener, so
        // ReceiveActiveInfo has nothing to remove.
        HttpHelper.HH.SendMsg(CSCmdType.CS_GET_ACTIVEINFO_REQ, req, ReceiveActiveInfo);
    }

    void ReceiveActiveInfo(Message msg)
    {
        if (msg != null)
        {
            var res = msg.Body<CSGetActiveInfoRes>();
            if (res != null)
            {
                if (res.RetCode == 0)
                {
                    m_ActiveInfo = res;
                    CallBack();
                }
                else
                {
                    TipMgr.Instance.SetNetTipInfo(res.RetCode);
                }
            }
        }
    }

    public void GetServerTime(System.Action _CallBack)
    {
        CallBack = _CallBack;
        // The listener is added before sending so the reply cannot be missed. OnGetServerTime
        // removes it after any reply, successful or not.
        HttpHelper.HH.AddListener(CSCmdType.GET_SERVER_TIME_RES, OnGetServerTime);
        HttpHelper.HH.SendMsg(CSCmdType.GET_SERVER_TIME_REQ, new GetServerTimeReq());
    }

    public void OnGetServerTime(Message msg)
    {
        if (msg != null)
        {
            var res = msg.Body<GetServerTimeRes>();
            if (res != null)
            {
                if (res.RetCode == 0)
                {
                    m_curTime = UnGfx.ConvertIntDateTime(res.cur_timestamp_ins);
                    CallBack();
                }
                else
                {
                    TipMgr.Instance.SetNetTipInfo(res.RetCode);
                }
            }
        }

        HttpHelper.HH.RemoveListener(CSCmdType.GET_SERVER_TIME_RES, OnGetServerTime);
    }

    public void GetMyRankList(System.Action _CallBack)
    {
        CallBack = _CallBack;
        CSQueryRankReq req = new CSQueryRankReq();
        // UploadIntegral also uses rank type 4, so this queries the board the score is sent to.
        req.rank_type = 4;
        var activeData = OperateCenter.Instance.GetDuringActive(EnmActiveType.EnmActiveTypeCoolSummer);
        // With no running activity, nothing is sent and the callback never runs.
        if (activeData == null) { return; }
        req.rank_id = activeData.id;
        req.start = 1;
        // Asks for the first 50 entries; the reply also carries the player's own entry in my_rank.
        req.end = 50;
        HttpHelper.HH.AddListener(CSCmdType.CS_QUERY_RANK_RES, OnGetMyRankList);
        HttpHelper.HH.SendMsg(CSCmdType.CS_QUERY_RANK_REQ, req);
    }

    public void OnGetMyRankList(Message msg)
    {
        if (msg != null)
        {
            var res = msg.Body<CSQueryRankRes>();
            if (res != null)
            {
                if (res.RetCode == 0)
                {
                    m_rankingInfo = res;
                    CallBack();
                }
                else
                {
                    TipMgr.Instance.SetNetTipInfo(res.RetCode);
                }
            }
        }
        HttpHelper.HH.RemoveListener(CSCmdType.CS_QUERY_RANK_RES, OnGetMyRankList);

    }

    void UploadIntegral(System.Action _CallBack)
    {
        CallBack = _CallBack;
        CSUploadScoreReq req = new CSUploadScoreReq();
        req.rank_type = 4;

        m_storageModel = LocalStorageMgr.Instance.GetLocalData<StorageCoolSummerRecordModel>(GoodsFactory.Types.TFire_ActiveCoolSummer);
        m_storageModel.Load(GoodsFactory.Types.TFire_ActiveCoolSummer.ToString());

        // Reads back the count that AddIntegral saved; int.Parse throws if the stored text is not
        // a number.
        req.score = int.Parse(m_storageModel.SaveValue);
        HttpHelper.HH.AddListener(CSCmdType.CS_UPLOAD_SCORE_RES, OnUploadIntegral);
        HttpHelper.HH.SendMsg(CSCmdType.CS_UPLOAD_SCORE_REQ, req);
    }

    /// <summary>
    /// Unlike the other handlers, a failing RetCode shows no tip here, and the callback is skipped
    /// silently.
    /// </summary>
    public void OnUploadIntegral(Message msg)
    {
        if (msg != null)
        {
            var res = msg.Body<CSUploadScoreRes>();
            if (res != null)
            {
                if (res.RetCode == 0)
                {
                    CallBack();
                }
            }
        }
        HttpHelper.HH.RemoveListener(CSCmdType.CS_UPLOAD_SCORE_RES, OnUploadIntegral);

    }

    public void GetActiveReward(System.Action _CallBack)
    {
        CallBack = _CallBack;
        CSGetActiveRewardReq req = new CSGetActiveRewardReq();
        req.active_type = (int)EnmActiveType.EnmActiveTypeCoolSummer;
        var activedata = OperateCenter.Instance.GetDuringActive(EnmActiveType.EnmActiveTypeCoolSummer);
        // As in GetMyRankList, an inactive activity sends nothing and never calls back.
        if (activedata == null) { return; }
        req.active_id = activedata.id;
        HttpHelper.HH.AddListener(CSCmdType.CS_GET_ACTIVE_REWARD_RES, OnGetActiveReward);
        HttpHelper.HH.SendMsg(CSCmdType.CS_GET_ACTIVE_REWARD_REQ, req);
    }

    public void OnGetActiveReward(Message msg)
    {
        if (msg != null)
        {
            var res = msg.Body<CSGetActiveRewardRes>();
            if (res != null)
            {
                if (res.RetCode == 0)
                {
                    // Kept so the rank window can read it through GetGoodsInfoList and can claim
                    // again without a new request.
                    m_GoodsInfoList = res.reward_list;
                    CallBack();
                }
                else
                {
                    TipMgr.Instance.SetNetTipInfo(res.RetCode);
                }
            }
        }
        HttpHelper.HH.RemoveListener(CSCmdType.CS_GET_ACTIVE_REWARD_RES, OnGetActiveReward);
    }


}
