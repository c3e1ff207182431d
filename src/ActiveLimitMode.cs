/*
 * Drives a timed-challenge activity window: loads its UI, shows the remaining time, a list of
 * claimable rewards and a ranking list, and handles joining and claiming. Show loads the window
 * asynchronously on first use; OnLoadLimitInfo then wires events, creates the item pools and calls
 * RefreshUI, while later calls reuse the loaded window. Ranking and reward rows are pooled: lists
 * only grow, and surplus rows are hidden rather than destroyed. Server replies for random names,
 * rank queries and phone upload arrive through HttpHelper listeners, and the rank and phone
 * listeners are added just before each request and removed in the reply handler.
 */
using tf;
using System;
using Net;
using System.Text;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Linq;

/// <summary>
/// 挑战活动模块
/// </summary>
public class ActiveLimitMode : IActiveMode
{
    CSGetActiveInfoRes activeData;      //挑战活动总数据
    UILimitActive limitWin;             //挑战活动界面
    OperateCenter operateCenter;        //管理中心
    List<UILimitRankItem> allRankItems; //排行榜
    List<UILimitRewardItem> allRewardItems;//挑战项
    UILimitRewardItem curRewardItem;    //当前点击的挑战项
    TimedChallengeRewardInfo curRewardInfo;//当前点击奖励
    bool isUid = false;                    //是否uid

    int resNum;                         //res重复次数
    int totalNum;                       //总数

    public ActiveLimitMode() { }

    /// <summary>
    /// Keeps the response in activeData for later handlers; if the window already exists it is
    /// re-shown and refreshed at once, otherwise the refresh waits for the load callback.
    /// </summary>
    public void Show(CSGetActiveInfoRes activeData)
    {
        this.activeData = activeData;
        isUid = !UserMgr.Instance.IsNewUser();
        //面板是否是活动active,已经加载
        if (limitWin != null)
        {
            limitWin.gameObject.SetActive(true);
            RefreshUI(this.activeData);
        }
        else
        {
            UIManager.Instance.LoadUI("UI/Prefab/LimitChallengeInfo", OnLoadLimitInfo);
        }
    }

    /// <summary>
    /// Safe to call more than once, since every step checks for null or sets null.
    /// </summary>
    public void Close()
    {
        // The lists are null before the window has loaded and after a first Close.
        if (allRankItems != null)
            allRankItems.Clear();
        allRankItems = null;
        if (allRewardItems != null)
            allRewardItems.Clear();
        allRewardItems = null;
        operateCenter = null;
        if (limitWin != null)
        {
            // Must run before limitWin is cleared, because RemoveEvent reads the buttons through
            // limitWin.
            RemoveEvent();
            limitWin.Close(20f);
            limitWin = null;
        }
    }

    /// <summary>
    /// Keeps the loaded window and its pools so the next Show can reuse them; it dereferences
    /// limitWin and so expects the window to have loaded.
    /// </summary>
    public void Hide()
    {
        limitWin.gameObject.SetActive(false);
        activeData = null;
    }

    /// <summary>
    /// Needs allRewardItems and operateCenter set, which is why OnLoadLimitInfo calls InitDataList
    /// before this.
    /// </summary>
    public void RefreshUI(CSGetActiveInfoRes activeData)
    {
        // 刷新活动倒计时
        RefreshRemainTime((EnmActiveType)activeData.active_type);        
        //刷新奖励列表
        RefreshRewardItem(activeData.timed_challenge_info.timed_challenge_reward_list);
        //刷新按钮显示
        ResponseBtnParticipate();

        bool isClient = !UserMgr.Instance.IsNewUser();

        // The hint ends up visible only when the PVP level type is still locked; new and existing
        // users get different wording.
        limitWin.m_hintLabelT.gameObject.SetActive(false);
        //排位赛
        if (isClient)
        {
            if (LevelTypeMgr.IsModeUnLock(LevelType.Level_PVP_Type, false))
            {
                limitWin.m_hintLabelT.gameObject.SetActive(false);
            }
            else
            {
                limitWin.m_hintLabelT.gameObject.SetActive(true);
                limitWin.m_hintLabelT.text = "您未解锁排位赛，请先解锁竞技模式进行注册!";
            }
        }
        else
        {
            if (LevelTypeMgr.IsModeUnLock(LevelType.Level_PVP_Type, false))
            {
                limitWin.m_hintLabelT.gameObject.SetActive(false);
            }
            else
            {
                limitWin.m_hintLabelT.gameObject.SetActive(true);
                limitWin.m_hintLabelT.text = "您未注册排位赛，请先点击竞技模式进行注册!";
            }
        }
    }

    /// <summary>
    /// Order matters: events, then empty pools, then the first refresh, which reads both pools.
    /// </summary>
    void OnLoadLimitInfo(UIBase obj)
    {
        limitWin = obj as UILimitActive;
        operateCenter = OperateCenter.Instance;
        AddEvent();
        InitDataList();
        RefreshUI(activeData);
    }

    void InitDataList()
    {
        allRankItems = new List<UILimitRankItem>();
        allRewardItems = new List<UILimitRewardItem>();
    }

    void AddEvent()
    {
        // Each subscription here has a matching removal in RemoveEvent, called from Close.
        UIEventListener.Get(limitWin.btnRule).onClick += ShowRule;
        UIEventListener.Get(limitWin.btnParticipation).onClick += Participation;
        HttpHelper.HH.AddListener(CSCmdType.CS_RAND_NAME_RES, OnRandNameCallBack);
        Messenger.AddListener("MSG_CREATE_ROLE_SUCCEED", ResponseBtnParticipate);
    }

    void RemoveEvent()
    {
        UIEventListener.Get(limitWin.btnRule).onClick -= ShowRule;
        UIEventListener.Get(limitWin.btnParticipation).onClick -= Participation;
        HttpHelper.HH.RemoveListener(CSCmdType.CS_RAND_NAME_RES, OnRandNameCallBack);
        Messenger.RemoveListener("MSG_CREATE_ROLE_SUCCEED", ResponseBtnParticipate);
    }

    /// <summary>
    /// Handles the reply to the random-name request sent by Participation; on success a ChangeName
    /// popup opens with the suggested name, and its callback asks for the rank list half a second
    /// later.
    /// </summary>
    void OnRandNameCallBack(Message msg)
    {
        if (msg != null)
        {
            CSRandNameRes res = msg.Body<CSRandNameRes>();
            if (res != null && res.RetCode == 0)
            {
                POPMgr.callBack = () =>
                {
                    Timer.Instance.Add(0.5f, 1, () =>
                    {
                        RefreshRankItem();
                    });
                };
                POPMgr.POPWindow(POPMgr.POPTYPE.ChangeName, new string[] { res.Name });
            }
            else if (res != null)
            {
                TipMgr.Instance.SetNetTipInfo(res.RetCode);
            }
        }
    }

    /// <summary>
    /// One-shot handler: it is removed at the end whatever the reply, and RefreshRankItem adds it
    /// again before each request.
    /// </summary>
    void OnQueryRankRes(Message msg)
    {
        if (msg != null)
        {
            CSQueryRankRes res = msg.Body<CSQueryRankRes>();
            if (res != null && res.RetCode == 0)
            {
                switch (res.rank_type)
                {
                    case (int)EnmRankType.RankTypeAddUp:
                        // A hidden window's rows don't wake for it; showing it again asks for the ranks anew.
                        if (limitWin != null && limitWin.gameObject.activeInHierarchy)
                        {
                            SetRankItem(res);
                            limitWin.SetMyRank(res);
                        }
                        break;
                }
            }
        }
        HttpHelper.HH.RemoveListener(CSCmdType.CS_QUERY_RANK_RES, OnQueryRankRes);
    }

    void ShowRule(UnityEngine.GameObject GO)
    {
        // Reads the rule text of the activity currently running for this active type.
        UIRuleMgr.Instance.LoadUI("活动规则", OperateCenter.Instance.GetDuringActive((EnmActiveType)activeData.active_type).rule);
    }

    /// <summary>
    /// Existing users only get the hint text updated; new users with PVP unlocked start
    /// registration by requesting a random name, which continues in OnRandNameCallBack.
    /// </summary>
    void Participation(UnityEngine.GameObject GO)
    {
        bool isClient = !UserMgr.Instance.IsNewUser();
        if (isClient)
        {
            if (LevelTypeMgr.IsModeUnLock(LevelType.Level_PVP_Type, false))
            {
                limitWin.m_hintLabelT.text = string.Empty;
            }
            else
            {
                limitWin.m_hintLabelT.text = "您未解锁排位赛，请先解锁竞技模式进行注册!";
            }
        }
        else
        {
            if (LevelTypeMgr.IsModeUnLock(LevelType.Level_PVP_Type, false))
            {
                // 获取随机昵称
                HttpHelper.HH.SendMsg(CSCmdType.CS_RAND_NAME_REQ, new CSRandNameReq() { Sex = 1 });
            }
            else
            {
                limitWin.m_hintLabelT.text = "您未解锁排位赛，请先解锁竞技模式进行注册!";
            }
        }
    }

    //刷新倒计时
    void RefreshRemainTime(EnmActiveType type)
    {
        // Without a running activity of this type, both labels are cleared.
        var info = OperateCenter.Instance.GetDuringActive(type);
        if (info != null)
        {
            var sb = LuaInterface.StringBuilderCache.Acquire(256);
            // The same remaining span, end_timestamp minus curTimeStamp, goes to both the day and
            // the hour conversion, and each result is padded to two digits.
            sb.Append("活动剩余时间: ").Append(UnGfx.ConvertToDay(info.end_timestamp - OperateCenter.Instance.curTimeStamp).ToString("D2")).Append("天").Append(UnGfx.ConvertToHours(info.end_timestamp - OperateCenter.Instance.curTimeStamp).ToString("D2")).Append("时");
            limitWin.lblTime.text = LuaInterface.StringBuilderCache.GetStringAndRelease(sb);
            limitWin.lblRankTitle.text = info.name + "排行";
        }
        else
        {
            limitWin.lblTime.text = string.Empty;
            limitWin.lblRankTitle.text = string.Empty;
        }
    }

    //刷新排行榜
    void RefreshRankItem()
    {
        // Registers the one-shot reply handler before sending, then asks for ranks 1 to 100 of the
        // add-up ranking.
        HttpHelper.HH.AddListener(CSCmdType.CS_QUERY_RANK_RES, OnQueryRankRes);
        CSQueryRankReq req = new CSQueryRankReq();
        req.rank_type = (int)EnmRankType.RankTypeAddUp;
        req.start = 1;
        req.end = 100;
        HttpHelper.HH.SendMsg(CSCmdType.CS_QUERY_RANK_REQ, req);
    }
    /// <summary>
    /// Grows the pool to the reply size and hides the rest: with 5 pooled rows and 3 entries none
    /// are created and rows 4 and 3 are hidden; with 8 entries, 3 rows are created.
    /// </summary>
    void SetRankItem(CSQueryRankRes res)
    {
        int need = res.query_rank_list.Count;
        if (allRankItems == null)
        {
            allRankItems = new List<UILimitRankItem>();
        }
        int cur = allRankItems.Count;
        int num = need - cur <= 0 ? 0 : need - cur;
        for (int i = 0; i < num; i++)
        {
            var item = limitWin.CreateRankItem();
            if (item != null)
            {
                allRankItems.Add(item);
            }
        }

        for (int i = allRankItems.Count - 1; i >= need; --i)
        {
            allRankItems[i].gameObject.SetActive(false);
        }
        // The template row sits inside the grid, so it is hidden to keep it out of the list.
        limitWin.rankItemPrefab.gameObject.SetActive(false);

        for (int i = 0; i < need; ++i)
        {
            allRankItems[i].gameObject.SetActive(true);
            allRankItems[i].RefreshUI(res.query_rank_list[i]);
        }
        limitWin.rankInfoView.ResetPosition();
        // Lets the grid skip the hidden surplus rows and the template when it lays out.
        limitWin.rankGrid.hideInactive = true;
        limitWin.rankGrid.Reposition();
    }

    //设置奖励item
    void RefreshRewardItem(List<TimedChallengeRewardInfo> limitGoodsInfoList)
    {
        // Only rewards whose challenge_type matches the activity are shown, sorted by Sort, with
        // the pool grown or trimmed the same way as in SetRankItem.
        var lisInfo = Sort(limitGoodsInfoList);
        int need = lisInfo.Count;
        int cur = allRewardItems.Count;
        int num = need - cur <= 0 ? 0 : need - cur;
        for (int i = 0; i < num; i++)
        {
            var item = limitWin.CreateRewardItem();
            if (item != null)
            {
                allRewardItems.Add(item);
            }
        }
        for (int i = allRewardItems.Count - 1; i >= need; --i)
        {
            allRewardItems[i].gameObject.SetActive(false);
        }
        limitWin.rewardItemPrefab.gameObject.SetActive(false);

        for (int i = 0; i < need; i++)
        {
            int activeID = activeData.timed_challenge_info.active_id;
            int id = lisInfo[i].challenge_id;
            int state = (int)operateCenter.GetActiveInfoSaveMissionState(activeID, id);     //当前领奖状态
            // A saved state of -1 is treated as not done, so it then goes through the progress
            // check.
            if (state == -1) state = (int)StorageLevelRewardActionModel.MissionState.UnDone;
            // Only not-done rewards are checked against current progress; a saved Got or CanReward
            // state is shown as it is.
            if (state == (int)StorageLevelRewardActionModel.MissionState.UnDone)
            {
                int target = lisInfo[i].number;        //目标值
                int curNum = (int)operateCenter.GetActionInfoSaveMissionComplate(activeID, id);   //当前数值
                state = GetMissionState(target, curNum, lisInfo[i]);
            }

            allRewardItems[i].gameObject.SetActive(true);
            allRewardItems[i].RefreshUI(activeID, lisInfo[i], state);
            // Reassigned on each refresh because pooled rows are reused for different rewards.
            allRewardItems[i].GetReward = GetReward;
        }
        limitWin.rewardView.ResetPosition();
        limitWin.rewardGrid.Reposition();
    }

    //响应按钮参与
    void ResponseBtnParticipate()
    {
        // Does nothing while the window is missing or inactive; it also runs on the role-created
        // message.
        if (limitWin != null && limitWin.gameObject.activeInHierarchy)
        {
            isUid = !UserMgr.Instance.IsNewUser();
            if (isUid)
            {
                limitWin.rankInfoView.gameObject.SetActive(true);
                limitWin.rewardInfo.SetActive(true);
                limitWin.btnParticipation.gameObject.SetActive(false);

                // Waits 0.5 s, uploads the score, then waits another 0.5 s after the upload's
                // callback before querying ranks.
                Timer.Instance.Add(0.5f, 1, () =>
                {
                    ActiveLimitMag.Instance.UploadIntegral(() =>
                    {
                        Timer.Instance.Add(0.5f, 1, () =>
                        {
                            RefreshRankItem();
                        });
                    });
                });
            }
            else
            {
                limitWin.rankInfoView.gameObject.SetActive(false);
                limitWin.rewardInfo.SetActive(false);
                limitWin.btnParticipation.gameObject.SetActive(true);
            }
        }
    }

    #region 处理Item点击    
    /// <summary>
    /// Called by a row's claim button with the row itself; the reward is read back from the row's
    /// data field.
    /// </summary>
    void GetReward(object data)
    {
        curRewardItem = data as UILimitRewardItem;
        if (curRewardItem != null)
        {
            curRewardInfo = curRewardItem.data as TimedChallengeRewardInfo;
            if (curRewardInfo != null)
            {
                bool isReal = CheckGoodsInfoHaveTrueItem(curRewardInfo.goods_type);
                // Physical rewards first collect a phone number and address and are granted only
                // after the server accepts them in GetOver; other goods are granted at once.
                if (isReal)
                    UIActiveMgr.Instance.UploadPhone("领取奖励", UploadPhone);
                else
                {
                    GoodsFactory.AddGoods(new GoodsFactory.GoodsStandard() { GoodsID = curRewardInfo.goods_id, GoodsType = (GoodsFactory.Types)curRewardInfo.goods_type, Number = curRewardInfo.goods_num });
                    TipMgr.Instance.setTipInfo("领取成功");
                    // Saving Got stops the row from offering the claim again, since
                    // RefreshRewardItem shows saved states as they are.
                    operateCenter.SetActiveInfoSaveMissionState(activeData.timed_challenge_info.active_id, activeData.state, curRewardInfo.challenge_id, StorageLevelRewardActionModel.MissionState.Got);
                    //更新领取这边
                    RefreshRewardItem(activeData.timed_challenge_info.timed_challenge_reward_list);
                }
            }
        }
    }

    /// <summary>
    /// reward_type 1 needs progress at or above the target (target 10, progress 12 gives
    /// CanReward); reward_type 0 needs it at or below (target 10, progress 8 gives CanReward);
    /// anything else stays not done.
    /// </summary>
    int GetMissionState(int target, int curNum, TimedChallengeRewardInfo info)
    {
        if (curNum >= target && info.reward_type == 1)//排行榜奖励
        {
            return (int)StorageLevelRewardActionModel.MissionState.CanReward;
        }

        if (curNum <= target && info.reward_type == 0)//淘汰赛奖励
        {
            return (int)StorageLevelRewardActionModel.MissionState.CanReward;
        }

        return (int)StorageLevelRewardActionModel.MissionState.UnDone;
    }

    /// <summary>
    /// Filters by the activity's type into a new list, so the caller's list is not reordered.
    /// </summary>
    List<TimedChallengeRewardInfo> Sort(List<TimedChallengeRewardInfo> limitGoodsInfoList)
    {
        int activeID = activeData.timed_challenge_info.active_id;
        List<TimedChallengeRewardInfo> lisInfo = new List<TimedChallengeRewardInfo>();
        foreach (var item in limitGoodsInfoList)
        {
            if (item.challenge_type == activeData.active_type)
                lisInfo.Add(item);
        }
        // Orders by saved mission state from highest to lowest value, and on a tie by ascending
        // challenge_id: with equal states, ids 7 and 3 give 3 before 7.
        lisInfo.Sort((TimedChallengeRewardInfo l, TimedChallengeRewardInfo r) =>
        {
            int state = 0;
            int lState = (int)operateCenter.GetActiveInfoSaveMissionState(activeID, l.challenge_id);
            int rState = (int)operateCenter.GetActiveInfoSaveMissionState(activeID, r.challenge_id);
            state = rState.CompareTo(lState);
            if (state == 0)
            {
                if (l.challenge_id > r.challenge_id)
                    state = 1;
                else if (l.challenge_id < r.challenge_id)
                    state = -1;
            }
            return state;
        });
        return lisInfo;
    }

    bool CheckGoodsInfoHaveTrueItem(int goodType)
    {
        return goodType == (int)GoodsFactory.Types.TFire_TrueItem; //实体奖励
    }

    /// <summary>
    /// Holds the phone, address and goods to grant in fields, because the grant happens later in
    /// GetOver when the server replies.
    /// </summary>
    void UploadPhone(string phoneNumber, string addr)
    {
        strPhoneNumber = phoneNumber;
        strAddress = addr;
        HttpHelper.HH.AddListener(CSCmdType.CS_UPLOAD_USER_PHONE_RES, OnUploadPhoneCallback);
        CSUploadUserPhoneReq req = new CSUploadUserPhoneReq();
        req.phone_num = strPhoneNumber;
        req.address = strAddress;
        req.active_type = activeData.active_type;
        req.active_id = activeData.timed_challenge_info.active_id;
        // Sends the user's total RMB spend as a string alongside the claim.
        req.consumer_info = CurrencyMgr.Instance.TotalCostRMB.ToString();
        // reward_info takes the form goods name, "*", count and "_", for example "name*2_".
        StringBuilder sb = new StringBuilder();
        {
            GoodsFactory.GoodsStandard standard = default(GoodsFactory.GoodsStandard);
            standard.GoodsID = curRewardInfo.goods_id;
            standard.GoodsType = (GoodsFactory.Types)curRewardInfo.goods_type;
            standard.Number = curRewardInfo.goods_num;
            addGoodsArray = new GoodsFactory.GoodsStandard[] { standard };
            sb.Append(GoodsFactory.GetGoodsName(standard));
            sb.Append("*");
            sb.Append(standard.Number);
            sb.Append("_");
        }
        req.reward_info = sb.ToString();
        HttpHelper.HH.SendMsg(CSCmdType.CS_UPLOAD_USER_PHONE_REQ, req);
    }

    /// <summary>
    /// Same one-shot pattern as OnQueryRankRes: removed after any reply, and added again by
    /// UploadPhone.
    /// </summary>
    void OnUploadPhoneCallback(Message msg)
    {
        if (msg != null)
        {
            var res = msg.Body<CSUploadUserPhoneRes>();
            if (res != null)
            {
                if (res.RetCode == 0)
                {
                    GetOver();
                }
                else
                {
                    TipMgr.Instance.SetNetTipInfo(res.RetCode);
                }
            }
        }
        HttpHelper.HH.RemoveListener(CSCmdType.CS_UPLOAD_USER_PHONE_RES, OnUploadPhoneCallback);
    }

    GoodsFactory.GoodsStandard[] addGoodsArray;
    string strPhoneNumber;
    string strAddress;
    /// <summary>
    /// Runs only after a successful phone upload: it grants the stored goods, saves the Got state
    /// and the activity data, then redraws the window and the reward rows.
    /// </summary>
    private void GetOver()
    {
        GoodsFactory.AddGoods(addGoodsArray);
        operateCenter.SetActiveInfoSaveMissionState(activeData.timed_challenge_info.active_id, activeData.state, curRewardInfo.challenge_id, StorageLevelRewardActionModel.MissionState.Got);
        // Emptied after granting so the stored goods are not kept for a later claim.
        addGoodsArray = new GoodsFactory.GoodsStandard[] { };
        TipMgr.Instance.setTipInfo("领取成功");
        operateCenter.SetSaveDataByActiveInfo(activeData);
        RefreshUI(activeData);
        //更新领取这边
        RefreshRewardItem(activeData.timed_challenge_info.timed_challenge_reward_list);
    }

    #endregion

    enum ChallengeType
    {
        Rank,       //排行榜
        Kill        //击杀数
    }
}
