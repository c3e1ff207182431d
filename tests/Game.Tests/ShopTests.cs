/*
 * Drives the game's UI by clicking objects found through their hierarchy path under the UI root,
 * then checks labels, currency totals, saved records and server state. Heard registers a listener
 * on the game's HTTP helper and returns a counter, so a test can wait with RunUntil until a given
 * number of replies has arrived; it must be called before the action whose replies it counts.
 * OpenCard clicks the month-card button and then pumps frames so the asynchronous server-time
 * reply can land. Lobby seeds a save, starts server and game, then ToLobby arms the shared
 * rewardStates counter before opening the panel, which is why later steps wait for counts 2 and 3.
 */
using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The month card from the main menu's month-card button, and from the PVP lobbies the honour shop, the season award,
/// the escape exchange shop and the master and escape task panels, against the server stand-in.
/// </summary>
public class ShopTests : GameTest
{
    /// <summary>
    /// Every helper here prepends Root itself, so paths passed to Shown, Text and Tap are relative
    /// to the UI root.
    /// </summary>
    const string Root = "Client/UI Root/";
    /// <summary>
    /// Prefix for the month-card panel, joined to a relative path such as "Mianu/Btnbuy" and then
    /// given to a helper that adds Root.
    /// </summary>
    const string Card = "MonthCard/";

    /// <summary>
    /// GameObject.Find only returns active objects, so this is false both for a hidden button and
    /// for one that does not exist; tests use it to tell which of two alternative buttons is
    /// visible.
    /// </summary>
    static bool Shown(string path) { return GameObject.Find(Root + path) != null; }

    static string Text(string path)
    {
        GameObject go = GameObject.Find(Root + path);
        // Failing here names the missing path instead of ending in a null reference on
        // GetComponent.
        Assert.True(go != null, "no active object " + path);
        return go.GetComponent<UILabel>().text;
    }

    static void Tap(string path) { Click(Root + path); }

    // Counts the replies of a command as they reach the game's listeners, heard in the same frame.
    static Func<int> Heard(tf.CSCmdType reply)
    {
        // Both lambdas capture the same local variable, so the returned counter reads the live
        // count; for example, a counter made before two buy taps reads 1 after the first reply and
        // 2 after the second.
        int heard = 0;
        Net.HttpHelper.HH.AddListener(reply, msg => heard++);
        return () => heard;
    }

    // The PVP lobby asks for the season reward's state as it opens, and again on the award button.
    Func<int> rewardStates;

    // The month card asks for the server time without waiting; its reply comes within a moment.
    static void OpenCard()
    {
        // The card shows only after its server-time reply, so callers must use this method rather
        // than a bare click before reading the card's labels.
        Click(Root + "MainMenu/GiftGrid_3/btn_UnicomVIP");
        // The card asks the server for its time before it shows; frames run while the reply comes.
        for (int i = 0; i < 20; i++)
        {
            // Twenty rounds of a 20 ms sleep and a Run(0.05f) step give the reply real time to
            // arrive and frames in which to handle it.
            Thread.Sleep(20);
            Run(0.05f);
        }
    }

    // The active rows of a grid whose clones share their template's name.
    static Transform[] Rows(string grid)
    {
        // Clones share their template's name, so a path lookup would only reach the first; the
        // children are listed by sibling index instead, keeping only those with activeSelf set so
        // hidden templates drop out.
        Transform t = GameObject.Find(Root + grid).transform;
        return Enumerable.Range(0, t.childCount).Select(t.GetChild).Where(c => c.gameObject.activeSelf).ToArray();
    }

    static int Diamond { get { return CurrencyMgr.Instance.Diamond; } }

    static StorageMonthCardRecordData CardRecord()
    {
        // A fresh record is loaded from storage, so the assertions check what was saved rather
        // than the panel's in-memory state.
        var record = new StorageMonthCardRecordData();
        record.Load();
        return record;
    }


    // A lobby opened from the main menu by a player past the story.
    void Lobby(string panel)
    {
        // The save is written before StartGame so the game reads it at start-up, and the server
        // runs before the game connects.
        SavedPastTheStory();
        StartServer();
        StartGame();
        ToLobby(panel);
    }

    void ToLobby(string panel)
    {
        // The counter is armed before the lobby opens so the reply sent on opening is counted;
        // only ECSInfo waits for it, which leaves rewardStates at 1 for the award tests.
        rewardStates = Heard(tf.CSCmdType.CS_QUERY_REWARD_STATE_RES);
        OpenLobby(panel);
        RunUntil(() => panel != "ECSInfo" || rewardStates() == 1);
    }

    [Fact]
    public void MonthCardPurchaseIsRefusedUnpaid()
    {
        StartServer();
        StartGame();
        int diamond = Diamond;
        OpenCard();
        Assert.Equal("购买月卡", Text(Card + "Mianu/Btnbuy/BtnYesLabel"));

        // No paid answer was set, so the payment request is made but refused.
        Tap(Card + "Mianu/Btnbuy");

        // Last() is the most recent payment request, the one this tap made.
        Assert.Equal(MonthCardMag.GoodsID, ChannelSdk.Payment.Requests.Last());
        Assert.True(Shown(Card + "Mianu/Btnbuy"));
        Assert.Equal(diamond, Diamond);
        Assert.False(CardRecord().m_Isbuy);
    }

    [Fact]
    public void AClosedMonthCardNoLongerHearsPurchases()
    {
        StartServer();
        StartGame();
        OpenCard();
        Tap(Card + "Mianu/BtnClose");
        // The paid answer is set only after the first card has closed; the second card's purchase
        // then raises diamonds by exactly 100, not 200, showing the closed card added nothing.
        ChannelSdk.Payment.AnswerPaid(true);
        OpenCard();
        int diamond = Diamond;

        Tap(Card + "Mianu/Btnbuy");

        Assert.Equal(diamond + 100, Diamond);
    }

    [Fact]
    public void AMonthCardClosedBeforeTheServerTimeComesTakesTheReplyQuietly()
    {
        StartServer();
        StartGame();

        // Faults gathers the errors raised while the action runs; an empty string means there were
        // none.
        string faults = Faults(() =>
        {
            // Closed in the same frame it opened, before the reply to its server-time request.
            Player.Click(Touched(Root + "MainMenu/GiftGrid_3/btn_UnicomVIP"));
            // This close happens in the same frame as the click, before OpenCard pumps the frames
            // in which the late reply arrives.
            Tap(Card + "Mianu/BtnClose");
            OpenCard();
        });

        Assert.Equal("", faults);
        Assert.Equal("购买月卡", Text(Card + "Mianu/Btnbuy/BtnYesLabel"));
    }

    [Fact]
    public void BoughtMonthCardGivesTheDailyRewardOnceADay()
    {
        StartServer();
        StartGame();
        int diamond = Diamond;
        ChannelSdk.Payment.AnswerPaid(true);
        OpenCard();
        Tap(Card + "Mianu/Btnbuy");
        // A completed purchase closes the card and grants 100 diamonds straight away.
        Assert.False(Shown("MonthCard"));
        Assert.Equal(diamond + 100, Diamond);
        Assert.True(CardRecord().m_Isbuy);

        OpenCard();
        Assert.Equal("领取", Text(Card + "Receive/BtnYes/ReceiveBtn"));
        Assert.Equal("钻石*300", Rows(Card + "Receive/Prize").Single().Find("lblName").GetComponent<UILabel>().text);
        Tap(Card + "Receive/BtnYes");
        // The daily claim adds 300 to the earlier 100, giving diamond + 400.
        Assert.Equal(diamond + 400, Diamond);
        // The claim is stamped with today's date; the next opening shows the claimed label, and a
        // tap leaves the total at diamond + 400.
        Assert.Equal(DateTime.Today, CardRecord().m_ReceiveTime.Date);
        Assert.Equal("钻石x300", Text("Reward/Grid/0/lblName"));

        OpenCard();
        Assert.Equal("已领取", Text(Card + "Receive/BtnYes/ReceiveBtn"));
        Tap(Card + "Receive/BtnYes");
        Assert.Equal(diamond + 400, Diamond);
    }

    [Fact]
    public void MonthCardInstructionsConfirmBackToTheBuyView()
    {
        StartServer();
        StartGame();
        OpenCard();
        // The instructions reuse the Receive view, with the reminder text in place of the prize
        // grid.
        Tap(Card + "Mianu/BtnSubscribe");
        Assert.Equal("确定", Text(Card + "Receive/BtnYes/ReceiveBtn"));
        Assert.Equal(MonthCardMag.Instance.remindCon, Text(Card + "Receive/LblRemind"));
        Assert.False(Shown(Card + "Receive/Prize"));

        Tap(Card + "Receive/BtnYes");
        Assert.Equal("购买月卡", Text(Card + "Mianu/Btnbuy/BtnYesLabel"));
    }

    [Fact]
    public void MonthCardOpenedTwiceListsItsPrizeOnce()
    {
        ChannelSdk.Payment.AnswerPaid(true);
        StartServer();
        StartGame();
        OpenCard();
        Tap(Card + "Mianu/Btnbuy");
        OpenCard();
        OpenCard();
        // The card is opened twice after the purchase; Single fails if the prize row were added
        // again on each opening.
        Assert.Single(Rows(Card + "Receive/Prize"));
    }

    [Fact]
    public void HonourShopListsGoodsAndSpendsHonourUntilShort()
    {
        Lobby("ECSInfo");
        int gold = CurrencyMgr.Instance.Gold;
        // Both counters are armed before the tap so neither the honour query's reply nor either
        // purchase reply is missed.
        Func<int> honour = Heard(tf.CSCmdType.CS_GET_PLAYER_DATA_RES), bought = Heard(tf.CSCmdType.CS_BUY_GOODS_RES);
        Tap("ECSInfo/btnShop");
        RunUntil(() => honour() == 1);
        Assert.Equal("300", Text("HonorShop/money/Label"));
        Assert.Equal("金币*1000", Text("HonorShop/scroll/grid/1/name"));
        Assert.Equal("100", Text("HonorShop/scroll/grid/1/price"));
        Assert.Equal("M4A1*1", Text("HonorShop/scroll/grid/4/name"));

        Tap("HonorShop/scroll/grid/1/btn_buy");
        RunUntil(() => bought() == 1);
        // 300 honour minus the item's price of 100 leaves 200, both on the label and on the
        // server.
        Assert.Equal("200", Text("HonorShop/money/Label"));
        Assert.Equal(200, server.Honor);
        Assert.Equal(gold + 1000, CurrencyMgr.Instance.Gold);
        Assert.Equal("购买成功", Text("Tip"));

        Tap("HonorShop/scroll/grid/4/btn_buy");
        // The shortage still produces a reply, so the wait is for the second reply even though
        // nothing was bought.
        RunUntil(() => bought() == 2);
        Assert.Equal("荣誉币不足", Text("Tip"));
        Assert.Equal(200, server.Honor);
        Assert.False(GunMgr.Instance.HaveGun(1302));
    }

    [Fact]
    public void SeasonAwardShowsTheScoresGradeAndIsClaimedOnce()
    {
        Lobby("ECSInfo");
        int gold = CurrencyMgr.Instance.Gold;
        Tap("ECSInfo/btnAward");
        // The lobby's opening already gave reply 1; the award button's query is reply 2.
        RunUntil(() => rewardStates() == 2);
        Assert.Equal("铂金", Text("HonorAward/rank/rank"));
        Assert.Equal("1300", Text("HonorAward/rank/now_exp"));
        Assert.Equal(new[] { "金币*2000", "荣誉*400", "进阶石*4" }, Rows("HonorAward/scroll/grid").Select(r => r.GetComponentInChildren<UILabel>().text));

        // A double tap sends two claims; the server grants the first only.
        Func<int> claims = Heard(tf.CSCmdType.CS_GET_SCORE_REWARD_RES);
        // Click and Tap hit the same button within one frame, which sends two claims before any
        // reply arrives.
        Click(Root + "HonorAward/btn_get");
        Tap("HonorAward/btn_get");
        RunUntil(() => claims() == 2);
        Assert.True(server.SeasonRewardReceived);
        // Gold rises by 2000 only once, although both claims were answered.
        Assert.Equal(gold + 2000, CurrencyMgr.Instance.Gold);
        Assert.Equal(4, ItemMgr.Instance.GetItemNum(3002));
        Tap("Reward/btnClose");
        Assert.True(Shown("HonorAward/btn_had"));
        Assert.False(Shown("HonorAward/btn_get"));

        Tap("HonorAward/btn_close");
        Tap("ECSInfo/btnAward");
        // Reopening asks again, reply 3; the claimed state comes back from the server, so the
        // claimed button shows.
        RunUntil(() => rewardStates() == 3);
        Assert.True(Shown("HonorAward/btn_had"));
        Assert.False(Shown("HonorAward/btn_get"));
    }

    [Fact]
    public void ExchangeShopTradesItemsUpToItsCount()
    {
        PlayerPrefs.SetString("TFire_Item", "{\"Datas\":[{\"ItemID\":3002,\"Number\":20}]}");
        Lobby("EscapeInfo");
        Tap("EscapeInfo/Down/Grid/Box2");
        Assert.Equal("20", Text("ExchangeShop/Imoney/TAllNum"));
        Assert.Equal("M249*1", Text("ExchangeShop/ScrollView/Grid/3/Tname"));
        Assert.Equal("15", Text("ExchangeShop/ScrollView/Grid/3/TpriceNum"));

        // With 20 stones, item 3 at 15 leaves 5; item 3 has then used up its trades, item 2 shows
        // a shortage at 5 stones, and item 1 can still be bought.
        Tap("ExchangeShop/ScrollView/Grid/3/Btn_buy");
        Assert.True(GunMgr.Instance.HaveGun(1201));
        Assert.Equal("5", Text("ExchangeShop/Imoney/TAllNum"));
        Assert.Equal("已用完兑换次数", Text("ExchangeShop/ScrollView/Grid/3/Thint"));
        Assert.False(Shown("ExchangeShop/ScrollView/Grid/3/Btn_buy"));
        Assert.Equal("消耗物品不足", Text("ExchangeShop/ScrollView/Grid/2/Thint"));
        Assert.True(Shown("ExchangeShop/ScrollView/Grid/1/Btn_buy"));
    }

    [Fact]
    public void ExchangeShopCountsOnlyItsOwnTrades()
    {
        StartServer();
        SavedPastTheStory();
        PlayerPrefs.SetString("TFire_Item", "{\"Datas\":[{\"ItemID\":3002,\"Number\":10}]}");
        StartGame();
        // The golden egg gives its three free hammers of the day.
        Tap("MainMenu/GiftGrid_3/btn_GoldEgg");
        RunUntil(() => Shown("ActiveLotteryInfo"));
        // The three free hammers are given before the exchange shop is opened, so the test can
        // check that a trade leaves them untouched.
        Assert.Equal(3, ItemMgr.Instance.GetItemNum(2037));
        Tap("ActiveLotteryInfo/BClose");
        ToLobby("EscapeInfo");
        Tap("EscapeInfo/Down/Grid/Box2");

        // An empty hint means item 2 can be traded with the 10 stones held.
        Assert.Equal("", Text("ExchangeShop/ScrollView/Grid/2/Thint"));
        // Ten stones for five, and the hammers stay as they were.
        Tap("ExchangeShop/ScrollView/Grid/2/Btn_buy");
        Assert.Equal(5, ItemMgr.Instance.GetItemNum(3002));
        Assert.Equal(3, ItemMgr.Instance.GetItemNum(2037));
    }

    [Fact]
    public void MasterTasksListTheirTasksAndClaimAFinishedOne()
    {
        // The task target's key is the prefix plus the enum's integer value; setting it to 1
        // before start-up makes task 0 read 1/1 and task 1 read 1/10.
        PlayerPrefs.SetInt("TFire_TaskTarget" + (int)TaskTarget.MASTER_VICTORY, 1);   // a save with a master match won
        Lobby("MasterInfo");
        int gold = CurrencyMgr.Instance.Gold;
        Tap("MasterInfo/btnAchieve");
        Assert.Equal("武器大师胜利1次", Text("Achievement/svTask/taskGrid/Task0/lblDesc"));
        Assert.Equal("1/1", Text("Achievement/svTask/taskGrid/Task0/lblProgress"));
        Assert.Equal("1/10", Text("Achievement/svTask/taskGrid/Task1/lblProgress"));
        Assert.True(Shown("Achievement/svTask/taskGrid/Task2/btnUnfinished"));

        Tap("Achievement/svTask/taskGrid/Task0/btnGet");
        Assert.Equal(gold + 1000, CurrencyMgr.Instance.Gold);
        Assert.True(Shown("Achievement/svTask/taskGrid/Task0/btnDone"));
        Assert.False(Shown("Achievement/svTask/taskGrid/Task0/btnGet"));
        // Claiming the only finished task also clears the red dot on the lobby's task button.
        Assert.False(Shown("MasterInfo/btnAchieve/Dot"));
    }

    [Fact]
    public void EscapeTasksListTheirTasksAndClaimAFinishedOne()
    {
        PlayerPrefs.SetInt("TFire_TaskTarget" + (int)TaskTarget.ESCAPE_VICTORY, 1);   // a save with an escape won
        Lobby("EscapeInfo");
        int gold = CurrencyMgr.Instance.Gold;
        Tap("EscapeInfo/Down/Grid/Box1");
        // The escape panel is renamed after its task count, and its rows keep the template's name.
        Transform[] rows = Rows("EsacapeTask2/svTask/taskGrid");
        Assert.Equal(new[] { "成功逃亡1次", "成功逃亡10次" }, rows.Select(r => r.Find("lblDesc").GetComponent<UILabel>().text));

        // The row's button is reached through the row found by position and clicked by message,
        // because its clones share one path; Run(0.5f) then lets the claim settle.
        rows[0].Find("btnGet").gameObject.SendMessage("OnClick");
        Run(0.5f);
        Assert.Equal(gold + 1000, CurrencyMgr.Instance.Gold);
        Assert.True(rows[0].Find("btnDone").gameObject.activeSelf);
        // The achievement list is keyed by task id; entry 401 is the one claimed here.
        Assert.True(TaskMgr.Instance.GetEsacpeShowAchieveList()[401].isGot);
    }
}
