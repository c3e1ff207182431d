/*
 * Keeps the client-side state of time-limited activities: which activities the server reports as
 * running, their collect items, charge discount switches, and locally stored progress for collect,
 * check-in, challenge and money activities. The constructor publishes itself as Instance, loads
 * each stored record from LocalStorageMgr and subscribes to purchase callbacks, which Dispose
 * undoes. SetActiveCenter takes the activity list and the server time, filters it into the running
 * list and resets per-activity local data when an activity id changes. SetActiveInfo then sets up
 * or refreshes the stored record for one activity by its type. Queries such as ActiveIsDuring and
 * GetDuringActive read only the running list, so they see nothing until SetActiveCenter has run.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
public class OperateCenter
{
    public static OperateCenter Instance { get; private set; }
    public OperateCenter()
    {
        // Instance is set before the stored records are loaded, and every later construction
        // replaces it.
        Instance = this;
        activeModel = LocalStorageMgr.Instance.GetLocalData<StorageLevelRewardActionModel>(GoodsFactory.Types.TFire_LevelRewardAction);
        TreasureActID = LocalStorageMgr.Instance.GetLocalData<StorageModel>(GoodsFactory.Types.TFire_TreasureActID);
        // An empty stored value means no treasure activity has been seen yet, so lastID starts at
        // 0 and the first treasure activity always counts as new.
        lastID = !string.IsNullOrEmpty(TreasureActID.SaveValue) ? int.Parse(TreasureActID.SaveValue) : 0;
        CheckinGetCounts = LocalStorageMgr.Instance.GetLocalData<StorageModel>(GoodsFactory.Types.TFire_CheckinGetCounts);
        CheckinGetTimes = LocalStorageMgr.Instance.GetLocalData<StorageModel>(GoodsFactory.Types.TFire_ActiveGetTimes);
        moneyModel = LocalStorageMgr.Instance.GetLocalData<StorageActiveMoneyModel>(GoodsFactory.Types.TFire_ActiveCostMoney);
        m_ActiveIDModel = LocalStorageMgr.Instance.GetLocalData<StorageModel>(GoodsFactory.Types.TFire_ActiveID);
        // Successful purchases reach MoneyFly through this message, which adds paid amounts to
        // running money activities.
        Messenger.AddListener<int, bool>("MSG_BUY_CALLBACK", MoneyFly);
    }

    public void Dispose()
    {
        // Removes the same handler that the constructor added, so a disposed instance no longer
        // counts purchases.
        Messenger.RemoveListener<int, bool>("MSG_BUY_CALLBACK", MoneyFly);
        moneyModel = null;
        CheckinGetCounts = null;
        CheckinGetTimes = null;
        activeData = null;
        activeModel = null;
        TreasureActID = null;
        lastID = 0;
        Instance = null;
    }

    public System.DateTime GetTimes()
    {
        // Converts the last server timestamp stored by GetServerTime, SetActiveCenter or
        // SetActiveInfo, so the result is only as fresh as the last of those calls.
        return UnGfx.ConvertIntDateTime(curTimeStamp);
    }

    //获取服务器时间
    System.Action CallBack;
    public void GetServerTime(System.Action _CallBack)
    {
        // Only one callback is kept, so a second request made before the reply replaces the first
        // caller's callback.
        CallBack = _CallBack;
        Net.HttpHelper.HH.SendMsg(tf.CSCmdType.GET_SERVER_TIME_REQ, new tf.GetServerTimeReq(), OnGetServerTime, false, 5f);
    }
    void OnGetServerTime(Net.Message msg)
    {
        // The callback runs only when a reply arrives with RetCode 0; on a null message or a
        // non-zero code, curTimeStamp stays unchanged and the callback is not called.
        if (msg != null)
        {
            tf.GetServerTimeRes body = msg.Body<tf.GetServerTimeRes>();
            if (body != null && body.RetCode == 0)
            {
                curTimeStamp = body.cur_timestamp_ins;
                if (CallBack != null)
                {
                    CallBack();
                }
            }
        }
    }

    /// <summary>
    /// Activities whose time window contains curTimeStamp, rebuilt on each SetActiveCenter call.
    /// </summary>
    List<tf.CSGetActiveCenterRes.ActiveInfo> DuringActiveList = new List<tf.CSGetActiveCenterRes.ActiveInfo>();
    List<ActiveCollectInfo> collectInfoList = new List<ActiveCollectInfo>();
    /// <summary>
    /// Shared empty list returned by GetCollectNetItem when no type matches, so each such caller
    /// gets this same instance.
    /// </summary>
    List<tf.CSGetActiveCenterRes.CollectElementInfo> collectNull = new List<tf.CSGetActiveCenterRes.CollectElementInfo>(0);
    public List<tf.ChargingPointInfo> ChargingPointInfoList = new List<tf.ChargingPointInfo>();
    public uint curTimeStamp { get; private set; }//服务器当前时间戳
    public tf.CSGetActiveCenterRes activeCenterData { get; private set; }

    StorageModel CheckinGetCounts;
    StorageModel CheckinGetTimes;
    StorageModel TreasureActID = null;
    int lastID;
    StorageLevelRewardActionModel activeModel;
    StorageLevelRewardActionData activeData;
    StorageActiveMoneyModel moneyModel;

    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt GetActiveInfoSaveMissionState(int activeID, int missionID)
    {
        return activeModel.GetLocalDataMissionState(activeID, missionID);
    }
    public void SetActiveInfoSaveMissionState(int activeID, int activeState, int missionID, StorageLevelRewardActionModel.MissionState missionState)
    {
        activeModel.SetLocalData(activeID, activeState, missionID, (int)missionState);
    }
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt GetActionInfoSaveMissionComplate(int activeID, int missionID)
    {
        return activeModel.GetLocalDataMissionComplate(activeID, missionID);
    }
    public void AddActiveInfoSaveMissionComplate(int active, int missionID, int complate)
    {
        // Progress is added only while the stored activity is in the Running state; in any other
        // state the call does nothing.
        if (activeModel.GetLocalData(active).State == (int)StorageLevelRewardActionModel.MissionState.Running)
        {
            activeModel.AddLocalComplateData(active, missionID, complate);
        }
    }

    //获取充点打折开关
    public bool GetChargingPointSwitch(int Goodid)
    {
        // A null list or a goods id with no entry both count as switched off.
        if (ChargingPointInfoList == null)
        {
            return false;
        }

        for (int i = 0; i < ChargingPointInfoList.Count; i++)
        {
            if (ChargingPointInfoList[i].id == Goodid)
            {
                // The first entry with a matching id decides, and only a state of 1 counts as
                // switched on.
                return ChargingPointInfoList[i].state == 1;
            }
        }
        return false;
    }

    public void SetActiveCenter(tf.CSGetActiveCenterRes data, uint netTimestamp)
    {
        activeCenterData = data;
        curTimeStamp = netTimestamp;
        // Both lists are cleared first, so activities that have ended since the last call drop
        // out.
        DuringActiveList.Clear();
        collectInfoList.Clear();
        for (int i = 0; i < activeCenterData.active_info_list.Count; i++)
        {
            // Both bounds are strict: with start 100 and end 200, a time of 150 counts as running,
            // but a time of exactly 100 or 200 does not.
            if (activeCenterData.active_info_list[i].start_timestamp < curTimeStamp && activeCenterData.active_info_list[i].end_timestamp > curTimeStamp)
            {
                // New users never see a running check-in activity, even when it is inside its
                // window.
                if (activeCenterData.active_info_list[i].type == (int)tf.EnmActiveType.EnmCheckin && UserMgr.Instance.IsNewUser())
                {
                    continue;
                }
                DuringActiveList.Add(activeCenterData.active_info_list[i]);
                // Runs only for activities that passed the filter, so local data is reset only for
                // activities that are running.
                SetSpecialByActiveType(activeCenterData.active_info_list[i]);
            }
        }
    }

    public List<tf.CSGetActiveCenterRes.ActiveInfo> GetDuringActives()
    {
        return DuringActiveList;
    }

    public tf.CSGetActiveCenterRes.ActiveInfo GetDuringActive(tf.EnmActiveType activeType)
    {
        // Returns the first running activity of that type, or null when none is running.
        for (int i = 0; i < DuringActiveList.Count; i++)
        {
            if (DuringActiveList[i].type == (int)activeType)
            {
                return DuringActiveList[i];
            }
        }
        return null;
    }

    public bool ActiveIsDuring(tf.EnmActiveType activeType)
    {
        // Returns false until SetActiveCenter has supplied data, even though the running list
        // alone would also be empty then.
        if (activeCenterData != null)
        {
            for (int i = DuringActiveList.Count, j = 0; j < i; j++)
            {
                if (DuringActiveList[j].type == (int)activeType)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public bool ActiveIsDuring(tf.EnmActiveType activeType, int subtypesType)
    {
        if (activeCenterData != null)
        {
            for (int i = DuringActiveList.Count, j = 0; j < i; j++)
            {
                // Both the type and the sub_type must match the same activity entry.
                if (DuringActiveList[j].type == (int)activeType && DuringActiveList[j].sub_type == subtypesType)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public bool HaveDuringActive()
    {
        return DuringActiveList.Count > 0;
    }

    StorageModel m_ActiveIDModel;

    class ActiveCollectInfo
    {
        public tf.EnmActiveType activeType;
        public List<tf.CSGetActiveCenterRes.CollectElementInfo> collectItem;
    }

    void SetSpecialByActiveType(tf.CSGetActiveCenterRes.ActiveInfo activeInfo)
    {
        // Formatting the enum with the activity type gives one storage key per type, so each type
        // remembers its own last activity id.
        m_ActiveIDModel.Load(string.Format("{0}{1}",GoodsFactory.Types.TFire_ActiveID,activeInfo.type));
        // An empty stored value means 0, so a type's first activity always counts as new.
        int localActiveID = !string.IsNullOrEmpty(m_ActiveIDModel.SaveValue) ? int.Parse(m_ActiveIDModel.SaveValue) : 0;

        if (activeInfo.element_info != null && activeInfo.element_info.Count > 0)
        {
            ActiveCollectInfo _activeCollectInfo = new ActiveCollectInfo();
            _activeCollectInfo.activeType = (tf.EnmActiveType)activeInfo.type;
            _activeCollectInfo.collectItem = activeInfo.element_info;
            // Rebuilt after the Clear in SetActiveCenter, so each running collect activity
            // normally adds its element list once per refresh.
            if (!collectInfoList.Contains(_activeCollectInfo))
            {
                collectInfoList.Add(_activeCollectInfo);
            }

            // A new activity id of the same type stores the new id and clears the local data of
            // each of its collect element ids, so counts from an earlier round are not carried
            // over.
            if (activeInfo.id != localActiveID)
            {
                localActiveID = activeInfo.id;
                m_ActiveIDModel.SaveValue = localActiveID.ToString();
                m_ActiveIDModel.Save();
                for (int i = 0; i < activeInfo.element_info.Count; i++)
                {
                    ItemMgr.Instance.ClearLocalData(activeInfo.element_info[i].id);
                }
            }
        }

        switch (activeInfo.type)
        {
            // Works apart from the collect step above and uses its own stored id, TreasureActID,
            // loaded in the constructor.
            case (int)tf.EnmActiveType.EnmTreasureX:
                {
                    //活动id改变清除颜色信息
                    if (activeInfo.id != lastID)
                    {
                        // Clears the local data of item 2005 whenever the treasure activity id
                        // changes.
                        ItemMgr.Instance.ClearLocalData(2005);
                        lastID = activeInfo.id;
                        TreasureActID.SaveValue = activeInfo.id.ToString();
                        TreasureActID.Save();
                    }
                }
                break;
        }
    }


    public void SetActiveInfo(tf.CSGetActiveInfoRes infoData, uint netTimeStamp)
    {
        curTimeStamp = netTimeStamp;
        SetSaveDataByActiveInfo(infoData);
    }

    public tf.CSGetActiveInfoRes ChallengeInfo;
    public void SetSaveDataByActiveInfo(tf.CSGetActiveInfoRes infoData)
    {
        // Cleared first, so an unhandled activity type leaves activeData null instead of keeping
        // the previous activity's record.
        activeData = null;
        switch ((tf.EnmActiveType)infoData.active_type)
        {
            //收集活动
            case tf.EnmActiveType.EnmActiveCollect:
                {
                    InitCollectActiveSaveData(infoData);
                }
                break;
            //签到活动
            case tf.EnmActiveType.EnmCheckin:
                {
                    InitCheckinActiveSaveData(infoData);
                }
                break;
            //投资计划
            case tf.EnmActiveType.EnmActiveInvestment:
                {
                    // Passes a zero amount and a zero join count for the running activity of this
                    // type; MoneyActiveModel looks up the id through GetDuringActive, so that type
                    // must be in the running list.
                    MoneyActiveModel((tf.EnmActiveType)infoData.active_type, 0, 0);
                }
                break;
            //充值有礼
            case tf.EnmActiveType.EnmActiveTypeRecharge:
                {
                    MoneyActiveModel((tf.EnmActiveType)infoData.active_type, 0, 0);
                }
                break;
            //爆头挑战
            case tf.EnmActiveType.EnmActiveTypeTimedChallengeHeadshot:
                {
                    InitChallengeActiveSaveData(infoData);
                }
                break;
            //击杀挑战
            case tf.EnmActiveType.EnmActiveTypeTimedChallengeKill:
                {
                    InitChallengeActiveSaveData(infoData);
                }
                break;
        }
    }

    /// <summary>
    /// Returns the element list of the first stored collect entry of that type, or the shared empty
    /// list when there is none.
    /// </summary>
    public List<tf.CSGetActiveCenterRes.CollectElementInfo> GetCollectNetItem(tf.EnmActiveType activeType)
    {
        if (collectInfoList != null && collectInfoList.Count > 0)
        {
            for (int i = collectInfoList.Count, j = 0; j < i; j++)
            {
                if (collectInfoList[j].activeType == activeType)
                {
                    return collectInfoList[j].collectItem;
                }
            }
        }
        return collectNull;
    }


    public int TimedChallengeActiveId
    {
        get { return timedChallengeActiveId; }
    }
    int timedChallengeActiveId;

    public void AddChallengeSaveMissionComplate(int active, int complate, tf.EnmActiveType type)
    {
        // Looks up the stored record for this activity id; progress is added only when that record
        // exists and ChallengeInfo was set by InitChallengeActiveSaveData.
        activeData = activeModel.GetLocalData(active);
        if (activeData != null && ChallengeInfo != null)
        {
            for (int i = 0; i < ChallengeInfo.timed_challenge_info.timed_challenge_reward_list.Count; i++)
            {
                // Each reward entry whose challenge_type matches gets the same amount, so two
                // challenges of the same type both move forward together.
                if (ChallengeInfo.timed_challenge_info.timed_challenge_reward_list[i].challenge_type == (int)type)
                {
                    activeModel.AddLocalComplateData(active, ChallengeInfo.timed_challenge_info.timed_challenge_reward_list[i].challenge_id, complate);
                }
            }
        }
    }

    void InitChallengeActiveSaveData(tf.CSGetActiveInfoRes infoData)
    {
        activeData = activeModel.GetLocalData(infoData.timed_challenge_info.active_id);
        // The active id and the whole reply are stored even when a record already exists, so
        // AddChallengeSaveMissionComplate uses the latest challenge list.
        timedChallengeActiveId = infoData.timed_challenge_info.active_id;
        ChallengeInfo = infoData;
        if (activeData == null)
        {
            // A new record uses the challenge ids as its mission ids, in the order of the reward
            // list.
            ObscuredInt[] ChallengeIds = new ObscuredInt[infoData.timed_challenge_info.timed_challenge_reward_list.Count];
            for (int i = 0; i < infoData.timed_challenge_info.timed_challenge_reward_list.Count; i++)
            {
                ChallengeIds[i] = infoData.timed_challenge_info.timed_challenge_reward_list[i].challenge_id;
            }
            activeData = activeModel.AddLocalData(infoData.timed_challenge_info.active_id, infoData.state, ChallengeIds);
        }
    }

    void InitCollectActiveSaveData(tf.CSGetActiveInfoRes infoData)
    {
        // A stored record is reused when present, so earlier mission states and progress survive a
        // refresh.
        activeData = activeModel.GetLocalData(infoData.colle_active_info.active_id);

        if (activeData == null)
        {
            ObscuredInt[] exchangeIds = new ObscuredInt[infoData.colle_active_info.exchange_info.Count];
            for (int i = 0; i < infoData.colle_active_info.exchange_info.Count; i++)
            {
                exchangeIds[i] = infoData.colle_active_info.exchange_info[i].id;
            }
            activeData = activeModel.AddLocalData(infoData.colle_active_info.active_id, infoData.state, exchangeIds);
        }

        for (int i = 0; i < infoData.colle_active_info.exchange_info.Count; i++)
        {
            int activeID = infoData.colle_active_info.active_id;
            int missionID = infoData.colle_active_info.exchange_info[i].id;
            int state = infoData.state;

            int missionState = (int)GetActiveInfoSaveMissionState(activeID, missionID);
            // Missions already claimed keep HaveGeted; every other mission is re-checked against
            // current holdings each time the activity info is loaded.
            if (missionState != (int)StorageLevelRewardActionModel.MissionState.HaveGeted)
            {
                if (CollectCanExchange(infoData.colle_active_info.exchange_info[i].cost_element_list))
                {
                    // For example, an exchange that costs 3 of an item becomes CanGet when the
                    // player holds at least 3 and goes back to NoGet when the player holds fewer.
                    SetActiveInfoSaveMissionState(activeID, state, missionID, StorageLevelRewardActionModel.MissionState.CanGet);
                }
                else
                {
                    SetActiveInfoSaveMissionState(activeID, state, missionID, StorageLevelRewardActionModel.MissionState.NoGet);
                }
            }
        }
    }

    public bool CollectCanExchange(List<tf.GoodsInfo> costElementList)
    {
        // Every cost entry is checked with no early exit, and an empty cost list returns true.
        bool result = true;
        for (int i = 0; i < costElementList.Count; i++)
        {
            tf.GoodsInfo goodCost = costElementList[i];
            if (!GoodsFactory.CanCostGoods((GoodsFactory.Types)(goodCost.goods_type), goodCost.goods_id, goodCost.goods_num))
            {
                result = false;
            }
        }
        return result;
    }

    void InitCheckinActiveSaveData(tf.CSGetActiveInfoRes infoData)
    {
        activeData = activeModel.GetLocalData(infoData.checkin_info.active_id);
        if (activeData == null)
        {
            // A new record uses the check-in day numbers as its mission ids.
            ObscuredInt[] DayIds = new ObscuredInt[infoData.checkin_info.checkin_goods_info_list.Count];
            for (int i = 0; i < infoData.checkin_info.checkin_goods_info_list.Count; i++)
            {
                DayIds[i] = infoData.checkin_info.checkin_goods_info_list[i].days;
            }
            activeData = activeModel.AddLocalData(infoData.checkin_info.active_id, infoData.state, DayIds);
            //初始化签到信息 时间和领取次数
            CheckinGetCounts.SaveValue = string.Empty;
            CheckinGetCounts.Save();
            CheckinGetTimes.SaveValue = string.Empty;
            CheckinGetTimes.Save();
        }
    }

    public void SetCheckinActiveSaveTimes(uint timeStamp)
    {
        // Stored as decimal text and read back unchanged by GetCheckinActiveSaveTimes.
        CheckinGetTimes.SaveValue = timeStamp.ToString();
        CheckinGetTimes.Save();
    }

    public void SetCheckinActiveSaveCounts(ObscuredInt day)
    {
        CheckinGetCounts.SaveValue = day.ToString();
        CheckinGetCounts.Save();
    }

    public ObscuredInt GetCheckinActiveSaveCounts()
    {
        int lastcount = 0;
        // An empty or non-numeric stored value makes TryParse fail, so this returns 0 claims.
        int.TryParse(CheckinGetCounts.SaveValue, out lastcount);
        return lastcount;
    }

    public string GetCheckinActiveSaveTimes()
    {
        return CheckinGetTimes.SaveValue;
    }

    public void MoneyActiveModel(tf.EnmActiveType infoType, float addCount = 0, int joinNum = 0)
    {
        // GetDuringActive decides which activity id receives the amount, so the type must be in
        // the running list.
        moneyModel.AddLocalData(GetDuringActive(infoType).id, addCount, joinNum);
    }

    public float MoneyFlyCount(int activeID)
    {
        // Returns 0 when no record exists for the id; otherwise returns the stored MoneyFly
        // amount.
        if (moneyModel.GetLocalData(activeID) != null)
        {
            return moneyModel.GetLocalData(activeID).MoneyFly;
        }
        else
        {
            return 0;
        }
    }

    public int JoinCount(int activeID)
    {
        if (moneyModel.GetLocalData(activeID) != null)
        {
            // Returns 0 when no record exists for the id; otherwise returns the stored join count.
            return moneyModel.GetLocalData(activeID).JoinNum;
        }
        else
        {
            return 0;
        }
    }

    void MoneyFly(int goodID, bool result)
    {
        // Failed purchases are ignored.
        if (result)
        {
            if (ActiveIsDuring(tf.EnmActiveType.EnmActiveInvestment) || ActiveIsDuring(tf.EnmActiveType.EnmActiveTypeRecharge))
            {
                // Only goods whose price unit is Emn_RMP count toward money activities; goods
                // priced in other units add nothing.
                if (DataCenter.Instance.GoodsDB[goodID].unit == (int)tf.EnmPriceType.Emn_RMP)
                {
                    // Each running money activity gets the full price on its own: a goods priced 6
                    // adds 6 to investment and 6 to recharge when both are running, or 6 to just
                    // one when only that one runs.
                    if (ActiveIsDuring(tf.EnmActiveType.EnmActiveInvestment))
                    {
                        MoneyActiveModel(tf.EnmActiveType.EnmActiveInvestment, DataCenter.Instance.GoodsDB[goodID].price, 0);
                    }
                    if (ActiveIsDuring(tf.EnmActiveType.EnmActiveTypeRecharge))
                    {
                        MoneyActiveModel(tf.EnmActiveType.EnmActiveTypeRecharge, DataCenter.Instance.GoodsDB[goodID].price, 0);
                    }
                }
            }
        }
    }
}
