/*
 * Lists each exchange of the collect event with its state from OperateCenter's mission records and
 * shows the button when any can be made. A click pays the costs of the first exchange that can be
 * made, grants the Reward row whose id is that exchange's id, marks the exchange done and redraws.
 * RefreshInfo first hands the event data to OperateCenter.SetSaveDataByActiveInfo before reading
 * the states.
 */
using UnityEngine;
using tf;

/// <summary>
/// Collect event: each exchange of colle_active_info costs its collected elements and gives the goods of the Reward row with the exchange's id, once; states are OperateCenter's mission records.
/// </summary>
public class ActiveCollectMode : ActivePlainMode
{
    GameObject m_btnGet;

    public ActiveCollectMode()
        : base("UI/Prefab/ActiveCollectInfo")
    {
    }

    protected override void OnLoadWindow()
    {
        m_btnGet = m_window.transform.Find("BtnGet").gameObject;
        UIEventListener.Get(m_btnGet).onClick = OnClickGet;
    }

    protected override void RefreshInfo(CSGetActiveCenterRes.ActiveInfo act)
    {
        OperateCenter.Instance.SetSaveDataByActiveInfo(m_activeData);
        ColleActiveInfo info = m_activeData.colle_active_info;
        string text = string.Empty;
        bool canGet = false;
        for (int i = 0; i < info.exchange_info.Count; i++)
        {
            int state = OperateCenter.Instance.GetActiveInfoSaveMissionState(info.active_id, info.exchange_info[i].id);
            // Any state other than exchanged or exchangeable reads as not yet collected.
            string stateText = "未集齐";
            if (state == (int)StorageLevelRewardActionModel.MissionState.HaveGeted)
            {
                stateText = "已兑换";
            }
            else if (state == (int)StorageLevelRewardActionModel.MissionState.CanGet)
            {
                stateText = "可兑换";
                canGet = true;
            }
            // Lines are numbered from 1 in list order, e.g. the third exchange shows as "3. " and
            // its state.
            text += (i + 1) + ". " + stateText + "\n";
        }
        m_lblInfo.text = text;
        m_btnGet.SetActive(canGet);
    }

    /// <summary>
    /// Exchanges the first exchange that can be made.
    /// </summary>
    void OnClickGet(GameObject go)
    {
        ColleActiveInfo info = m_activeData.colle_active_info;
        for (int i = 0; i < info.exchange_info.Count; i++)
        {
            ExchangeInfo ex = info.exchange_info[i];
            // Only the first exchangeable entry is handled per click; the break after it leaves
            // the rest for later clicks.
            if (OperateCenter.Instance.GetActiveInfoSaveMissionState(info.active_id, ex.id) != (int)StorageLevelRewardActionModel.MissionState.CanGet)
            {
                continue;
            }
            for (int j = 0; j < ex.cost_element_list.Count; j++)
            {
                GoodsFactory.CostGoods((GoodsFactory.Types)ex.cost_element_list[j].goods_type, ex.cost_element_list[j].goods_id, ex.cost_element_list[j].goods_num);
            }
            // The exchange id serves as the reward id, both for granting here and for the goods
            // shown in the reward window.
            GoodsFactory.AddRewardGoods(ex.id);
            // Marking it exchanged keeps the next refresh and click from offering it again.
            OperateCenter.Instance.SetActiveInfoSaveMissionState(info.active_id, m_activeData.state, ex.id, StorageLevelRewardActionModel.MissionState.HaveGeted);
            UIRewardMgr.Instance.LoadUIByReward(GoodsFactory.RewardConvertGoodsList(ex.id).ToArray(), null, true, "兑换成功", UIRewardMgr.ShowState.Get);
            break;
        }
        RefreshUI(m_activeData);
    }
}
