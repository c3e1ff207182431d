/*
 * Runs the activity-center window as a lazily created singleton. LoadUI loads the prefab once, and
 * OnLoadActive builds one tag per supported running activity reported by OperateCenter. Selecting
 * a tag sends an activity-info request, and the reply is shown through a per-type IActiveMode
 * cached in activeModeDict; the previous mode is hidden before the next is shown. The same class
 * also hosts a phone-number dialog that can upload a number for a reward, a random-name request
 * that opens a rename popup, and a lottery draw that reports through an ActiveNetStatus callback.
 * When a window is open, CloseSelf closes every cached mode and the window and clears the
 * singleton, so the next Instance access builds fresh state.
 */
using UnityEngine;
using System.Collections.Generic;
using tf;
using System;

//活动中心管理
public class UIActiveMgr{

    /// <summary>
    /// Results handed to the Draw callback; in this class OnDraw only ever produces S1_Successful
    /// and S2_NetLinkFailure.
    /// </summary>
    public enum ActiveNetStatus
    {
        S1_Successful = 1, S2_NetLinkFailure = 2, S3_ActiveNotOpen = 3, S4_IntegralAnomaly = 4,
        S5_Receive = 5, S6_EnmConditionFaild = 6
    }
    private static UIActiveMgr instance;
    /// <summary>
    /// The mode cache is created here, so CloseSelf can iterate it even before any window has
    /// loaded.
    /// </summary>
    private UIActiveMgr(){
        activeModeDict = new Dictionary<int, IActiveMode>();
    }

    /// <summary>
    /// Created on first access. CloseSelf sets instance back to null, so the next access starts
    /// with all fields reset.
    /// </summary>
    public static UIActiveMgr Instance{
        get{
            if (instance == null)
            {
                instance = new UIActiveMgr();
            }

            return instance;
        }
    }

    #region 加载UI
    private UIActive windowActive;
    /// <summary>
    /// Set before the asynchronous load starts, so repeated LoadUI calls made while the prefab is
    /// loading do not load it a second time.
    /// </summary>
    private bool isExist = false;
    System.Action OnLoadFinish;
    /// <summary>
    /// Only the most recent finish callback is kept. If the window has already loaded, the new
    /// callback is stored but never invoked.
    /// </summary>
    public void LoadUI(System.Action finish)
    {
        OnLoadFinish = finish;
        if (isExist)
        {
            return;
        }

        isExist = true;
        UIManager.Instance.LoadUI("UI/Prefab/Active", OnLoadActive);
    }

    /// <summary>
    /// The finish callback runs before the window is wired. The mode cache is then replaced with an
    /// empty one for this window, and InitUI builds the tags.
    /// </summary>
    private void OnLoadActive(UIBase obj)
    {
        if (OnLoadFinish != null)
            OnLoadFinish();

        windowActive = obj as UIActive;
        //顶部
        windowActive.windowTop.Awake();
        windowActive.windowTop.SetReturn(ReturnMain);
        activeModeDict = new Dictionary<int, IActiveMode>();
        InitUI();
    }

    void ReturnMain()
    {
        CloseSelf();
        HallSys.Instance.ShowMainUI(true);
    }
    /// <summary>
    /// Closes the cached modes first and then the window. The singleton is cleared only when a
    /// window was actually present.
    /// </summary>
    public void CloseSelf()
    {
        foreach (KeyValuePair<int,IActiveMode> item in activeModeDict)
        {
            item.Value.Close();
        }

        if (windowActive != null)
        {
            windowActive.Close();
            windowActive = null;
            instance = null;
        }
    }
    #endregion


    #region 活动中心
    tf.CSGetActiveCenterRes.ActiveInfo selectCenterActive;
    public tf.CSGetActiveInfoRes curActiveInfo;

    //模式
    IActiveMode curActiveMode;
    private Dictionary<int, IActiveMode> activeModeDict;

    /// <summary>
    /// If nothing is running, it hides the tag list and shows the noActive panel. Otherwise it
    /// sorts the activities by pos and adds a tag for each supported type. The first tag added
    /// becomes the default selection, but a tag with pos 1 takes over and is toggled on. The
    /// default's details are then requested. For example, pos values 3, 1, 2 sort to 1, 2, 3, so
    /// the pos 1 tag is both the first tag and the selected one.
    /// </summary>
    private void InitUI(){
        if (!OperateCenter.Instance.HaveDuringActive())
        {
            windowActive.tagScrollView.gameObject.SetActive(false);
            windowActive.noActive.SetActive(true);
            return;
        }

        List<tf.CSGetActiveCenterRes.ActiveInfo> activeInfoList = OperateCenter.Instance.GetDuringActives();

        //根据pos从小到大排序
        activeInfoList.Sort((tf.CSGetActiveCenterRes.ActiveInfo x, tf.CSGetActiveCenterRes.ActiveInfo y) =>
        {
            return x.pos.CompareTo(y.pos);
        });

        for (int i = 0; i < activeInfoList.Count; i++)
        {
            // Only these nine types get a tag. ScoreExchange, Lottery and SignInDraw have modes in
            // GetActiveMode but are skipped here.
            if (activeInfoList[i].type != (int)EnmActiveType.EnmActiveType_Collect
                && activeInfoList[i].type != (int)EnmActiveType.EnmActiveType_Checkin
                && activeInfoList[i].type != (int)EnmActiveType.EnmActiveType_PVPRank
                && activeInfoList[i].type != (int)EnmActiveType.EnmActiveType_Deposit
                && activeInfoList[i].type != (int)EnmActiveType.EnmActiveType_ChargeRank
                && activeInfoList[i].type != (int)EnmActiveType.EnmActiveType_LimitGift
                && activeInfoList[i].type != (int)EnmActiveType.EnmActiveType_LimitGiftTwo
                && activeInfoList[i].type != (int)EnmActiveType.EnmActiveType_CoolSummer
                && activeInfoList[i].type != (int)EnmActiveType.EnmActiveType_OnlineReward
            
                )
            {

                continue;
            }

            // Each tag is cloned from the tagPrefab template under tagGrid.
            GameObject tagItemGo = NGUITools.AddChild(windowActive.tagGrid.gameObject, windowActive.tagPrefab.cacheGo);
            UIActiveTagItem activeTagItem = tagItemGo.GetComponent<UIActiveTagItem>();

            if (activeTagItem != null)
            {
                activeTagItem.SetIcon(activeInfoList[i].label_type);
                activeTagItem.SetTitle(activeInfoList[i].name);
                activeTagItem.EnableRed(false);
                activeTagItem.mData = activeInfoList[i];
                SetTagItem(activeInfoList[i], activeTagItem);

                UIEventListener.Get(activeTagItem.cacheGo).onClick += OnClickTagItem;
            }

            if (defaultSelectItem == null)
            {
                defaultSelectItem = activeTagItem;
            }

            if (activeInfoList[i].pos == 1)
            {
                defaultSelectItem = activeTagItem;
                defaultSelectItem.tglSelf.Set(true, true);
            }
        }
        
        // The template itself is hidden so it does not appear among the clones, and repositionNow
        // asks the grid to lay out the new children.
        windowActive.tagPrefab.cacheGo.SetActive(false);
        windowActive.tagGrid.repositionNow = true;

        if (defaultSelectItem!=null)
        {
            // The selected tag's mData holds the ActiveInfo it was built from. GetActiveDetail
            // then sends the info request, and ReceiveActiveInfo shows the result.
            selectCenterActive = (defaultSelectItem.mData as tf.CSGetActiveCenterRes.ActiveInfo);
           
            GetActiveDetail((EnmActiveType)selectCenterActive.type);
        }
    }
  
    /// <summary>
    /// Holds the current selection as well as the initial default; OnClickTagItem moves it.
    /// </summary>
    UIActiveTagItem defaultSelectItem;
    

    //设置活动其他数据
    void SetTagItem(tf.CSGetActiveCenterRes.ActiveInfo activeinfo, UIActiveTagItem tagItem)
    {
        // Only the check-in type gets extra data: it shows a red dot when the last saved check-in
        // falls on an earlier day.
        EnmActiveType type = (EnmActiveType)activeinfo.type;
        switch (type)
        {
            case EnmActiveType.EnmActiveType_Checkin:
                
                //签到要判断能否领取
                string lastSaveTime = OperateCenter.Instance.GetCheckinActiveSaveTimes();
                uint timeVal = 0;
                // If the saved value does not parse, timeVal stays 0 and is converted like any
                // other timestamp.
                uint.TryParse(lastSaveTime, out timeVal);

                DateTime lastSavedayTime = UnGfx.ConvertIntDateTime(timeVal);
                int lastSaveDay = int.Parse(lastSavedayTime.ToString("yyyyMMdd"));//某天的年月日
                int currDay = int.Parse(UnGfx.ConvertIntDateTime(OperateCenter.Instance.curTimeStamp).ToString("yyyyMMdd"));//现在的年月日
              
                // Both days are compared as yyyyMMdd integers, so any later calendar day is the
                // larger number, including across month and year boundaries.
                if (lastSaveDay < currDay)
                {
                    tagItem.EnableRed(true);
                }
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// The previous tag's title text is restored from its lblChoseTitle label, and the clicked tag
    /// becomes the selection. The selection moves only when a previous one existed. The red dot is
    /// cleared and the clicked activity's details are requested.
    /// </summary>
    void OnClickTagItem(GameObject go)
    {
        UIActiveTagItem activeTagItem = go.GetComponent<UIActiveTagItem>();
        if (activeTagItem != null)
        {
            if (defaultSelectItem != null)
            {
                defaultSelectItem.lblTitle.text = defaultSelectItem.lblChoseTitle.text;

                defaultSelectItem = activeTagItem;
                defaultSelectItem.tglSelf.Set(true, true);
            }

            activeTagItem.EnableRed(false);

            
            selectCenterActive = (activeTagItem.mData as tf.CSGetActiveCenterRes.ActiveInfo);
            GetActiveDetail((EnmActiveType)selectCenterActive.type);
            
        }
    }

    /// <summary>
    /// The weights build cumulative bounds of 20, 50 and 100 against a roll from 0 to 99. A roll of
    /// 0 to 19 returns 3, 20 to 49 returns 2, and 50 to 99 returns 1, so 3 comes up 20% of the
    /// time, 2 comes up 30% and 1 comes up 50%.
    /// </summary>
    public static int GetActiveDropNumber()
    {
        int[] weights = new int[] { 20, 30, 50 };
        int[] bounds = new int[weights.Length];
        int roll = UnityEngine.Random.Range(0, 100);
        for (int i = 0; i < weights.Length; i++)
        {
            if (i == 0)
            {
                bounds[i] = weights[i];
            }
            else
            {
                bounds[i] = weights[i] + bounds[i - 1];
            }

            if (roll < bounds[i])
            {
                return (weights.Length - i);
            }
        }

        // With these weights the loop always returns; 0 would be reached only if the weights
        // summed to less than 100.
        return 0;
    }

    /// <summary>
    /// The activity must still be listed as running by OperateCenter; otherwise an error is logged
    /// and no request is sent.
    /// </summary>
    public void GetActiveDetail(EnmActiveType activeType)
    {
        tf.CSGetActiveCenterRes.ActiveInfo act = OperateCenter.Instance.GetDuringActive(activeType);

        if (act == null)
        {
            LuaInterface.Debugger.LogError(activeType + "No !!!!!");
            return;
        }

        tf.CSGetActiveInfoReq req = new tf.CSGetActiveInfoReq();
        req.active_type = (int)activeType;
        Net.HttpHelper.HH.SendMsg(tf.CSCmdType.CS_GET_ACTIVEINFO_REQ, req, ReceiveActiveInfo);
    }

    /// <summary>
    /// Same as the single-argument form, but it also sets sub_type on the request.
    /// </summary>
    public void GetActiveDetail(EnmActiveType activeType, int type)
    {
        tf.CSGetActiveCenterRes.ActiveInfo act = OperateCenter.Instance.GetDuringActive(activeType);

        if (act == null)
        {
            LuaInterface.Debugger.LogError(activeType + "No !!!!!");
            return;
        }

        tf.CSGetActiveInfoReq req = new tf.CSGetActiveInfoReq();
        req.active_type = (int)activeType;
        req.sub_type = type;
        Net.HttpHelper.HH.SendMsg(tf.CSCmdType.CS_GET_ACTIVEINFO_REQ, req, ReceiveActiveInfo);
    }

    /// <summary>
    /// A null message or body is ignored. On success, an ended activity shows a tip and leaves the
    /// current mode in place; any other result goes on to InitActiveData. On failure, the return
    /// code's tip is shown.
    /// </summary>
    void ReceiveActiveInfo(Net.Message msg)
    {
        if (msg != null)
        {
            tf.CSGetActiveInfoRes res = msg.Body<tf.CSGetActiveInfoRes>();
            if (res != null)
            {
                if (res.RetCode == (int)CSRetCode.E_SUCCESS)
                {
                    if (res.state == (int)EnmActiveState.EnmActiveState_OverActive)
                    {
                        TipMgr.Instance.setTipInfo("活动已结束");
                        return;
                    }

                    InitActiveData(res,msg.Head.timestamp);
                }
                else
                {
                    TipMgr.Instance.SetNetTipInfo(res.RetCode);
                }
            }
        }
    }

    /// <summary>
    /// The response is stored and handed to OperateCenter with the header timestamp before the
    /// matching mode is shown.
    /// </summary>
    void InitActiveData(tf.CSGetActiveInfoRes res, uint serverTime)
    {
        curActiveInfo = res;
        OperateCenter.Instance.SetActiveInfo(res, serverTime);
        //切换对应模式加载不同UI界面
        LoadActiveInfoUI(curActiveInfo);
    }

    /// <summary>
    /// Hiding the old mode first keeps only one mode visible at a time.
    /// </summary>
    void LoadActiveInfoUI(tf.CSGetActiveInfoRes res)
    {
        if (curActiveMode != null)
        {
            curActiveMode.Hide();
        }

        curActiveMode = GetActiveMode(res.active_type);
        curActiveMode.Show(curActiveInfo);
    }

    /// <summary>
    /// Modes are cached by active_type and built on the first request. The two limit-gift types
    /// have different keys, so each gets its own ActiveLimitMode. For a type not listed here, null
    /// is cached and returned.
    /// </summary>
    IActiveMode GetActiveMode(int key)
    {
        IActiveMode activeMode = null;
        if (!activeModeDict.TryGetValue(key, out activeMode))
        {
            switch (key)
            {
                case (int)EnmActiveType.EnmActiveType_Collect://集福
                    activeMode = new ActiveCollectMode();
                    break;
                case (int)EnmActiveType.EnmActiveType_Checkin://签到
                    activeMode = new ActiveCheckinMode();
                    break;
                case (int)EnmActiveType.EnmActiveType_PVPRank://压岁红包
                    activeMode = new ActivePVPRankMode();
                    break;
                case (int)EnmActiveType.EnmActiveType_OnlineReward://在线礼包
                    activeMode = new ActiveOnlineRewardMode();
                    break;
                case (int)EnmActiveType.EnmActiveType_Deposit://投资
                    activeMode = new ActiveInvestMode();
                    break;
                case (int)EnmActiveType.EnmActiveType_ChargeRank://排行
                    activeMode = new ActiveRechargeMode();
                    break;
                case (int)EnmActiveType.EnmActiveType_LimitGift://限时豪礼
                    activeMode = new ActiveLimitMode();
                    break;
                case (int)EnmActiveType.EnmActiveType_LimitGiftTwo://限时豪礼 活动2
                    activeMode = new ActiveLimitMode();
                    break;
                case (int)EnmActiveType.EnmActiveType_CoolSummer://清凉一夏
                    activeMode = new ActiveCoolSummerMode();
                    break;
                case (int)EnmActiveType.EnmActiveType_ScoreExchange:
                    activeMode = new ActiveSorceExchangeMode();
                    break;
                case (int)EnmActiveType.EnmActiveType_Lottery:
                    activeMode = new ActiveLotteryMode();
                    break;
                case (int)EnmActiveType.EnmActiveType_SignInDraw:
                    activeMode = new ActiveSignInDrawMode();
                    break;

                default:
                    break;
            }

            activeModeDict.Add(key, activeMode);
        }

        return activeMode;
    }

    #endregion

    #region 输入手机框
    /// <summary>
    /// Signature of the commit handler; it receives the entered phone number and address.
    /// </summary>
    public delegate void onCommitCallBack(string phoneNumber, string address);
    onCommitCallBack onCommit;
    Action onCancel;
    string strTitle;//领取还是兑换
    UIUploadPhone phoneWindow = null;
    /// <summary>
    /// Guards against loading the phone prefab twice, in the same way that isExist guards the main
    /// window.
    /// </summary>
    bool phoneExist = false;
    /// <summary>
    /// The title comes from whichever UploadPhone call was last made before the prefab arrived.
    /// </summary>
    void OnLoadUploadPhone(UIBase basec)
    {
        phoneWindow = basec as UIUploadPhone;
        phoneWindow.lblTitle.text = strTitle;
        UIHelper.AddClickCallbackSelf(phoneWindow.btnCommit.transform, OnClickCommit);
        UIHelper.AddClickCallbackSelf(phoneWindow.btnClose.transform, OnClickClose);
    }

    /// <summary>
    /// The callbacks and title are replaced on every call, even while a dialog is open. An open
    /// dialog therefore switches to the new callbacks but keeps its current title text.
    /// </summary>
    public void UploadPhone(string title, onCommitCallBack commitCall, Action cancelCall = null)
    {
        onCommit = commitCall;
        onCancel = cancelCall;
        strTitle = title;

        if (phoneExist)
        {
            return;
        }

        phoneExist = true;
        UIManager.Instance.LoadUI("UI/Prefab/UploadPhone", OnLoadUploadPhone);
    }

    void ClosePhoneWindow()
    {
        // phoneExist is cleared even if the window never arrived, so a later UploadPhone can load
        // it again.
        phoneExist = false;
        if (phoneWindow != null)
        {
            onCommit = null;
            onCancel = null;
            strTitle = null;
            phoneWindow.Close();
            phoneWindow = null;
        }
    }

    /// <summary>
    /// Closing first asks for confirmation. Only the confirm action, GiveUpReward, actually
    /// cancels.
    /// </summary>
    void OnClickClose(GameObject go)
    {
        UIBuyConfirmMgr.Instance.OnClickCall = GiveUpReward;
        UIBuyConfirmMgr.Instance.LoadUI("你确定要放弃奖励吗?");
    }

    /// <summary>
    /// Closes the confirm box, runs onCancel, and only then closes the phone window, because
    /// ClosePhoneWindow clears onCancel.
    /// </summary>
    void GiveUpReward(GameObject go)
    {
        UIBuyConfirmMgr.Instance.CloseSelf();

        if (onCancel != null)
        {
            onCancel();
        }

        ClosePhoneWindow();
    }

    /// <summary>
    /// The only check is that the phone number has exactly 11 characters. The number and address
    /// are captured at click time, and the commit callback and window close are queued through
    /// Timer instead of running immediately.
    /// </summary>
    void OnClickCommit(GameObject go)
    {
        string phone = phoneWindow.iptPhone.value;
        string addr = phoneWindow.iptAddress.value;
        if (phone.Length != 11)
        {
            TipMgr.Instance.setTipInfo("请输入合法的手机号!");
            return;
        }
        TipMgr.Instance.setTipInfo("我们的系统会核验您提供的号码游戏记录，无记录号码将不能获得奖励，\n请确认号码的准确性。您的号码：" + phone, 18);

        Timer.Instance.Add(2, 1, ()=> {

            if (onCommit != null)
            {
                onCommit(phone, addr);
            }
            ClosePhoneWindow();

        });
    }

    /// <summary>
    /// Commit handler used by the reward form of UploadPhone. It looks up the running activity for
    /// UploadPhoneActType and registers the reply listener before sending, so the reply cannot
    /// arrive unheard.
    /// </summary>
    void OnClickCommit(string phoneNumber, string address)
    {
        tf.CSGetActiveCenterRes.ActiveInfo act = OperateCenter.Instance.GetDuringActive(UploadPhoneActType);

        if (act == null)
        {
            LuaInterface.Debugger.LogError("不存在的活动上传了手机号码");
            return;
        }


        Net.HttpHelper.HH.AddListener(CSCmdType.CS_UPLOAD_USER_PHONE_RES, OnUploadPhoneCallback);

        tf.CSUploadUserPhoneReq req = new tf.CSUploadUserPhoneReq();
        req.phone_num = phoneNumber;
        req.address = address;
        req.active_type = act.type;
        req.active_id = act.id;
        req.reward_info = UploadPhoneRewardInfo;
        Net.HttpHelper.HH.SendMsg(CSCmdType.CS_UPLOAD_USER_PHONE_REQ, req);
    }

    /// <summary>
    /// On success it shows a tip and runs UploadPhoneCallBack. The listener is removed after every
    /// reply, including failures, so each upload registers it again.
    /// </summary>
    private void OnUploadPhoneCallback(Net.Message msg)
    {
        if (msg != null)
        {
            tf.CSUploadUserPhoneRes res = msg.Body<tf.CSUploadUserPhoneRes>();
            if (res != null)
            {
                if (res.RetCode == (int)CSRetCode.E_SUCCESS)
                {
                    TipMgr.Instance.setTipInfo("上传成功");

                    if (UploadPhoneCallBack != null)
                    {
                        UploadPhoneCallBack();
                    }
                }
                else
                {
                    TipMgr.Instance.SetNetTipInfo(res.RetCode);
                }

            }
        }
        Net.HttpHelper.HH.RemoveListener(CSCmdType.CS_UPLOAD_USER_PHONE_RES, OnUploadPhoneCallback);
    }

    /// <summary>
    /// Set by the reward overload of UploadPhone and read later, when the commit fires.
    /// </summary>
    EnmActiveType UploadPhoneActType;
    string UploadPhoneRewardInfo;
    System.Action UploadPhoneCallBack;
    //领取奖励界面
    public void UploadPhone(EnmActiveType actType, string rewardInfo, System.Action CallBack)
    {
        UploadPhoneActType = actType;
        UploadPhoneRewardInfo = rewardInfo;
        UploadPhoneCallBack = CallBack;
        UploadPhone("领取奖励", OnClickCommit, null);
    }

    #endregion

    #region 随机取名
    /// <summary>
    /// The request always sends Sex = 1; a successful reply opens the ChangeName popup with the
    /// returned name.
    /// </summary>
    public void RandName()
    {
        tf.CSRandNameReq req = new tf.CSRandNameReq();
        req.Sex = 1;
        Net.HttpHelper.HH.SendMsg(CSCmdType.CS_RAND_NAME_REQ, req, OnRandNameCallBack);
    }

    void OnRandNameCallBack(Net.Message msg)
    {
        if (msg != null)
        {
            tf.CSRandNameRes res = msg.Body<tf.CSRandNameRes>();
            if (res != null)
            {
                if (res.RetCode == (int)CSRetCode.E_SUCCESS)
                {
                    POPMgr.POPWindow(POPMgr.POPTYPE.ChangeName, res.Name);
                }
                else
                {
                    TipMgr.Instance.SetNetTipInfo(res.RetCode);
                }
            }
        }
    }
    #endregion

    #region 抽奖
    /// <summary>
    /// A single slot for the draw callback: a second Draw sent before the first reply replaces it,
    /// so only the latest caller is notified.
    /// </summary>
    System.Action<ActiveNetStatus> m_callBack;
    public JackpotGoodsInfo m_DrawInfo;

    /// <summary>
    /// The callback is stored first, but if the activity is not running, the method returns after
    /// logging and the callback is never called.
    /// </summary>
    public void Draw(EnmActiveType activeType, int drawTimes, System.Action<ActiveNetStatus> callBack)
    {
        m_callBack = callBack;
        tf.CSGetActiveCenterRes.ActiveInfo act = OperateCenter.Instance.GetDuringActive(activeType);

        if (act == null)
        {
            LuaInterface.Debugger.LogError(activeType + "Draw Invalid !!!!!");
            return;
        }

        tf.CSDrawReq req = new tf.CSDrawReq();
        req.active_id = act.id;
        req.active_type = act.type;
        req.draw_times = drawTimes;
        Net.HttpHelper.HH.SendMsg(tf.CSCmdType.CS_LUCK_DRAW_REQ, req, OnDraw);
    }

    void OnDraw(Net.Message msg)
    {
        if (msg != null)
        {
            tf.CSDrawRes drawRes = msg.Body<tf.CSDrawRes>();
            if (drawRes != null && drawRes.status == (int)CSRetCode.E_SUCCESS)
            {
                // m_DrawInfo is set before the callback fires so the callback can read the
                // jackpot. The callback is deferred through Timer rather than called
                // inline.
                m_DrawInfo = drawRes.jockpot;
                //开启宝箱弹窗
                Timer.Instance.Add(Time.deltaTime, 1, () =>
                {
                    m_callBack(ActiveNetStatus.S1_Successful);
                });
            }
            else
            {
                // A missing body or any non-success status is reported as S2_NetLinkFailure; a
                // null message reports nothing.
                m_callBack(ActiveNetStatus.S2_NetLinkFailure);
            }
        }
    }

    #endregion
}
