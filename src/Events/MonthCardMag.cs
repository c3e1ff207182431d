using System;
using System.Collections.Generic;

/// <summary>
/// Month card: bought once (goods GoodsID), then one daily reward (Reward AwardId) per server
/// calendar day; the purchase also gives the one-time reward OnceAwardId. The purchase flag and the
/// last claim day are kept by StorageMonthCardRecordData.
/// </summary>
public class MonthCardMag
{
    public enum ChannelLevel
    {
        ordinary1 = 1,
    }

    public enum Channel
    {
        Unicom,
        Mobile,
        Telecom,
    }

    public const int GoodsID = 1011;
    public const int AwardId = 192001;
    public const int OnceAwardId = 192002;

    static MonthCardMag instance;
    public static MonthCardMag Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new MonthCardMag();
            }
            return instance;
        }
    }

    public string m_btnCon = "购买月卡";
    public string remindCon = "购买月卡后，每天可以领取一次月卡奖励。";
    public Channel curChannel = Channel.Unicom;
    public ChannelLevel curLevel = ChannelLevel.ordinary1;

    StorageMonthCardRecordData m_record;
    MonthCardMode m_mode;
    DateTime m_serverTime = DateTime.Now;
    Action m_timeCallBack;

    public MonthCardMag()
    {
        m_record = new StorageMonthCardRecordData();
        m_record.Load();
    }

    public void LoadUI(ChannelLevel level)
    {
        curLevel = level;
        if (m_mode == null)
        {
            m_mode = new MonthCardMode();
        }
        m_mode.Show();
    }

    /// <summary>
    /// The month-card button of a carrier shows on that carrier's channel.
    /// </summary>
    public bool IsShow(Channel channel)
    {
        return channel == curChannel;
    }

    public AppSetting.AppChannel GetChannel()
    {
        return AppSetting.Channel;
    }

    public void GetServerTime(Action callBack)
    {
        m_timeCallBack = callBack;
        Net.HttpHelper.HH.SendMsg(tf.CSCmdType.GET_SERVER_TIME_REQ, new tf.GetServerTimeReq(), OnGetServerTime);
    }

    void OnGetServerTime(Net.Message msg)
    {
        if (msg != null)
        {
            tf.GetServerTimeRes res = msg.Body<tf.GetServerTimeRes>();
            if (res != null && res.RetCode == 0)
            {
                m_serverTime = UnGfx.ConvertIntDateTime(res.cur_timestamp_ins);
                if (m_timeCallBack != null)
                {
                    m_timeCallBack();
                }
            }
        }
    }

    /// <summary>
    /// Until the card is bought the window shows the buy view.
    /// </summary>
    public bool IsShowBuy()
    {
        return !m_record.m_Isbuy;
    }

    public List<GoodsFactory.GoodsStandard> GetAwardInfo()
    {
        return GoodsFactory.RewardConvertGoodsList(AwardId);
    }

    public string GetMainIco()
    {
        return "UI/Texture/monthCard" + (int)curLevel;
    }

    /// <summary>
    /// True when the card is bought and today's (server day) reward is not yet claimed.
    /// </summary>
    public bool IsReceive()
    {
        return m_record.m_Isbuy && m_record.m_ReceiveTime.Date < m_serverTime.Date;
    }

    public void Receive()
    {
        GoodsFactory.AddRewardGoods(AwardId);
        m_record.m_ReceiveTime = m_serverTime;
        m_record.Save();
    }

    public void BuySuccessful()
    {
        m_record.m_Isbuy = true;
        m_record.Save();
    }

    public int GetAwardId()
    {
        return AwardId;
    }

    public int GetOnceAwardId()
    {
        return OnceAwardId;
    }

    public int GetGoodsID()
    {
        return GoodsID;
    }
}
