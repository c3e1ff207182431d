/*
 * Holds the points activity's exchange rows and task rows with their claim state. OnNetInfo must
 * run first: it records the activity id that scopes every PlayerPrefs key, picks the scorecard
 * goods, counts today as an activity day and rebuilds both lists from the server reply.
 * UpIntegralData and UpTaskData then set each row's button state and label text from the
 * scorecards held, the counted days and the stored claim flags, and IsDot, IsIntegral and IsTask
 * rerun them before reading. The claim methods give the goods and store the flag; exchanges also
 * spend scorecards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using tf;

/// <summary>
/// Points activity (the Christmas event). Points are the scorecard item, the activity's collect
/// element. Tasks come from the activity's day list (checkin_info): a task is done after that many
/// distinct days with the activity opened, and gives its goods. Exchanges come from its exchange
/// list (colle_active_info): each costs scorecards and gives the goods of the Reward row with the
/// exchange's id, once. Claims and the counted days are kept in PlayerPrefs per activity id.
/// </summary>
public class SorceExchangeMag
{
    /// <summary>
    /// Row button state: not yet reachable, claimable now, or already claimed.
    /// </summary>
    public enum ItemBtnType
    {
        Unfinished0 = 0,
        HasBeenCompleted1 = 1,
        HaveReceive2 = 2,
    }

    public class IntegraInfoData
    {
        public int m_id;
        public GoodsFactory.GoodsStandard m_GetItem;
        /// <summary>
        /// Sum of goods_num over all of the exchange's cost elements, compared with the scorecards
        /// held.
        /// </summary>
        public int m_cost;
        public UISorceExchangeInfo.UIIntegralItem.Data m_uiItemdata = new UISorceExchangeInfo.UIIntegralItem.Data();
        public ItemBtnType m_ScheduleType;
        /// <summary>
        /// 1 until claimed, then 0, since each exchange can be taken once.
        /// </summary>
        public int m_RestExchangeNum;
    }

    public class TaskInfoData
    {
        /// <summary>
        /// Position in the day list plus one, so the first task is 1; the claim key is built from
        /// it.
        /// </summary>
        public int m_id;
        /// <summary>
        /// Counted activity days the task needs.
        /// </summary>
        public int m_days;
        public GoodsFactory.GoodsStandard m_item;
        public UISorceExchangeInfo.UITaskItem.Data m_uiItemdata = new UISorceExchangeInfo.UITaskItem.Data();
        public ItemBtnType m_ScheduleType;
    }

    static SorceExchangeMag ins;
    public static SorceExchangeMag Ins
    {
        get
        {
            if (ins == null)
            {
                ins = new SorceExchangeMag();
            }
            return ins;
        }
    }

    public List<IntegraInfoData> m_listIntegralInfoData = new List<IntegraInfoData>();
    public List<TaskInfoData> m_listTaskInfoData = new List<TaskInfoData>();
    public GoodsFactory.GoodsStandard m_scorecard;
    /// <summary>
    /// Zero until OnNetInfo finds a running activity; it goes into every key, so each activity
    /// keeps its own days and claims.
    /// </summary>
    int m_activeId;

    string Key(string part)
    {
        // Activity 7 and part "days" give "TFire_SorceExchange7_days".
        return "TFire_SorceExchange" + m_activeId + "_" + part;
    }

    public bool IsOpen()
    {
        return OperateCenter.Instance.ActiveIsDuring(EnmActiveType.EnmActiveTypeChristmas);
    }

    /// <summary>
    /// Red dot: something can be claimed now.
    /// </summary>
    public bool IsDot()
    {
        if (!IsOpen())
        {
            return false;
        }
        // Rerunning both updates picks up scorecards gained or spent since the lists were last
        // refreshed.
        UpIntegralData();
        UpTaskData();
        for (int i = 0; i < m_listIntegralInfoData.Count; i++)
        {
            if (m_listIntegralInfoData[i].m_ScheduleType == ItemBtnType.HasBeenCompleted1)
            {
                return true;
            }
        }
        for (int i = 0; i < m_listTaskInfoData.Count; i++)
        {
            if (m_listTaskInfoData[i].m_ScheduleType == ItemBtnType.HasBeenCompleted1)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Opens the activity from the main menu: its details are requested and the event centre shows
    /// them in ActiveSorceExchangeMode.
    /// </summary>
    public void ShowUi()
    {
        HallSys.Instance.GetUIMainMenu().isShowEff(false);
        UIActiveMgr.Instance.GetActiveDetail(EnmActiveType.EnmActiveTypeChristmas);
    }

    public void OnNetInfo(CSGetActiveInfoRes res)
    {
        CSGetActiveCenterRes.ActiveInfo act = OperateCenter.Instance.GetDuringActive(EnmActiveType.EnmActiveTypeChristmas);
        // With no running activity the id falls back to 0, and keys are built with 0.
        m_activeId = act != null ? act.id : 0;

        m_scorecard = new GoodsFactory.GoodsStandard();
        List<CSGetActiveCenterRes.CollectElementInfo> elements = OperateCenter.Instance.GetCollectNetItem(EnmActiveType.EnmActiveTypeChristmas);
        // Only the first collect element is taken as the scorecard; with none, the id is left
        // unset and the type is TFire_Item.
        if (elements.Count > 0)
        {
            m_scorecard.GoodsID = elements[0].id;
            m_scorecard.GoodsType = (GoodsFactory.Types)elements[0].type;
        }
        else
        {
            m_scorecard.GoodsType = GoodsFactory.Types.TFire_Item;
        }

        // Today counts as one day of the activity.
        string today = DateTime.Now.ToString("yyyyMMdd");
        // The stored date is the device's local day, so each calendar day adds one to days at most
        // once however often the reply comes; opening twice on the 1st and once on the 3rd counts
        // 2 days.
        if (PlayerPrefs.GetString(Key("lastDay"), string.Empty) != today)
        {
            PlayerPrefs.SetString(Key("lastDay"), today);
            PlayerPrefs.SetInt(Key("days"), PlayerPrefs.GetInt(Key("days"), 0) + 1);
            PlayerPrefs.Save();
        }

        // Both lists are replaced on every reply, not merged.
        m_listIntegralInfoData = new List<IntegraInfoData>();
        if (res.colle_active_info != null)
        {
            for (int i = 0; i < res.colle_active_info.exchange_info.Count; i++)
            {
                ExchangeInfo ex = res.colle_active_info.exchange_info[i];
                IntegraInfoData data = new IntegraInfoData();
                data.m_id = ex.id;
                // Cost elements of 30 and 20 make a cost of 50.
                for (int j = 0; j < ex.cost_element_list.Count; j++)
                {
                    data.m_cost += ex.cost_element_list[j].goods_num;
                }
                // The exchange id is used as a Reward row id; only its first goods is kept, and
                // with none m_GetItem stays unset.
                List<GoodsFactory.GoodsStandard> reward = GoodsFactory.RewardConvertGoodsList(ex.id);
                if (reward.Count > 0)
                {
                    data.m_GetItem = reward[0];
                }
                m_listIntegralInfoData.Add(data);
            }
        }

        m_listTaskInfoData = new List<TaskInfoData>();
        if (res.checkin_info != null)
        {
            for (int i = 0; i < res.checkin_info.checkin_goods_info_list.Count; i++)
            {
                CheckinGoodsInfo day = res.checkin_info.checkin_goods_info_list[i];
                TaskInfoData data = new TaskInfoData();
                data.m_id = i + 1;
                data.m_days = day.days;
                data.m_item = new GoodsFactory.GoodsStandard();
                // Only the first goods of each day entry is used; with none the task goods keep
                // their defaults.
                if (day.goods_info_list.Count > 0)
                {
                    data.m_item.GoodsID = day.goods_info_list[0].goods_id;
                    data.m_item.GoodsType = (GoodsFactory.Types)day.goods_info_list[0].goods_type;
                    data.m_item.Number = day.goods_info_list[0].goods_num;
                }
                m_listTaskInfoData.Add(data);
            }
        }

        UpIntegralData();
        UpTaskData();
    }

    public void UpIntegralData()
    {
        // Scorecards held are read once here and compared with each row's cost.
        int points = ItemMgr.Instance.GetItemNum((int)m_scorecard.GoodsID);
        for (int i = 0; i < m_listIntegralInfoData.Count; i++)
        {
            IntegraInfoData data = m_listIntegralInfoData[i];
            // A stored claim comes before affordability: a claimed row stays HaveReceive2 even
            // when the player could pay again.
            bool got = PlayerPrefs.GetInt(Key("I" + data.m_id), 0) == 1;
            data.m_RestExchangeNum = got ? 0 : 1;
            if (got)
            {
                data.m_ScheduleType = ItemBtnType.HaveReceive2;
            }
            else if (points >= data.m_cost)
            {
                data.m_ScheduleType = ItemBtnType.HasBeenCompleted1;
            }
            else
            {
                data.m_ScheduleType = ItemBtnType.Unfinished0;
            }
            // Label texts are rebuilt on every update so they follow the current state.
            data.m_uiItemdata.m_sIcoV = GoodsFactory.GetIconName(data.m_GetItem);
            data.m_uiItemdata.m_tNameV = GoodsFactory.GetGoodsName(data.m_GetItem) + "*" + data.m_GetItem.Number;
            data.m_uiItemdata.m_tConV = "消耗积分" + data.m_cost;
            data.m_uiItemdata.m_tResidueV = "剩余" + data.m_RestExchangeNum + "次";
        }
    }

    public void UpTaskData()
    {
        // One day count is shared by every task: with 3 days, a 5-day task is Unfinished0 and a
        // 3-day task is HasBeenCompleted1.
        int days = PlayerPrefs.GetInt(Key("days"), 0);
        for (int i = 0; i < m_listTaskInfoData.Count; i++)
        {
            TaskInfoData data = m_listTaskInfoData[i];
            if (PlayerPrefs.GetInt(Key("T" + data.m_id), 0) == 1)
            {
                data.m_ScheduleType = ItemBtnType.HaveReceive2;
            }
            else if (days >= data.m_days)
            {
                data.m_ScheduleType = ItemBtnType.HasBeenCompleted1;
            }
            else
            {
                data.m_ScheduleType = ItemBtnType.Unfinished0;
            }
            data.m_uiItemdata.m_sIcoV = GoodsFactory.GetIconName(data.m_item);
            data.m_uiItemdata.m_tConNameV = GoodsFactory.GetGoodsName(data.m_item) + "*" + data.m_item.Number;
            data.m_uiItemdata.m_tTaskConV = "活动期间累计登录" + data.m_days + "天";
            // Progress is capped at the goal, so 7 days against a 5-day task shows "5/5".
            data.m_uiItemdata.m_tCurProgressV = Mathf.Min(days, data.m_days) + "/" + data.m_days;
        }
    }

    /// <summary>
    /// Linear search by id; returns null when no row has it.
    /// </summary>
    IntegraInfoData FindIntegral(int id)
    {
        for (int i = 0; i < m_listIntegralInfoData.Count; i++)
        {
            if (m_listIntegralInfoData[i].m_id == id)
            {
                return m_listIntegralInfoData[i];
            }
        }
        return null;
    }

    TaskInfoData FindTask(int id)
    {
        for (int i = 0; i < m_listTaskInfoData.Count; i++)
        {
            if (m_listTaskInfoData[i].m_id == id)
            {
                return m_listTaskInfoData[i];
            }
        }
        return null;
    }

    public ItemBtnType IsIntegral(int id)
    {
        UpIntegralData();
        // The id must be in the list, since FindIntegral returns null otherwise.
        return FindIntegral(id).m_ScheduleType;
    }

    public ItemBtnType IsTask(int id)
    {
        UpTaskData();
        return FindTask(id).m_ScheduleType;
    }

    /// <summary>
    /// Spends the scorecards and gives the exchange's goods; a physical prize asks for the phone
    /// number first and is recorded once the upload succeeds.
    /// </summary>
    public void GetIntegralReward(int id, Action done)
    {
        IntegraInfoData data = FindIntegral(id);
        // A physical prize (TFire_TrueItem) is not added as goods; the scorecards are spent and
        // the claim stored only when the phone upload calls back.
        if (data.m_GetItem.GoodsType == GoodsFactory.Types.TFire_TrueItem)
        {
            UIActiveMgr.Instance.UploadPhone(EnmActiveType.EnmActiveTypeChristmas, GoodsFactory.GetGoodsName(data.m_GetItem) + "*" + data.m_GetItem.Number, () =>
            {
                FinishIntegral(data, done);
            });
            return;
        }
        // Virtual goods are added and shown before the scorecards are spent.
        GoodsFactory.AddGoods(data.m_GetItem);
        UIRewardMgr.Instance.LoadUIByReward(new GoodsFactory.GoodsStandard[] { data.m_GetItem }, null, true, "兑换成功", UIRewardMgr.ShowState.Get);
        FinishIntegral(data, done);
    }

    void FinishIntegral(IntegraInfoData data, Action done)
    {
        // Scorecards are spent by the goods type and id chosen in OnNetInfo.
        GoodsFactory.CostGoods(m_scorecard.GoodsType, (int)m_scorecard.GoodsID, data.m_cost);
        // This flag makes UpIntegralData show the row as HaveReceive2 with 0 left.
        PlayerPrefs.SetInt(Key("I" + data.m_id), 1);
        PlayerPrefs.Save();
        // The callback runs after the claim is saved, so a redraw sees the new state.
        if (done != null)
        {
            done();
        }
    }

    public void GetTaskReward(int id)
    {
        TaskInfoData data = FindTask(id);
        GoodsFactory.AddGoods(data.m_item);
        // The flag under "T" plus the task id makes UpTaskData show this task as HaveReceive2 from
        // now on.
        PlayerPrefs.SetInt(Key("T" + data.m_id), 1);
        PlayerPrefs.Save();
        UIRewardMgr.Instance.LoadUIByReward(new GoodsFactory.GoodsStandard[] { data.m_item }, null, true, "领取成功", UIRewardMgr.ShowState.Get);
    }
}
