/*
 * Asks the server for the ranked event's reward and uploads a phone number and address for
 * physical prizes. LoadUI subscribes to the reply, then sends a request keyed by the event's
 * rank_id. The reply handler unsubscribes, then either shows a network tip or passes the reply,
 * with the local record for that rank_id, to UIPVPActiveRewardMgr. The phone upload keeps the
 * event type, event id, rewards and callback in fields until the window commits. The commit then
 * sends one request whose reply runs the callback on success.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Net;
using tf;

/// <summary>
/// The ranked-event reward action: the main menu's level action icon, the ranked event's reward
/// (asked of the server and shown by UIPVPActiveRewardMgr with the event's local record), and the
/// phone upload for physical prizes.
/// </summary>
public class LevelRewardActionMgr
{
    private static LevelRewardActionMgr instance;
    private ActionType curType;

    /// <summary>
    /// Set by LoadUIUploadPhone and read only when the phone window commits, so a second call
    /// before the commit replaces them.
    /// </summary>
    private int uploadActiveType;
    private int uploadActiveID;
    private List<GoodsInfo> uploadRewards;
    private Action uploadFinish;

    public static LevelRewardActionMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new LevelRewardActionMgr();
            }
            return instance;
        }
    }

    /// <summary>
    /// True once the server has given the ranked event info (HallSys.SetPVPActiveInfo).
    /// </summary>
    public bool isConnect
    {
        get { return HallSys.Instance.pvpActiveInfo != null; }
    }

    /// <summary>
    /// Reads pvpActiveInfo.rank_id here and again in the reply, so call it only while isConnect is
    /// true; otherwise this throws a NullReferenceException.
    /// </summary>
    public void LoadUI(ActionType type)
    {
        curType = type;
        // The listener is added before sending so the reply is caught; the handler removes it, so
        // each request handles one reply.
        HttpHelper.HH.AddListener(CSCmdType.CS_GET_ACTIVE_REWARD_RES, OnActiveRewardRes);
        CSGetActiveRewardReq req = new CSGetActiveRewardReq();
        req.active_type = 2;
        req.active_id = HallSys.Instance.pvpActiveInfo.rank_id;
        HttpHelper.HH.SendMsg(CSCmdType.CS_GET_ACTIVE_REWARD_REQ, req, true);
    }

    void OnActiveRewardRes(Message msg)
    {
        HttpHelper.HH.RemoveListener(CSCmdType.CS_GET_ACTIVE_REWARD_RES, OnActiveRewardRes);
        // A missing message or body ends the request quietly, with no tip and no window.
        CSGetActiveRewardRes res = msg != null ? msg.Body<CSGetActiveRewardRes>() : null;
        if (res == null)
        {
            return;
        }
        if (res.RetCode != 0)
        {
            TipMgr.Instance.SetNetTipInfo(res.RetCode);
            return;
        }
        StorageLevelRewardActionModel model = LocalStorageMgr.Instance.GetLocalData<StorageLevelRewardActionModel>(GoodsFactory.Types.TFire_LevelRewardAction);
        UIPVPActiveRewardMgr.Instance.LoadUI(model.GetLocalData(HallSys.Instance.pvpActiveInfo.rank_id), res);
    }

    /// <summary>
    /// Opens the phone and address window (UIActiveMgr.UploadPhone). The commit sends them with
    /// the event type and id and the rewards ("name*count_" each) to the server; a successful
    /// reply runs onFinish.
    /// </summary>
    public void LoadUIUploadPhone(string title, int activeType, int activeID, List<GoodsInfo> rewards, Action onFinish)
    {
        uploadActiveType = activeType;
        uploadActiveID = activeID;
        uploadRewards = rewards;
        uploadFinish = onFinish;
        UIActiveMgr.Instance.UploadPhone(title, OnCommitPhone);
    }

    void OnCommitPhone(string phoneNumber, string address)
    {
        HttpHelper.HH.AddListener(CSCmdType.CS_UPLOAD_USER_PHONE_RES, OnUploadPhoneRes);
        CSUploadUserPhoneReq req = new CSUploadUserPhoneReq();
        req.phone_num = phoneNumber;
        req.address = address;
        req.active_type = uploadActiveType;
        req.active_id = uploadActiveID;
        // Each reward adds "name*count_", so two of A and one of B give "A*2_B*1_", with a
        // trailing underscore.
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < uploadRewards.Count; i++)
        {
            GoodsFactory.GoodsStandard goods = new GoodsFactory.GoodsStandard();
            goods.GoodsID = uploadRewards[i].goods_id;
            goods.GoodsType = (GoodsFactory.Types)uploadRewards[i].goods_type;
            goods.Number = uploadRewards[i].goods_num;
            sb.Append(GoodsFactory.GetGoodsName(goods));
            sb.Append("*");
            sb.Append(goods.Number);
            sb.Append("_");
        }
        req.reward_info = sb.ToString();
        HttpHelper.HH.SendMsg(CSCmdType.CS_UPLOAD_USER_PHONE_REQ, req);
    }

    void OnUploadPhoneRes(Message msg)
    {
        HttpHelper.HH.RemoveListener(CSCmdType.CS_UPLOAD_USER_PHONE_RES, OnUploadPhoneRes);
        // A missing reply or body shows no tip and does not run uploadFinish; only RetCode 0 runs
        // it.
        if (msg != null)
        {
            CSUploadUserPhoneRes res = msg.Body<CSUploadUserPhoneRes>();
            if (res != null)
            {
                if (res.RetCode == 0)
                {
                    TipMgr.Instance.setTipInfo("上传成功");
                    if (uploadFinish != null)
                    {
                        uploadFinish();
                    }
                }
                else
                {
                    TipMgr.Instance.SetNetTipInfo(res.RetCode);
                }
            }
        }
    }
}
