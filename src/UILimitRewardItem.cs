/*
 * One reward row: RefreshUI shows the goods icon, name and count, and uses the state to choose
 * between a progress label, a claim button and a finished marker. A click on the claim button
 * passes the row itself to the GetReward callback, and the owner reads the reward back from data.
 */
using UnityEngine;
using tf;
using System;

/// <summary>
/// 竞猜奖励item
/// </summary>
public class UILimitRewardItem : MonoBehaviour
{
    UITexture txtIcon;
    UILabel lblDes;
    UILabel lblNum;
    GameObject btnGet;
    GameObject btnFinish;

    public object data;
    public Action<object> GetReward;

    void Awake()
    {
        Transform t = this.transform;
        txtIcon = t.Find("txtIcon").GetComponent<UITexture>();
        lblDes = t.Find("lblDes").GetComponent<UILabel>();
        lblNum = t.Find("lblNum").GetComponent<UILabel>();
        btnGet = t.Find("btnGet").gameObject;
        btnFinish = t.Find("btnFinish").gameObject;
    }

    /// <summary>
    /// The three widgets match the three states one-to-one, so one known state shows exactly one of
    /// them; progress shows the loaded score over the target, for example "4/10".
    /// </summary>
    public void RefreshUI(int activeId, TimedChallengeRewardInfo info, int state)
    {
        data = info;
        GoodsFactory.GoodsStandard goodsStandard = default(GoodsFactory.GoodsStandard);
        goodsStandard.GoodsID = info.goods_id;
        goodsStandard.GoodsType = (GoodsFactory.Types)info.goods_type;
        goodsStandard.Number = info.goods_num;
        lblNum.text = string.Format("{0}/{1}", ActiveLimitMag.Instance.Load(), info.number);
        UIHelper.SetTexture(txtIcon, GoodsFactory.GetIconName(goodsStandard), false);//奖励图标
        lblDes.text = GoodsFactory.GetGoodsName(goodsStandard) + "*" + goodsStandard.Number;
        lblNum.gameObject.SetActive(state == (int)StorageLevelRewardActionModel.MissionState.UnDone);
        btnGet.SetActive(state == (int)StorageLevelRewardActionModel.MissionState.CanReward);
        btnFinish.SetActive(state == (int)StorageLevelRewardActionModel.MissionState.Got);
    }

    /// <summary>
    /// Subscribing on enable and removing on disable keeps a pooled row that is hidden and shown
    /// again from holding the handler twice.
    /// </summary>
    void OnEnable()
    {
        UIEventListener.Get(btnGet).onClick += OnGetReward;
    }

    void OnDisable()
    {
        UIEventListener.Get(btnGet).onClick -= OnGetReward;
    }

    void OnGetReward(GameObject go)
    {
        if (GetReward != null)
        {
            GetReward(this);
        }
    }
}
