/*
 * Runs the golden-egg smashing activity: it opens the UILotteryInfo window, keeps the smash count
 * and the claimed-box count in local storage, and turns button taps into draws, hammer purchases
 * and box claims. Show loads the prefab once and later reuses it. The first load goes through
 * OnLoadLotteryInfo, which wires the buttons. Both paths call Init before RefreshUI, because Init
 * fills the counters, hammer definitions and prize list that RefreshUI reads. A successful server
 * draw returns to OnGoldEgg, which bumps the count, grants the prize and only then spends a
 * hammer; every five smashes unlock one treasure box, claimed in order by reward id.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class ActiveLotteryMode : IActiveMode
{
    public const tf.EnmActiveType m_actType = tf.EnmActiveType.EnmActiveTypeGoldenEgg;
    private UILotteryInfo m_window;
    private tf.CSGetActiveInfoRes m_activeData;
    private StorageActiveModel m_Storage;
    public tf.CSGetActiveCenterRes.ActiveInfo m_ActiveInfo;
    List<UILotteryInfo.UIItem.Data> m_Uidatalis = new List<UILotteryInfo.UIItem.Data>();
    /// <summary>砸蛋小锤子 </summary>
    public GoodsFactory.GoodsStandard m_Hammer=new GoodsFactory.GoodsStandard();
    /// <summary>砸蛋钻石 </summary>
    GoodsFactory.GoodsStandard m_consumeGoos = new GoodsFactory.GoodsStandard();
    /// <summary>
    /// Storage keys for the smash count and the claimed-box count. sGetDay starts as a key name,
    /// but Init replaces it with today's date, so each day gets its own flag.
    /// </summary>
    string sLuckyDraw = "LuckyDraw";
    string sAwardNum = "AwardNum";
    string sGetDay = "GetDay";
    ObscuredInt m_LuckyDraw = 0;
    /// <summary>
    /// Boxes already claimed; it is compared with m_LuckyDraw / m_AwardNum to decide whether a box
    /// is waiting.
    /// </summary>
    ObscuredInt m_EndAwardNum = 0;
    /// <summary> 砸蛋次数</summary>
    ObscuredInt m_AwardNum = 5;
    public ActiveLotteryMode()
    {

    }
    /// <summary>
    /// Stores the data first, because Init and RefreshUI read m_activeData. A window kept by Hide
    /// is reactivated and refreshed directly; with no window, the prefab is loaded and setup
    /// continues in OnLoadLotteryInfo.
    /// </summary>
    public void Show(tf.CSGetActiveInfoRes activeData)
    {
        m_activeData = activeData;
        if (m_window != null)
        {
            m_window.gameObject.SetActive(true);
            Init();
            RefreshUI(activeData);
        }
        else
            UIManager.Instance.LoadUI("UI/Prefab/ActiveLotteryInfo", OnLoadLotteryInfo);
    }

    /// <summary>
    /// Runs once per loaded window, and listeners are added only here, so a Hide/Show cycle does
    /// not subscribe the buttons twice.
    /// </summary>
    private void OnLoadLotteryInfo(UIBase obj)
    {
        m_window = obj as UILotteryInfo;
        Init();
        AddListener();
        RefreshUI(m_activeData);
    }
    void AddListener()
    {
        UIEventListener.Get(m_window.m_bLottery.gameObject).onClick += ResponseBLottery;
        UIEventListener.Get(m_window.m_bTreasureBox.gameObject).onClick += ResponseBTreasureBox;
        UIEventListener.Get(m_window.m_bClose.gameObject).onClick += ResponseBClose;
        UIEventListener.Get(m_window.m_bRule.gameObject).onClick += ResponseBRule;
    }
    /// <summary>
    /// Must run against the same window that AddListener wired, which is why Close calls it before
    /// dropping m_window.
    /// </summary>
    void RemoveListener()
    {
        UIEventListener.Get(m_window.m_bLottery.gameObject).onClick -= ResponseBLottery;
        UIEventListener.Get(m_window.m_bTreasureBox.gameObject).onClick -= ResponseBTreasureBox;
        UIEventListener.Get(m_window.m_bClose.gameObject).onClick -= ResponseBClose;
        UIEventListener.Get(m_window.m_bRule.gameObject).onClick -= ResponseBRule;
    }
    /// <summary>
    /// Nulls m_window after closing, so the next Show loads a fresh prefab and wires it again. It
    /// also turns the main menu effect back on, which RefreshUI switched off.
    /// </summary>
    public void Close()
    {
        if (m_window != null)
        {
            HallSys.Instance.GetUIMainMenu().isShowEff(true);
            RemoveListener();
            m_window.Close(20f);
            m_window = null;
        }
    }

    /// <summary>
    /// Keeps the window and its listeners but clears m_activeData, which is how OnGoldEgg knows not
    /// to refresh a hidden window.
    /// </summary>
    public void Hide()
    {
        if (m_window && m_activeData != null)
        {
            m_window.gameObject.SetActive(false);
            m_activeData = null;
        }
    }
    /// <summary>
    /// Needs m_window and m_activeData already set. The active id and type are written to the
    /// storage model before reading, as before every save below, and the stored strings are parsed
    /// with int.Parse.
    /// </summary>
    public void Init()
    {
        m_ActiveInfo = OperateCenter.Instance.GetDuringActive(tf.EnmActiveType.EnmActiveTypeGoldenEgg);
        m_Storage = LocalStorageMgr.Instance.GetLocalData<StorageActiveModel>(GoodsFactory.Types.TFire_ActiveData);
        m_Storage.m_actId = m_ActiveInfo.id;
        m_Storage.m_actType = m_ActiveInfo.type;
        m_LuckyDraw = int.Parse(m_Storage.LoadInfo(sLuckyDraw));
        m_EndAwardNum = int.Parse(m_Storage.LoadInfo(sAwardNum));

        List<tf.JackpotGoodsInfo> jackpots = m_activeData.draw_info.jockpots_list;
        // Each hammer grant and each hammer cost moves one unit, and one hammer is priced at 1000
        // diamonds.
        m_Hammer.GoodsID = 2037;
        m_Hammer.GoodsType = GoodsFactory.Types.TFire_Item;
        m_Hammer.Number = 1;

        m_consumeGoos.GoodsID = 1111;
        m_consumeGoos.GoodsType = GoodsFactory.Types.TFire_Diamond;
        m_consumeGoos.Number = 1000;

        // Builds one list entry per jackpot through UILotteryInfo.CreateItem.
        m_window.CreateItem(jackpots.ToArray());
        // The date string becomes the storage key, so the check below reads a per-day flag.
        sGetDay = UnGfx.ConvertIntDateTime(OperateCenter.Instance.curTimeStamp).ToString("yyyyMMdd");
        // When today's flag parses to 0, it is saved as 1, local hammer data is cleared and three
        // single hammers are added. Later Init calls on the same day skip this block.
        if (int.Parse(m_Storage.LoadInfo(sGetDay))==0)
        {
            m_Storage.m_actId = m_ActiveInfo.id;
            m_Storage.m_actType = m_ActiveInfo.type;
            m_Storage.SaveInfo(sGetDay, UIHelper.Num(1));
            ItemMgr.Instance.ClearLocalData(m_Hammer.GoodsID);
            GoodsFactory.AddGoods(m_Hammer);
            GoodsFactory.AddGoods(m_Hammer);
            GoodsFactory.AddGoods(m_Hammer);
        }
    }
    /// <summary>
    /// Redraws the counters and the box state from m_LuckyDraw, m_EndAwardNum and the hammer item
    /// count, and is called after every change that moves them.
    /// </summary>
    public void RefreshUI(tf.CSGetActiveInfoRes activeData)
    {
        HallSys.Instance.GetUIMainMenu().isShowEff(false);
        m_window.m_lAlready.text = "已砸金蛋:" + m_LuckyDraw;
        m_window.m_lHave.text = "拥有锤子:" + ItemMgr.Instance.GetItemNum(m_Hammer.GoodsID);
        m_window.m_lConsume.text = "砸蛋消耗:" + m_Hammer.Number;
        // Smashes left until the next box. With 7 smashes: 7 % 5 = 2, 5 - 2 = 3, 3 % 5 = 3. With
        // 10: 5 % 5 = 0, which the else branch below shows as a fixed five.
        int noAwardNum = ((int)m_AwardNum - (int)m_LuckyDraw % (int)m_AwardNum) % (int)m_AwardNum;
        m_window.m_effect.SetActive(false);

        // A box is ready when full groups of five exceed the boxes claimed: 12 smashes and 1
        // claimed give 12 / 5 - 1 = 1. If the next reward id is missing from RewardDB, the rewards
        // are used up, so the label hides and the opened-box texture shows.
        if ((int)m_LuckyDraw / (int)m_AwardNum - (int)m_EndAwardNum > 0)
        {
            int rewardId = 191001 + (int)m_EndAwardNum;
            if (DataCenter.Instance.RewardDB.QueryAll().ContainsKey(rewardId))
            {
                m_window.m_lReceive.text = "可以领取";
                m_window.m_effect.SetActive(true);
            }
            else
            {
                m_window.m_lReceive.gameObject.SetActive(false);
                UIHelper.SetTexture(m_window.m_tTreasureBox, "UI/Texture/boxopen", false);
            }
        }
        else
        {
            if (noAwardNum == 0)
                m_window.m_lReceive.text = "在砸5次可以领取";
            else
                m_window.m_lReceive.text = "在砸" + noAwardNum + "次可以领取";
        }
        m_window.m_lActTime.text = string.Format("活动时间:{0} - {1}", UnGfx.ConvertIntDateTime(m_activeData.draw_info.start_time_stamp).ToString("yyyy/MM/dd"), UnGfx.ConvertIntDateTime(m_activeData.draw_info.end_time_stamp).ToString("yyyy/MM/dd"));
    }
    /// <summary>砸蛋抽奖</summary>
    void ResponseBLottery(GameObject go)
    {
        DataStatistics.StatisticsActivityButton("开始砸金蛋");
        if (GoodsFactory.CanCostGoods(m_Hammer))
        {
            UIActiveMgr.Instance.Draw(tf.EnmActiveType.EnmActiveTypeGoldenEgg, (int)m_LuckyDraw, OnGoldEgg);
        }
        else
        {
            // The callback is set before LoadUI opens the dialog and rechecks diamonds at tap
            // time. If diamonds are short, it opens the pay popup instead and leaves the dialog
            // open.
            UIBuyConfirmMgr.Instance.OnClickCall = (obj) =>
                 {
                     if (GoodsFactory.CanCostGoods(m_consumeGoos))
                     {
                         DataStatistics.changeType = ChangeType.SmashEeggs;
                         GoodsFactory.CostGoods(m_consumeGoos);
                         GoodsFactory.AddGoods(m_Hammer);
                         UIBuyConfirmMgr.Instance.CloseSelf();
                         RefreshUI(m_activeData);
                     }
                     else
                     {
                         DataStatistics.buyPointType = BuyPointType.MainUI;
                         SdkSys.Instance.RequestPop(BuyMgr.Instance.GetTruePayPoint(GameGoodsID.Diamond29), SdkSys.GetSDKPosition(SdkSys.SDKPosition.noMoney), LevelPatternMgr.Instance.GetNormalLevelID(), 0);
                     }
                 };
            UIBuyConfirmMgr.Instance.LoadUI("消耗1000钻石获取1把锤子");
        }
    }
    /// <summary>打开宝箱</summary>
    void ResponseBTreasureBox(GameObject go)
    {
        // Same reward-id rule as RefreshUI: the base id plus the boxes already claimed, so the
        // first claim uses the base id and the second uses the next one.
        int rewardId = 191001 + (int)m_EndAwardNum;
        // Once the box rewards run out, every tap says so, on the tip and on the label.
        if (!DataCenter.Instance.RewardDB.QueryAll().ContainsKey(rewardId))
        {
            TipMgr.Instance.setTipInfo("领取完了", 22);
            m_window.m_lReceive.gameObject.SetActive(true);
            m_window.m_lReceive.text = "领取完了";
            return;
        }
        // The goods are built before the check so both branches can show them: a ready box grants
        // them, otherwise they are only previewed.
        GoodsFactory.GoodsStandard[] goods = GoodsFactory.RewardConvertGoods(DataCenter.Instance.RewardDB[rewardId]);
        if ((int)m_LuckyDraw / (int)m_AwardNum - (int)m_EndAwardNum > 0)
        {
            // The claimed count is raised before granting, so the RefreshUI call below already
            // looks up the next reward id.
            AddEndAwardNum();
            GoodsFactory.AddGoods(goods);
            UIRewardMgr.Instance.LoadUIByReward(goods, null, true, "宝箱奖品", UIRewardMgr.ShowState.Get);
            RefreshUI(m_activeData);
        }
        else
        {
            UIRewardMgr.Instance.LoadUIByReward(goods, null, true, "砸金蛋抽奖", UIRewardMgr.ShowState.ViewReward);
        }
    }
    /// <summary>关闭界面</summary>
    void ResponseBClose(GameObject go)
    {
        Close();
    }
    /// <summary>规则界面</summary>
    void ResponseBRule(GameObject go)
    {
        UIRuleMgr.Instance.LoadUI("活动规则", m_activeData.draw_info.rule);
    }
    /// <summary>
    /// Ignores every status except success. On success it records the smash, turns the server's
    /// draw info into one goods entry, grants and shows it, then spends the hammer that
    /// ResponseBLottery checked.
    /// </summary>
    void OnGoldEgg(UIActiveMgr.ActiveNetStatus status)
    {
        if (status == UIActiveMgr.ActiveNetStatus.S1_Successful)
        {
            AddLuckyDraw();
            var drawInfo = UIActiveMgr.Instance.m_DrawInfo;
            GoodsFactory.GoodsStandard item = new GoodsFactory.GoodsStandard();
            item.GoodsID = drawInfo.goods_id;
            item.GoodsType = (GoodsFactory.Types)drawInfo.goods_type;
            item.Number = drawInfo.goods_num;
            List<GoodsFactory.GoodsStandard> goods = new List<GoodsFactory.GoodsStandard>();
            goods.Add(item);
            DataStatistics.changeType = ChangeType.SmashEeggs;
            GoodsFactory.AddGoods(item);
            // For a real-world prize, closing the reward popup also uploads the prize name through
            // UploadPhone.
            if (drawInfo.goods_type == (int)GoodsFactory.Types.TFire_TrueItem)
            {
                UIRewardMgr.Instance.LoadUIByReward(goods.ToArray(), () =>
                {
                    UIActiveMgr.Instance.UploadPhone(tf.EnmActiveType.EnmActiveTypeGoldenEgg, string.Format(" 砸金蛋抽奖:{0}", GoodsFactory.GetGoodsName(item)), null);
                }, false, "砸金蛋奖品", UIRewardMgr.ShowState.Get);
                
            }
            else
            {
                UIRewardMgr.Instance.LoadUIByReward(goods.ToArray(), null, false, "砸金蛋奖品", UIRewardMgr.ShowState.Get);
            }
            DataStatistics.changeType = ChangeType.SmashEeggs;
            GoodsFactory.CostGoods(m_Hammer);
            // The window may have been closed or hidden before the draw came back.
            if (m_window && m_activeData != null)
                RefreshUI(m_activeData);
        }
    }
    /// <summary>
    /// Increments the count and saves it under the sLuckyDraw key, stamping the storage model with
    /// the active id and type first, as Init does.
    /// </summary>
    private void AddLuckyDraw()
    {
        m_LuckyDraw++;
        m_Storage.m_actId = m_ActiveInfo.id;
        m_Storage.m_actType = m_ActiveInfo.type;

        m_Storage.SaveInfo(sLuckyDraw, UIHelper.Num((int)m_LuckyDraw));
    }
    /// <summary>
    /// Same save pattern for the claimed-box count, stored under sAwardNum.
    /// </summary>
    private void AddEndAwardNum()
    {
        m_EndAwardNum++;
        m_Storage.m_actId = m_ActiveInfo.id;
        m_Storage.m_actType = m_ActiveInfo.type;
        m_Storage.SaveInfo(sAwardNum, UIHelper.Num((int)m_EndAwardNum));
    }
}
