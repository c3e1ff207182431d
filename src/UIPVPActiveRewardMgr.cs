/*
 * Shows the ranked-event reward window from a server response plus a locally stored reward record,
 * and lets the player claim the reward. LoadUI stores both and requests the prefab.
 * OnLoadActiveReward builds the title from the event dates, the rank line and one award item per
 * reward; it shows the get button for record State 2 or the finish button for State 3. Claiming
 * writes State 3, saves the record and adds the goods. This happens either at once or, when any
 * reward is TFire_TrueItem, after a LevelRewardActionMgr upload step.
 */
using UnityEngine;
using System;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;

public class UIPVPActiveRewardMgr
{
	private static UIPVPActiveRewardMgr instance;

    UIPVPActiveReward uiPVPActiveReward;
    tf.CSGetActiveRewardRes activeRewardRes;
    StorageLevelRewardActionData localData;
    GoodsFactory.GoodsStandard[] goodsArray;
	private bool isExist;

    public static UIPVPActiveRewardMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIPVPActiveRewardMgr();
            }
            return instance;
        }
    }

    public void LoadUI(StorageLevelRewardActionData data, tf.CSGetActiveRewardRes res)
    {
        // Ignores calls while a window is open or still loading; CloseSelf clears the flag.
        if (isExist)
        {
            return;
        }
        localData = data;
        this.activeRewardRes = res;
        isExist = true;

        UIManager.Instance.LoadUI("UI/Prefab/PVPActiveReward", OnLoadActiveReward);
    }

    private void OnLoadActiveReward(UIBase obj)
    {
        uiPVPActiveReward = obj as UIPVPActiveReward;

        // An empty reward list shows the NoReward group instead of HaveReward. The buttons depend
        // only on the stored State, so a State other than 2 or 3 shows neither button.
        uiPVPActiveReward.haveReward.SetActive(activeRewardRes.reward_list.Count>0);
        uiPVPActiveReward.noReward.SetActive(activeRewardRes.reward_list.Count <= 0);
        uiPVPActiveReward.btnGet.SetActive(localData.State == 2);
        uiPVPActiveReward.btnFinish.SetActive(localData.State == 3);


        var title = new StringBuilder();
        title.Append("恭喜你在");
        // Both dates go through Convert.ToDateTime and are printed as yyyy/MM/dd.
        title.Append(Convert.ToDateTime(activeRewardRes.start_date).ToString("yyyy/MM/dd"));
        title.Append("-");
        title.Append(Convert.ToDateTime(activeRewardRes.end_date).ToString("yyyy/MM/dd"));
        title.Append("排位挑战赛期间获得如下奖励");

        uiPVPActiveReward.lblTitle.text = title.ToString();

        // A rank_num of zero or less shows a no-rank text instead of a position.
        if (activeRewardRes.rank_num>0)
            uiPVPActiveReward.lblRank.text ="第"+ activeRewardRes.rank_num.ToString()+"名";
        else
            uiPVPActiveReward.lblRank.text = "无排名";
        var itemNum = activeRewardRes.reward_list.Count;
        // Each reward clones the template into the grid. The template is hidden afterwards so only
        // the clones show, and repositionNow lays them out.
        for (int i = 0; i < itemNum; i++)
        {
            var itemObj = NGUITools.AddChild(uiPVPActiveReward.Grid.gameObject, uiPVPActiveReward.itemPrefab.gameObject);
            var item = itemObj.GetComponent<UIAwardItem>();
            var goods = new GoodsFactory.GoodsStandard();
            goods.GoodsID = activeRewardRes.reward_list[i].goods_id;
            goods.GoodsType = (GoodsFactory.Types)activeRewardRes.reward_list[i].goods_type;
            goods.Number = activeRewardRes.reward_list[i].goods_num;
            item.UpdateItem(goods);
        }
        uiPVPActiveReward.itemPrefab.gameObject.SetActive(false);
        uiPVPActiveReward.Grid.repositionNow = true;

        AddEvent();
    }

    void AddEvent()
    {
        UIEventListener.Get(uiPVPActiveReward.btnClose).onClick += Close;
        UIEventListener.Get(uiPVPActiveReward.btnGet).onClick += GetReward;
    }

    void RemoveEvent()
    {
        UIEventListener.Get(uiPVPActiveReward.btnClose).onClick -= Close;
        UIEventListener.Get(uiPVPActiveReward.btnGet).onClick -= GetReward;
    }

    /// <summary>
    /// Rebuilds goodsArray from the response on each click and checks whether any reward is
    /// TFire_TrueItem; once one is found, the flag stays true. In that case the grant is deferred
    /// to LoadUIUploadPhone with CallBackGet as its callback. Otherwise the grant happens here
    /// directly.
    /// </summary>
    void GetReward(GameObject go)
    {
        var itemNum = activeRewardRes.reward_list.Count;
        goodsArray = new GoodsFactory.GoodsStandard[itemNum];
        var isNeedPhone = false;
        for (int i = 0; i < itemNum; i++)
        {
            GoodsFactory.GoodsStandard goods = new GoodsFactory.GoodsStandard();
            goods.GoodsID = activeRewardRes.reward_list[i].goods_id;
            goods.GoodsType = (GoodsFactory.Types)activeRewardRes.reward_list[i].goods_type;
            goods.Number = activeRewardRes.reward_list[i].goods_num;
            goodsArray[i] = goods;
            if (!isNeedPhone)
            {
                isNeedPhone = goods.GoodsType == GoodsFactory.Types.TFire_TrueItem;
            }
        }

        if (isNeedPhone)
        {
            LevelRewardActionMgr.Instance.LoadUIUploadPhone("排位赛奖励", 2, localData.ID, activeRewardRes.reward_list, CallBackGet);
        }
        else
        {            
            localData.State = 3;
            localData.Save();
            GoodsFactory.AddGoods(goodsArray);
            uiPVPActiveReward.btnGet.SetActive(localData.State == 2);
            uiPVPActiveReward.btnFinish.SetActive(localData.State == 3);
            TipMgr.Instance.setTipInfo("领取成功");
        }
    }

    /// <summary>
    /// Performs the same grant as the direct path in GetReward, using the goodsArray built there.
    /// Setting State to 3 hides the get button, so it cannot be pressed again.
    /// </summary>
    void CallBackGet()
    {
        localData.State = 3;
        localData.Save();
        GoodsFactory.AddGoods(goodsArray);
        uiPVPActiveReward.btnGet.SetActive(localData.State == 2);
        uiPVPActiveReward.btnFinish.SetActive(localData.State == 3);
        TipMgr.Instance.setTipInfo("领取成功");
    }

    void Close(GameObject go)
    {
        CloseSelf();
    }

    /// <summary>
    /// Unhooks both buttons and closes the window only if it was loaded. Nulling instance makes the
    /// next Instance access build a fresh manager.
    /// </summary>
    public void CloseSelf()
    {
        if (uiPVPActiveReward != null)
        {
            RemoveEvent();
            uiPVPActiveReward.Close();
            uiPVPActiveReward = null;
            instance = null;
        }
        isExist = false;
    }
}
