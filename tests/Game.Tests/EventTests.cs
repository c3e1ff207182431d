using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>
/// The event centre and its events, played through the main menu against the server stand-in's running events.
/// </summary>
public class EventTests : GameTest
{
    /// <summary>
    /// Prefix for every Find, Text and Click path in these tests.
    /// </summary>
    const string UI = "Client/UI Root/";
    // The event types the centre gives a tab.
    static readonly int[] TabTypes = { 1, 2, 3, 4, 5, 6, 8, 9, 16 };

    static GameObject Find(string path) { return GameObject.Find(UI + path); }

    static string Text(string path) { return Find(path).GetComponent<UILabel>().text; }

    /// <summary>
    /// Goods type 1 is gold and 2 is diamonds; any other type counts item id. For example, Owned(4,
    /// 3002) is the count of item 3002.
    /// </summary>
    static int Owned(int type, int id)
    {
        return type == 1 ? CurrencyMgr.Instance.Gold : type == 2 ? CurrencyMgr.Instance.Diamond : ItemMgr.Instance.GetItemNum(id);
    }

    // A registered player has chosen a nickname; the ranked events need one.
    void Begin(bool registered)
    {
        StartServer();
        if (registered) PlayerPrefs.SetString("TFire_NickName", GameServer.PlayerName);
        StartGame();
    }

    // Main menu → events: the centre opens on its first tab, the timed challenge.
    void OpenEvents()
    {
        Click(UI + "MainMenu/GiftGrid/btnActive");
        RunUntil(() => Find("LimitChallengeInfo") != null);
    }

    // The main menu shows the buttons of the events the start learned of; one of them opens its event.
    void OpenFromMenu(string button, string window)
    {
        Click(UI + "MainMenu/GiftGrid_3/" + button);
        RunUntil(() => Find(window) != null);
    }

    // The shown rows of a grid; rows cloned from a template share its name.
    static List<Transform> Rows(string grid)
    {
        // Only active children count, in child order.
        return Find(grid).transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToList();
    }

    [Fact]
    public void EventsButtonShowsOneTabPerRunningEvent()
    {
        Begin(true);
        OpenEvents();

        uint now = (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        // An event is running only strictly between its start and end, and gets a tab only if its
        // type is a tab type. Tab order follows pos.
        IEnumerable<string> running = server.Events.Where(e => e.start_timestamp < now && now < e.end_timestamp && TabTypes.Contains(e.type))
            .OrderBy(e => e.pos).Select(e => e.name);
        IEnumerable<string> tabs = Rows("Active/tagScrollView/tagGrid").Select(t => t.name);
        Assert.Equal(running, tabs);
        Assert.DoesNotContain("击杀挑战", tabs);
        Assert.Matches(@"^活动剩余时间: 0[45]天\d\d时$", Text("LimitChallengeInfo/lblTime"));
    }

    [Fact]
    public void LotterySmashSpendsAHammerAndAddsTheDrawnPrize()
    {
        Begin(false);
        OpenFromMenu("btn_GoldEgg", "ActiveLotteryInfo");
        Assert.Equal("拥有锤子:3", Text("ActiveLotteryInfo/LHave"));
        // Balances are keyed by goods type so the drawn prize can be checked whatever type it is.
        var before = new Dictionary<int, int> { { 1, Owned(1, 0) }, { 2, Owned(2, 0) }, { 4, Owned(4, 3002) } };

        Click(UI + "ActiveLotteryInfo/BLottery");
        // The draw's reply comes later, so the test waits for the smash counter to reach 1.
        RunUntil(() => Text("ActiveLotteryInfo/LAlready") == "已砸金蛋:1");

        tf.JackpotGoodsInfo prize = Assert.Single(server.Draws);
        // A physical prize (goods type 10) goes by post, not into the bag.
        if (prize.goods_type != 10) Assert.Equal(before[prize.goods_type] + prize.goods_num, Owned(prize.goods_type, prize.goods_id));
        Assert.Equal("拥有锤子:2", Text("ActiveLotteryInfo/LHave"));
        Assert.Equal("砸金蛋奖品", Text("Reward/lblTitle"));
    }

    [Fact]
    public void LotteryWithoutHammerOrDiamondsAsksPaymentWhichRefuses()
    {
        Begin(false);
        OpenFromMenu("btn_GoldEgg", "ActiveLotteryInfo");
        // Three smashes use up the three hammers owned at the start.
        for (int i = 1; i <= 3; i++)
        {
            Click(UI + "ActiveLotteryInfo/BLottery");
            RunUntil(() => Text("ActiveLotteryInfo/LAlready") == "已砸金蛋:" + i);
        }
        // Counts are taken once the hammers are gone, so only the fourth tap's effect is measured.
        int diamonds = CurrencyMgr.Instance.Diamond, asked = ChannelSdk.Payment.Requests.Count;

        Click(UI + "ActiveLotteryInfo/BLottery");
        Assert.Equal("消耗1000钻石获取1把锤子", Text("BuyConfirm/lblContent"));
        Click(UI + "BuyConfirm/btnOk");

        // Confirming sends exactly one payment request, for Diamond29's pay point. The payment
        // refuses, so item 2037, diamonds and the draw count stay unchanged.
        Assert.Equal(asked + 1, ChannelSdk.Payment.Requests.Count);
        Assert.Equal(BuyMgr.Instance.GetTruePayPoint(GameGoodsID.Diamond29), ChannelSdk.Payment.Requests.Last());
        Assert.Equal(0, ItemMgr.Instance.GetItemNum(2037));
        Assert.Equal(diamonds, CurrencyMgr.Instance.Diamond);
        Assert.Equal(3, server.Draws.Count);
    }

    [Fact]
    public void LotteryBoxSaysAllClaimedOnceTheBoxesRunOut()
    {
        Begin(false);
        OpenEvents();
        // Back on the menu first, so the lottery window opens afresh after the box count is
        // stored.
        Click(UI + "Active/windowTop/btnReturn");
        // Every box of this lottery (Reward 191001-191006) was opened earlier.
        StorageActiveModel store = StorageActiveModel.Ins;
        // The type and id are set before SaveInfo, which is given only a key and a value.
        store.m_actType = 12;
        store.m_actId = 1201;
        store.SaveInfo("AwardNum", "6");
        Click(UI + "MainMenu/GiftGrid_3/btn_GoldEgg");
        RunUntil(() => Find("ActiveLotteryInfo") != null);

        Click(UI + "ActiveLotteryInfo/BTreasureBox");

        Assert.Equal("领取完了", Text("ActiveLotteryInfo/LReceive"));
        Assert.Equal("领取完了", Text("Tip"));
    }

    [Fact]
    public void RedPacketGrantsTodaysGoodsOnce()
    {
        Begin(false);
        OpenFromMenu("btn_RedPacket", "ActiveSignInDrawInfo");
        int diamonds = CurrencyMgr.Instance.Diamond;

        Click(UI + "ActiveSignInDrawInfo/BReceive");
        RunUntil(() => Find("ActiveSignInDrawInfo/NoReceive") != null);

        // Today's red packet is 30 diamonds.
        Assert.Equal(diamonds + 30, CurrencyMgr.Instance.Diamond);
        Assert.Equal("获得红包奖励", Text("Reward/lblTitle"));
        Assert.Null(Find("ActiveSignInDrawInfo/BReceive"));
        Assert.Equal("1", StorageActiveModel.Ins.LoadInfo(tf.EnmActiveType.EnmActiveTypeNewCheckin, ActiveSignInDrawMode.sSignInDrawNum));
        Click(UI + "ActiveSignInDrawInfo/BRule");
        Assert.Equal("每天领一个红包", Text("Rule/lblContent"));

        // Opened again the same day, it has nothing to claim.
        Click(UI + "ActiveSignInDrawInfo/BClose");
        // Reopened the same day, the window comes straight up without a claim button.
        Click(UI + "MainMenu/GiftGrid_3/btn_RedPacket");
        RunUntil(() => Find("ActiveSignInDrawInfo/NoReceive") != null);
        Assert.Null(Find("ActiveSignInDrawInfo/BReceive"));
    }

    [Fact]
    public void RedPacketDoubleTapGrantsOneDay()
    {
        Begin(false);
        OpenFromMenu("btn_RedPacket", "ActiveSignInDrawInfo");
        int diamonds = CurrencyMgr.Instance.Diamond, gold = CurrencyMgr.Instance.Gold;

        GameObject receive = Find("ActiveSignInDrawInfo/BReceive");
        // Both taps are sent before any reply arrives, yet only one day may be granted: 30
        // diamonds once, no gold, draw count 1.
        receive.SendMessage("OnClick");
        receive.SendMessage("OnClick");
        RunUntil(() => Find("ActiveSignInDrawInfo/NoReceive") != null);
        // The real-time sleep and the extra run give a second reply, if one was sent, the chance
        // to arrive and be handled.
        System.Threading.Thread.Sleep(500);
        Run(0.5f);

        Assert.Equal(diamonds + 30, CurrencyMgr.Instance.Diamond);
        Assert.Equal(gold, CurrencyMgr.Instance.Gold);
        Assert.Equal("1", StorageActiveModel.Ins.LoadInfo(tf.EnmActiveType.EnmActiveTypeNewCheckin, ActiveSignInDrawMode.sSignInDrawNum));
    }

    [Fact]
    public void RedPacketClosedBeforeTheServerTimeComesStillGrantsTodaysGoods()
    {
        Begin(false);
        OpenFromMenu("btn_RedPacket", "ActiveSignInDrawInfo");
        int diamonds = CurrencyMgr.Instance.Diamond;

        // An empty fault text means nothing was reported while the closed window's reply came in.
        string faults = Faults(() =>
        {
            // The window is closed right after the tap, before the reply. The grant must still
            // land.
            Player.Click(Touched(UI + "ActiveSignInDrawInfo/BReceive"));
            Click(UI + "ActiveSignInDrawInfo/BClose");
            RunUntil(() => CurrencyMgr.Instance.Diamond == diamonds + 30);
            Run(0.5f);
        });

        Assert.Equal("", faults);
        Assert.Null(Find("ActiveSignInDrawInfo"));
    }

    [Fact]
    public void ScoreExchangeTradesPointsForItsReward()
    {
        Begin(false);
        OpenFromMenu("btn_SorceExchange", "ActiveSorceExchangeInfo");
        const string view = "ActiveSorceExchangeInfo/";
        // It opens on its tasks.
        Assert.Null(Find(view + "IntegralInfo"));

        // The one-day task gives 150 points: the 100-point exchange is open at once.
        Click(UI + view + "TaskInfo/LoopScrollView/Grid/0/BReceive");
        Click(UI + view + "BIntegral");
        Assert.Null(Find(view + "TaskInfo"));
        Assert.Equal("x150", Text(view + "IntegralicoBg/TActiveIntegral"));
        int gold = CurrencyMgr.Instance.Gold;

        // Row 0 costs 100 points and gives 2000 gold. 150 - 100 leaves 50, and the row's button
        // becomes BIntegralEn.
        Click(UI + view + "IntegralInfo/LoopScrollView/Grid/0/BIntegral");

        Assert.Equal(gold + 2000, CurrencyMgr.Instance.Gold);
        Assert.Equal("x50", Text(view + "IntegralicoBg/TActiveIntegral"));
        Assert.NotNull(Find(view + "IntegralInfo/LoopScrollView/Grid/0/BIntegralEn"));
        Assert.Null(Find(view + "IntegralInfo/LoopScrollView/Grid/0/BIntegral"));
    }

    [Fact]
    public void ScoreExchangeRefusesWhenPointsAreShort()
    {
        Begin(false);
        OpenFromMenu("btn_SorceExchange", "ActiveSorceExchangeInfo");
        const string row = "ActiveSorceExchangeInfo/IntegralInfo/LoopScrollView/Grid/1/";
        Click(UI + "ActiveSorceExchangeInfo/TaskInfo/LoopScrollView/Grid/0/BReceive");
        Click(UI + "ActiveSorceExchangeInfo/BIntegral");
        int stones = ItemMgr.Instance.GetItemNum(3002);

        // Row 1 costs 500 points and only 150 are owned, so only BNoIntegral shows. Tapping it
        // changes neither item 3002 nor item 2201.
        Assert.Equal("消耗积分500", Text(row + "TCon"));
        Assert.Null(Find(row + "BIntegral"));
        Click(UI + row + "BNoIntegral");

        Assert.Equal(stones, ItemMgr.Instance.GetItemNum(3002));
        Assert.Equal(150, ItemMgr.Instance.GetItemNum(2201));
    }

    [Fact]
    public void TimedChallengeUploadsTheScoreAndListsTheSortedRanks()
    {
        StartServer();
        // Headshots counted in battles earlier.
        PlayerPrefs.SetInt("ActiveLimitMode", 200);
        PlayerPrefs.SetString("TFire_NickName", GameServer.PlayerName);
        StartGame();
        OpenEvents();
        const string grid = "LimitChallengeInfo/RankInfoView/RankGrid";
        RunUntil(() => Rows(grid).Count == 4);

        IEnumerable<string> ranks = Rows(grid).Select(t => t.Find("lblName").GetComponent<UILabel>().text + " " + t.Find("lblRankNum").GetComponent<UILabel>().text);
        // The ranks are sorted by score, highest first. The uploaded 200 lands third, which
        // matches icon_3.
        Assert.Equal(new[] { "Falcon 420", "Viper 310", "Player 200", "Ghost 150" }, ranks);
        Assert.Equal("Player", Text("LimitChallengeInfo/PlayerRankInfo/lblMyName"));
        Assert.Equal("icon_3", Find("LimitChallengeInfo/PlayerRankInfo/sprRankIcon").GetComponent<UISprite>().spriteName);
    }

    [Fact]
    public void TimedChallengeClaimsAReachedRewardOnce()
    {
        Begin(true);
        OpenEvents();
        const string grid = "LimitChallengeInfo/RewardInfo/RewardView/RewardGrid";
        RunUntil(() => Rows(grid).Count == 2);
        // Nothing is claimable before any headshot.
        Assert.DoesNotContain(Rows(grid), r => r.Find("btnGet").gameObject.activeSelf);
        // Five headshots in a battle, counted as the battle counts them.
        for (int i = 0; i < 5; i++)
            OperateCenter.Instance.AddChallengeSaveMissionComplate(OperateCenter.Instance.TimedChallengeActiveId, 1, tf.EnmActiveType.EnmActiveTypeTimedChallengeHeadshot);
        // Tapping the tab again reloads the event so the new count is shown.
        Click(UI + "Active/tagScrollView/tagGrid/爆头挑战");
        RunUntil(() => Rows(grid).Any(t => t.Find("btnGet").gameObject.activeSelf));
        int stones = ItemMgr.Instance.GetItemNum(3002);

        // The reached reward is the first row; the tap goes to its button.
        Rows(grid)[0].Find("btnGet").gameObject.SendMessage("OnClick");
        // The check waits for a new curActiveInfo, so the rows asserted below come from a fresh
        // reply rather than the one before the claim.
        Run(0.5f);
        tf.CSGetActiveInfoRes shown = UIActiveMgr.Instance.curActiveInfo;
        Click(UI + "Active/tagScrollView/tagGrid/爆头挑战");
        RunUntil(() => UIActiveMgr.Instance.curActiveInfo != shown);

        // The first reward gives 2 of item 3002.
        Assert.Equal(stones + 2, ItemMgr.Instance.GetItemNum(3002));
        List<Transform> rows = Rows(grid);
        Assert.True(rows[0].Find("btnFinish").gameObject.activeSelf);
        Assert.DoesNotContain(rows, r => r.Find("btnGet").gameObject.activeSelf);
    }

    [Fact]
    public void CoolSummerRankingWindowListsTheServersRanks()
    {
        Begin(true);
        OpenEvents();
        // The challenge's ranks are waited for before the switch, so that request has finished.
        RunUntil(() => Rows("LimitChallengeInfo/RankInfoView/RankGrid").Count > 0);

        Click(UI + "Active/tagScrollView/tagGrid/清凉一夏");
        RunUntil(() => Find("ActiveIntegralRank") != null);

        const string grid = "ActiveIntegralRank/LoopScrollView/Grid/";
        IEnumerable<string> ranks = Enumerable.Range(0, 4).Select(i => Text(grid + i + "/lblRank") + " " + Text(grid + i + "/lblName") + " " + Text(grid + i + "/lblScore"));
        // Exactly four rows, by score highest first. The player with 0 is fourth, and there is no
        // fifth row.
        Assert.Equal(new[] { "1 Viper 120", "2 Falcon 88", "3 Ghost 40", "4 Player 0" }, ranks);
        Assert.Null(Find(grid + "4"));
        Assert.Equal("4", Text("ActiveIntegralRank/MyRank/lblRank"));
        Assert.Equal("收集冰棍冲击排行", Text("ActiveIntegralRank/Rule"));
        // Switching tabs removes the challenge view. No award button shows while the ranking runs.
        Assert.Null(Find("LimitChallengeInfo"));
        Assert.Null(Find("ActiveIntegralRank/BtnAward"));
    }

    [Fact]
    public void ChallengeRanksThatComeAfterASwitchToAnotherTabAreListedWhenItsTabIsBack()
    {
        Begin(true);
        string faults = Faults(() =>
        {
            OpenEvents();
            Click(UI + "Active/tagScrollView/tagGrid/清凉一夏");
            RunUntil(() => Find("ActiveIntegralRank") != null);
            // The challenge uploads its score and asks for its ranks about a second after it shows.
            for (int i = 0; i < 20; i++)
            {
                // 20 rounds of 20 ms sleep plus 0.1 s of game time make 2 s of game time. The
                // challenge's replies therefore land while another tab is shown.
                System.Threading.Thread.Sleep(20);
                Run(0.1f);
            }
        });
        Click(UI + "Active/tagScrollView/tagGrid/爆头挑战");
        RunUntil(() => Find("LimitChallengeInfo") != null && Rows("LimitChallengeInfo/RankInfoView/RankGrid").Count > 0);

        Assert.Equal("", faults);
        // The first row must hold the top name from server.Ranked(5), which shows the replies that
        // came in while away were kept.
        Assert.Equal(server.Ranked(5).First().name, Rows("LimitChallengeInfo/RankInfoView/RankGrid")[0].Find("lblName").GetComponent<UILabel>().text);
    }

    // A later day of the cool summer, its ranking over with the registered player in it, and its reward the given goods:
    // the ranking window opened from the event centre shows the award button.
    void OpenCoolSummerAward(string rewards)
    {
        StartServer(text =>
        {
            JsonNode data = JsonNode.Parse(text);
            // Throws unless the server data has a type-16 event. Only that event's rankEnd and
            // rankRewards are replaced.
            JsonNode summer = data["events"].AsArray().First(e => (int)e["type"] == 16);
            summer["rankEnd"] = -1;
            summer["rankRewards"] = JsonNode.Parse(rewards);
            return data.ToJsonString();
        });
        PlayerPrefs.SetString("TFire_NickName", GameServer.PlayerName);
        StartGame();
        OpenEvents();
        // As in the test above, the first tab's ranks are waited for before switching.
        RunUntil(() => Rows("LimitChallengeInfo/RankInfoView/RankGrid").Count > 0);
        Click(UI + "Active/tagScrollView/tagGrid/清凉一夏");
        RunUntil(() => Find("ActiveIntegralRank/BtnAward") != null);
    }

    [Fact]
    public void CoolSummerAwardClosedBeforeItsReplyIsStillGranted()
    {
        // Rewards are given as [goods type, id, count]; here that is 5 of item 3002.
        OpenCoolSummerAward("[[4, 3002, 5]]");
        int stones = ItemMgr.Instance.GetItemNum(3002);

        string faults = Faults(() =>
        {
            // The window closes before the reply, and the 5 items must still arrive without a
            // fault.
            Player.Click(Touched(UI + "ActiveIntegralRank/BtnAward"));
            Click(UI + "ActiveIntegralRank/BtnClose");
            RunUntil(() => ItemMgr.Instance.GetItemNum(3002) == stones + 5);
            Run(0.5f);
        });

        Assert.Equal("", faults);
    }

    [Fact]
    public void CoolSummerPhysicalRewardCanBeClaimedAgainAfterItsPhoneUploadFails()
    {
        // A physical prize (goods type 10).
        OpenCoolSummerAward("[[10, 9001, 1]]");

        // Eleven characters pass the window but not the server.
        Click(UI + "ActiveIntegralRank/BtnAward");
        RunUntil(() => Find("UploadPhone") != null);
        Type(UI + "UploadPhone/iptPhone", "1380013800a");
        Click(UI + "UploadPhone/btnCommit");
        // The server's refusal shows this tip and leaves the award button, so the prize can be
        // claimed again.
        RunUntil(() => Find("Tip") != null && Text("Tip") == "网络错误(1)");
        Click(UI + "ActiveIntegralRank/BtnAward");
        RunUntil(() => Find("UploadPhone") != null);
        Type(UI + "UploadPhone/iptPhone", "13800138000");
        Click(UI + "UploadPhone/btnCommit");
        RunUntil(() => Find("ActiveIntegralRank/BtnAward") == null);

        // Exactly one upload is recorded, and it holds the second number.
        Assert.Equal("13800138000", Assert.Single(server.PhoneUploads).phone_num);
        // The received record is set only once an upload is accepted.
        Assert.True(LocalStorageMgr.Instance.GetLocalData<StorageCoolSummerRecordModel>(GoodsFactory.Types.TFire_ActiveCoolSummer).IsReceive());
    }

    [Fact]
    public void EventButtonsShowAtStartAndTheRedPacketPopsUp()
    {
        StartServer();
        // A returning player, past the first chapters.
        PlayerPrefs.SetString("TFire_LevelPattern", "110204");
        StartGame();

        Assert.NotNull(Find("MainMenu/GiftGrid_3/btn_SorceExchange"));
        Assert.NotNull(Find("MainMenu/GiftGrid_3/btn_GoldEgg"));
        Assert.NotNull(Find("MainMenu/GiftGrid_3/btn_RedPacket"));
        // The red packet pops up on its own shortly after the start.
        RunUntil(() => Find("ActiveSignInDrawInfo/BReceive") != null);

        // It goes with the menu.
        Click(UI + "MainMenu/base/btn_task");
        // Opening the tasks screen also closes the red packet window.
        Assert.Null(Find("ActiveSignInDrawInfo"));
    }

    [Fact]
    public void LotteryPhysicalPrizeSendsTheTypedPhoneNumber()
    {
        // The server's jackpot holds only its physical prize (goods type 10).
        StartServer(text =>
        {
            JsonNode data = JsonNode.Parse(text);
            JsonArray jackpot = data["events"].AsArray().First(e => e["jackpot"] != null)["jackpot"].AsArray();
            foreach (JsonNode prize in jackpot.Where(p => (int)p["goods"][0] != 10).ToList()) jackpot.Remove(prize);
            return data.ToJsonString();
        });
        StartGame();
        OpenFromMenu("btn_GoldEgg", "ActiveLotteryInfo");

        Click(UI + "ActiveLotteryInfo/BLottery");
        RunUntil(() => Find("Reward/btnClose") != null);
        Click(UI + "Reward/btnClose");
        RunUntil(() => Find("UploadPhone") != null);
        Type(UI + "UploadPhone/iptPhone", "1380013");
        Click(UI + "UploadPhone/btnCommit");
        Assert.Equal("请输入合法的手机号!", Text("Tip"));

        Type(UI + "UploadPhone/iptPhone", "13800138000");
        Click(UI + "UploadPhone/btnCommit");
        RunUntil(() => server.PhoneUploads.Count == 1);
        Assert.Equal("13800138000", server.PhoneUploads[0].phone_num);
        Assert.Equal(" 砸金蛋抽奖:实物奖品", server.PhoneUploads[0].reward_info);
        RunUntil(() => Find("UploadPhone") == null);
    }

    [Fact]
    public void SevenDayVictoryTaskKeepsItsProgressNextDayWhileTheDailyListStartsAfresh()
    {
        // Three battles won yesterday, the daily task left unclaimed.
        PlayerPrefs.SetInt("TFire_TaskTarget" + (int)TaskTarget.BATTLE_VICTORY, 3);
        // Both counters read 3, but the saved day is yesterday.
        PlayerPrefs.SetInt("TFire_TaskTarget" + (int)TaskTarget.DAILY_VICTORY, 3);
        PlayerPrefs.SetString("TFire_TaskDay", DateTime.Now.AddDays(-1).ToString("yyyyMMdd"));
        Begin(false);
        // The new day resets the daily counter but keeps the seven-day one. The seven-day dot
        // stays lit while the task dot is off.
        Assert.NotNull(Find("MainMenu/GiftGrid/btnSevenDay/Dot"));
        Assert.Null(Find("MainMenu/base/btn_task/dot"));

        Click(UI + "MainMenu/base/btn_task");
        Assert.Equal("0/3", Text("Jobs/svTask/taskGrid/Task0/lblProgress"));
        Click(UI + "Jobs/btnReturn");

        Assert.Equal(0, TaskMgr.Instance.GetTaskTypeDate((int)TaskTarget.DAILY_VICTORY));
        Assert.NotNull(Find("MainMenu/GiftGrid/btnSevenDay/Dot"));
    }

    // Past the story, the second level won by turning onto each enemy, then back on the main menu.
    void WinTheSecondLevelFromTheMenu()
    {
        SavedPastTheStory();
        Begin(false);
        EnterStoryLevel(110102);
        // 37 right, then 74 left, then 37 right: 37 - 74 + 37 = 0, ending at the starting aim.
        Drag(UI + "Battle/RockerMove", 37, 0);
        PlayUntil(() => Find("Battle/TargetPanel/dialogue") != null);
        Drag(UI + "Battle/RockerMove", -74, 0);
        PlayUntil(() => Find("Battle/TargetPanel/finish") != null);
        Drag(UI + "Battle/RockerMove", 37, 0);
        PlayUntil(() => Find("LevelClearance") != null);
        Click(UI + "LevelClearance/btn_back");
        Click(UI + "StoryLevel/btnReturn");
    }

    [Fact]
    public void DailyAndSevenDayTasksAreClaimedOnceFromTheirScreensAndTheirDotsGoOut()
    {
        // Two battles won earlier today.
        PlayerPrefs.SetInt("TFire_TaskTarget" + (int)TaskTarget.DAILY_VICTORY, 2);
        // Today's date keeps the two earlier wins, so one more win makes 3/3.
        PlayerPrefs.SetString("TFire_TaskDay", DateTime.Now.ToString("yyyyMMdd"));
        WinTheSecondLevelFromTheMenu();
        Assert.NotNull(Find("MainMenu/base/btn_task/dot"));
        Assert.NotNull(Find("MainMenu/GiftGrid/btnSevenDay/Dot"));

        int gold = CurrencyMgr.Instance.Gold;
        Click(UI + "MainMenu/base/btn_task");
        Assert.Equal("今日胜利3场战斗 3/3", Text("Jobs/svTask/taskGrid/Task0/lblDesc") + " " + Text("Jobs/svTask/taskGrid/Task0/lblProgress"));
        Click(UI + "Jobs/svTask/taskGrid/Task0/btnGet");
        // The daily task gives 500 gold.
        Assert.Equal(gold + 500, CurrencyMgr.Instance.Gold);
        Assert.Null(Find("Jobs/svTask/taskGrid/Task0/btnGet"));
        Assert.NotNull(Find("Jobs/svTask/taskGrid/Task0/btnDone"));
        Click(UI + "Reward/btnClose");
        Click(UI + "Jobs/btnReturn");
        Assert.Null(Find("MainMenu/base/btn_task/dot"));

        int diamonds = CurrencyMgr.Instance.Diamond;
        Click(UI + "MainMenu/GiftGrid/btnSevenDay");
        RunUntil(() => Find("ActiveChallenge") != null);
        Click(UI + "ActiveChallenge/svTask/taskGrid/Task0/btnGet");
        // The first seven-day task gives 20 diamonds.
        Assert.Equal(diamonds + 20, CurrencyMgr.Instance.Diamond);
        Assert.Null(Find("ActiveChallenge/svTask/taskGrid/Task0/btnGet"));
        Click(UI + "Reward/btnClose");
        Click(UI + "ActiveChallenge/btnReturn");
        Assert.Null(Find("MainMenu/GiftGrid/btnSevenDay/Dot"));
    }

    [Fact]
    public void AWinBeforeTheFirstLookAtTheTasksCountsForToday()
    {
        WinTheSecondLevelFromTheMenu();
        Click(UI + "MainMenu/base/btn_task");
        // With no saved counter, the win still counts as 1 of 3.
        Assert.Equal("1/3", Text("Jobs/svTask/taskGrid/Task0/lblProgress"));
    }

    [Fact]
    public void CoolSummerBattleDropsItsItemAndTheRankingRises()
    {
        Begin(true);
        // The first story level; standing still, the hero's auto-fire kills the enemy ahead, then the enemies' fire
        // downs him.
        EnterStoryLevel(110101);
        PlayUntil(() => Find("LevelClearance") != null);
        int ices = ItemMgr.Instance.GetItemNum(2101);
        Assert.True(ices > 0);
        Click(UI + "LevelClearance/btn_back");
        Click(UI + "StoryLevel/btnReturn");

        OpenEvents();
        Click(UI + "Active/tagScrollView/tagGrid/清凉一夏");
        // The score first reads 0 until its reply arrives.
        RunUntil(() => Find("ActiveIntegralRank/MyRank/lblScore") != null && Text("ActiveIntegralRank/MyRank/lblScore") != "0");

        Assert.Equal(ices.ToString(), Text("ActiveIntegralRank/MyRank/lblScore"));
        // The server's ranking for type 4 holds the same count as the bag.
        Assert.Equal(ices, server.Ranked(4).Single(r => r.name == GameServer.PlayerName).score);
    }

    // The first story level's first fight, from the main menu: the hero's auto-fire takes the enemy ahead.
    static void FirstKill()
    {
        EnterStoryLevel(110101);
        // The label shows the first of the fight's three kills.
        RunUntil(() => Find("Battle/WinConditionPanel/KillNumber/Label") != null && Text("Battle/WinConditionPanel/KillNumber/Label") == "1/3", 30f);
    }

    // A registered player with an advanced pistol (grade 5 crits one shot in ten, and a crit hits the head) plays the
    // first fight anew, starting the game again, until its kill is a head shot.
    void FightUntilAHeadshot(Func<string, string> serverData = null)
    {
        PlayerPrefs.SetString("TFire_Gun", "{\"Datas\":[{\"UniqueID\":1,\"WeaponID\":1101,\"Level\":1,\"Quality\":0,\"QualityGrade\":5,\"State\":true}]}");
        PlayerPrefs.SetString("TFire_NickName", GameServer.PlayerName);
        StartServer(serverData);
        // Each fight starts the game anew and stops at the first counted headshot. At one crit in
        // ten, 100 misses in a row would happen about 0.003% of the time.
        for (int fight = 1; ; fight++)
        {
            StartGame();
            FirstKill();
            if (ActiveLimitMag.Instance.Load() > 0) break;
            Assert.True(fight < 100, "no head shot in 100 fights");
        }
    }

    [Fact]
    public void TimedChallengeCountsAHeadshotKillAndUploadsIt()
    {
        FightUntilAHeadshot();
        // Exactly 1, because the loop stops at the first headshot.
        Assert.Equal(1, (int)ActiveLimitMag.Instance.Load());

        // The score is uploaded when the centre opens in this new session.
        StartGame();
        OpenEvents();
        RunUntil(() => server.Ranked(5).Any(r => r.name == GameServer.PlayerName));

        Assert.Equal(1, server.Ranked(5).Single(r => r.name == GameServer.PlayerName).score);
        Assert.Equal("爆头挑战排行", Text("LimitChallengeInfo/Title/lblRankTitle"));
        Assert.Equal("1/5", Player.Find(UI + "LimitChallengeInfo/RewardInfo/RewardView/RewardGrid/RewardItem[1]/lblNum").GetComponent<UILabel>().text);
    }

    [Fact]
    public void AHeadshotBeforeTheEventCentreIsOpenedCountsTowardTheChallengesReward()
    {
        // The challenge's first reward at one headshot; the centre is first opened in a later session.
        FightUntilAHeadshot(data => data.Replace("\"target\": 5", "\"target\": 1"));
        int stones = ItemMgr.Instance.GetItemNum(3002);
        StartGame();
        OpenEvents();

        // The headshot from the earlier session must make the first reward claimable on the
        // centre's first opening.
        Click(UI + "LimitChallengeInfo/RewardInfo/RewardView/RewardGrid/RewardItem[1]/btnGet");
        RunUntil(() => ItemMgr.Instance.GetItemNum(3002) == stones + 2);
    }

    [Fact]
    public void CoolSummerAddsOneToAFewOfItsItemADeath()
    {
        Begin(false);
        for (int fight = 0; fight < 8; fight++)
        {
            int ices = ItemMgr.Instance.GetItemNum(2101);
            FirstKill();
            // Every fight adds 1 to 3 of item 2101.
            Assert.InRange(ItemMgr.Instance.GetItemNum(2101) - ices, 1, 3);
            StartGame();
        }
    }
}
