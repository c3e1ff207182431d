/*
 * Controls the month-card window. Show either loads the prefab once or re-activates the cached
 * window. RefreshUI then picks the purchase page or the reward page from MonthCardMag state; it
 * runs right away and again after the server-time request answers. GotoUI switches among three
 * pages and records the current one in m_goui, which the cancel and confirm buttons read to choose
 * between going back and closing. Button and purchase-message listeners are added when the window
 * enables and removed when it disables.
 */
using System.Collections.Generic;
using UnityEngine;

public class MonthCardMode
{
    private UIMonthCard m_window;
    private MonthCardMag m_Mag;
    private List<GoodsFactory.GoodsStandard> m_rewardList;
    private List<MonthCardItem> m_itemList;
    public GoUi m_goui;

    public MonthCardMode()
    {
    }

    public void Show()
    {
        // m_Mag must be set here before the prefab finishes loading, because OnLoadMonthCard and
        // every later method read it.
        m_Mag = MonthCardMag.Instance;

        if (m_window != null)
        {
            m_window.onEnable = onEnable;
            m_window.onDisable = onDisable;
            // Re-activating fires the window's OnEnable, which calls the onEnable hook assigned
            // just above and so re-adds the listeners.
            m_window.gameObject.SetActive(true);
            RefreshUI();
            m_Mag.GetServerTime(RefreshUI);
        }
        else
            UIManager.Instance.LoadUI("UI/Prefab/MonthCard", OnLoadMonthCard);
    }

    private void onEnable()
    {
        AddListener();
    }

    private void onDisable()
    {
        RemoveListener();
    }

    /// <summary>
    /// Load callback: caches the window and creates an empty item list that showAward grows on
    /// demand.
    /// </summary>
    private void OnLoadMonthCard(UIBase obj)
    {
        m_window = obj as UIMonthCard;
        m_itemList = new List<MonthCardItem>();
        m_window.onEnable = onEnable;
        m_window.onDisable = onDisable;
        RefreshUI();
        m_Mag.GetServerTime(RefreshUI);
        // The hooks are only assigned here, so if the window was already enabled when loaded, its
        // OnEnable ran without them; listeners are therefore added directly.
        AddListener();
    }

    private void AddListener()
    {
        UIEventListener.Get(m_window.m_btnCloseB.gameObject).onClick += ResponseBtnClose;
        UIEventListener.Get(m_window.m_btnSubscribeB.gameObject).onClick += ResponseBtnSubscribe;
        UIEventListener.Get(m_window.m_btnCancelB.gameObject).onClick += ResponseBtnCancel;
        UIEventListener.Get(m_window.m_btnYesB.gameObject).onClick += ResponseBtnYes;
        UIEventListener.Get(m_window.m_btnbuyB.gameObject).onClick += ResponseBtnbuy;
        Messenger.AddListener<int, bool>("MSG_BUY_CALLBACK", OnBuyCallBack);
    }

    private void RemoveListener()
    {
        UIEventListener.Get(m_window.m_btnCloseB.gameObject).onClick -= ResponseBtnClose;
        UIEventListener.Get(m_window.m_btnSubscribeB.gameObject).onClick -= ResponseBtnSubscribe;
        UIEventListener.Get(m_window.m_btnCancelB.gameObject).onClick -= ResponseBtnCancel;
        UIEventListener.Get(m_window.m_btnYesB.gameObject).onClick -= ResponseBtnYes;
        UIEventListener.Get(m_window.m_btnbuyB.gameObject).onClick -= ResponseBtnbuy;
        Messenger.RemoveListener<int, bool>("MSG_BUY_CALLBACK", OnBuyCallBack);
    }

    public void Close()
    {
        if (m_window != null)
        {
            // Clearing the reference makes the next Show load the prefab again instead of reusing
            // this window.
            m_window.Close(20f);
            m_window = null;
        }
    }

    public void Hide()
    {
        // Deactivating fires OnDisable and so RemoveListener, but the window reference is kept, so
        // Show can reuse it.
        m_window.gameObject.SetActive(false);
    }

    //刷新显示方式
    public void RefreshUI()
    {
        // The server time may come back after the window was closed.
        if (m_window == null)
            return;
        if (m_Mag.IsShowBuy())
            GotoUI(GoUi.main);
        else
            GotoUI(GoUi.receive);
    }

    /// <summary>
    /// Grows the pooled item list to the reward count and never shrinks it, then fills items in
    /// order; e.g. with three rewards and one existing item, two new items are created.
    /// </summary>
    public void showAward()
    {
        m_rewardList = m_Mag.GetAwardInfo();
        int len = m_rewardList.Count - m_itemList.Count;
        for (int i = 0; i < len; i++)
        {
            GameObject itemObject = m_window.CreateItem();
            MonthCardItem item = UIHelper.ComponentGet<MonthCardItem>(itemObject.transform);
            m_itemList.Add(item);
        }
        // Lays out the newly added children in the grid.
        m_window.m_prize.Reposition();

        for (int i = 0; i < m_itemList.Count; ++i)
        {
            m_itemList[i].setInfo(m_rewardList[i]);
        }
    }

    /// <summary>
    /// Records the page in m_goui before switching, since the cancel and confirm handlers branch on
    /// it.
    /// </summary>
    private void GotoUI(GoUi goui)
    {
        m_goui = goui;
        switch (goui)
        {
            case GoUi.main:
                m_window.m_mianu.SetActive(true);
                m_window.m_receive.SetActive(false);
                UIHelper.SetTexture(m_window.m_ico, m_Mag.GetMainIco(), false);
                m_window.m_btnYesLabelT.text = m_Mag.m_btnCon;
                // On the Steam channel the buy button shows its sprite in place of the text
                // caption.
                if (m_Mag.GetChannel() == AppSetting.AppChannel.Steam)
                {
                    m_window.m_btnYesLabelT.gameObject.SetActive(false);
                    m_window.m_btnYesLabelS.gameObject.SetActive(true);
                }
                else
                {
                    m_window.m_btnYesLabelT.gameObject.SetActive(true);
                    m_window.m_btnYesLabelS.gameObject.SetActive(false);
                }

                break;
            case GoUi.instructions:

                m_window.m_mianu.SetActive(false);
                m_window.m_receive.SetActive(true);
                m_window.m_lblRemindT.gameObject.SetActive(true);
                m_window.m_prize.gameObject.SetActive(false);
                m_window.m_receiveBtnT.text = "确定";
                m_window.m_LblRemindT.text = m_Mag.remindCon;
                break;
            case GoUi.receive:
                m_window.m_mianu.SetActive(false);
                m_window.m_receive.SetActive(true);
                showAward();
                m_window.m_lblRemindT.gameObject.SetActive(false);
                m_window.m_prize.gameObject.SetActive(true);
                // When IsReceive is true the award can still be claimed and the yellow button is
                // shown; otherwise the button turns grey with the claimed caption.
                if (m_Mag.IsReceive())
                {
                    m_window.m_receiveBtnT.text = "领取";
                    m_window.m_btnYesB.spriteName = "yellowanniuxiao";
                }
                else
                {
                    m_window.m_receiveBtnT.text = "已领取";
                    m_window.m_btnYesB.spriteName = "grayanniuxiao";
                }
                break;
        }
    }

    //关闭按钮响应
    private void ResponseBtnClose(GameObject go)
    {
        Close();
    }

    //订阅响应按钮
    private void ResponseBtnSubscribe(GameObject go)
    {
        GotoUI(GoUi.instructions);
    }

    //取消按钮响应
    private void ResponseBtnCancel(GameObject go)
    {
        // From the instructions page, cancel goes back to the purchase page; on any other page it
        // closes the window.
        if (m_goui == GoUi.instructions)
            GotoUI(GoUi.main);
        else
            Close();
    }

    private void ResponseBtnYes(GameObject go)
    {
        // Confirm on the instructions page only returns to the purchase page; on the reward page
        // it claims just while IsReceive allows it, shows the reward popup for GetAwardId and
        // closes, and does nothing once claimed.
        if (m_goui == GoUi.instructions)
            GotoUI(GoUi.main);
        else
        if (m_Mag.IsReceive())
        {
            m_Mag.Receive();
            UIRewardMgr.Instance.LoadUIByReward(DataCenter.Instance.RewardDB[m_Mag.GetAwardId()], true, string.Empty, UIRewardMgr.ShowState.Get);
            Close();
        }
    }

    //购买
    private void ResponseBtnbuy(GameObject go)
    {
        // Only starts the purchase; its result arrives later as MSG_BUY_CALLBACK and is handled in
        // OnBuyCallBack.
        BuyMgr.Instance.Push(m_Mag.GetGoodsID(), SdkSys.GetSDKPosition(SdkSys.SDKPosition.mainWindow));
    }

    private void OnBuyCallBack(int goodsID, bool state)
    {
        // Failed purchases and purchases of other goods are ignored and the window stays open.
        if (state && goodsID == m_Mag.GetGoodsID())
        {
            m_Mag.BuySuccessful();
            // The one-time reward is added straight to inventory without the reward popup used
            // when claiming.
            Reward allRewardConfig = DataCenter.Instance.RewardDB[MonthCardMag.Instance.GetOnceAwardId()];
            GoodsFactory.GoodsStandard[] goodsArray = GoodsFactory.RewardConvertGoods(allRewardConfig);
            GoodsFactory.AddGoods(goodsArray);


            Close();
        }
    }

    /// <summary>
    /// main is the purchase page, instructions shows the reminder text, and receive is the reward
    /// claim page.
    /// </summary>
    public enum GoUi { main, instructions, receive }
}
