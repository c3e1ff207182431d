/*
 * Drives the main menu through clicks and checks where each button leads and what it grants. Most
 * tests start the local game server, launch the game, click menu paths and wait for screens by
 * their scene paths. StartWithStoryWon seeds a finished-story save that PlayUntilClearance then
 * plays through a full battle. FakeServer stands in for the game server's HTTP endpoint for a
 * single exchange. The tests that use it point the client's URL at the fake server and point it
 * back at the real one afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ProtoBuf;
using tf;
using UnityEngine;
using Xunit;

/// <summary>
/// The main menu and the hall's routing, driven as the Player drives them.
/// </summary>
public class HallTests : GameTest
{
    const string Menu = "Client/UI Root/MainMenu/";

    static bool Shown(string path) { return GameObject.Find(path) != null; }

    static string Label(string path) { return GameObject.Find(path).GetComponent<UILabel>().text; }

    [Fact]
    public void StartEndsOnTheMainMenuWithGoldAndDiamonds()
    {
        StartServer();
        StartGame();
        // The currency is added in the running session. The second StartGame then relaunches, so
        // the amounts asserted below must survive the restart.
        CurrencyMgr.Instance.AddGold(1500);
        CurrencyMgr.Instance.AddDiamond(30);
        StartGame();
        string screen = Screen();
        Assert.Contains("    MainMenu\n", screen);
        Assert.Contains("lblGold: 1500", screen);
        Assert.Contains("lblDiamond: 30", screen);
    }

    [Theory]
    [InlineData("base/btn_shop", "Shop")]
    [InlineData("btn_setting", "MainSetting")]
    [InlineData("base/btn_task", "Jobs")]
    [InlineData("base/btn_role", "Role")]
    public void MenuButtonOpensItsScreenWhoseReturnShowsTheMenu(string button, string view)
    {
        StartServer();
        StartGame();
        // Menu plus button gives the full path, for example "Client/UI
        // Root/MainMenu/base/btn_shop" for the Shop case.
        Click(Menu + button);
        Assert.True(Shown("Client/UI Root/" + view));
        Click("Client/UI Root/" + view + "/btnReturn");
        Assert.False(Shown("Client/UI Root/" + view));
        // The shop button being found again shows that the return restored the menu itself and not
        // just closed the view.
        Assert.True(Shown(Menu + "base/btn_shop"));
    }

    [Fact]
    public void EquipmentButtonOpensTheGambleOfTheServersEquipmentEvent()
    {
        StartServer();
        StartGame();
        Click(Menu + "base/btn_equipment");
        // This screen waits on a server reply, so the test polls with RunUntil instead of
        // asserting right after the click.
        RunUntil(() => Shown("Client/UI Root/Gamble"));
        Click("Client/UI Root/Gamble/btnReturn");
        Assert.True(Shown(Menu + "base/btn_shop"));
    }

    [Fact]
    public void GiftPackPurchaseIsRefusedUnpaidAndGrantsNothing()
    {
        StartServer();
        StartGame();
        var results = new List<bool>();
        Messenger.AddListener<int, bool>("MSG_BUY_CALLBACK", (id, ok) => results.Add(ok));
        // These counts are taken before the click, so the asserts below compare against the state
        // the player had before buying.
        int guns = GunMgr.Instance.GetAllGunByType().Count, gold = (int)CurrencyMgr.Instance.Gold, diamonds = (int)CurrencyMgr.Instance.Diamond;
        Click(Menu + "GiftGrid_3/btnNewGift");
        // The newest payment request is the last entry, so it is the one this click made.
        Assert.Equal((int)GameGoodsID.FirstPayGift, ChannelSdk.Payment.Requests[ChannelSdk.Payment.Requests.Count - 1]);
        // Exactly one callback arrives, and it reports failure.
        Assert.Equal(new[] { false }, results);
        Assert.Equal(gold, (int)CurrencyMgr.Instance.Gold);
        Assert.Equal(diamonds, (int)CurrencyMgr.Instance.Diamond);
        Assert.Equal(guns, GunMgr.Instance.GetAllGunByType().Count);
        Assert.True(Shown(Menu + "GiftGrid_3/btnNewGift"));
    }

    [Fact]
    public void NewcomerGiftIsClaimedThenCountsDownAndPreviewsTheNext()
    {
        StartServer();
        StartGame();
        Click(Menu + "GiftGrid/btnNewComer");
        RunUntil(() => Shown("Client/UI Root/Reward"));
        Assert.Equal("恭喜获得", Label("Client/UI Root/Reward/lblTitle"));
        // The starting gold is not set here, so "1000" and "20" are what the first claim leaves on
        // the labels.
        Assert.Equal("1000", Label(Menu + "Top/lblGold"));
        Assert.Equal("20", Label(Menu + "Top/lblDiamond"));
        Assert.StartsWith("00:", Label(Menu + "GiftGrid/btnNewComer/lblRemainTime"));
        Assert.True(server.NoviceClaims.ContainsKey(1));
        Click("Client/UI Root/Reward/btnClose");

        Click(Menu + "GiftGrid/btnNewComer");
        RunUntil(() => Shown("Client/UI Root/Reward"));
        Assert.Equal("奖励预览", Label("Client/UI Root/Reward/lblTitle"));
        string remain = Label(Menu + "GiftGrid/btnNewComer/lblRemainTime");
        // Ordinal comparison works on the fixed-width HH:MM:SS text. For example "00:09:42"
        // passes, while "00:08:59" and "00:10:01" fail.
        Assert.True(string.CompareOrdinal(remain, "00:09:00") > 0 && string.CompareOrdinal(remain, "00:10:00") <= 0, remain);
        Assert.Equal(1000, (int)CurrencyMgr.Instance.Gold);
        Assert.False(server.NoviceClaims.ContainsKey(2));
        Assert.Equal("2", (string)LocalStorageMgr.Instance.GetLocalData<StorageModel>(GoodsFactory.Types.TFire_NewComerGetTimes).SaveValue);
    }

    [Fact]
    public void ANewPlayerEnteringEndlessIsOfferedAFreeServerNameAndKeepsIt()
    {
        StartServer();
        StartGame();
        // A broadcast victory on 110105 stands in for winning the story up to it, which opens the
        // endless entry.
        Messenger.Broadcast<LevelType, int>("MSG_BATTLE_VICTORY", LevelType.Level_Normal_Type, 110105);
        Click(Menu + "Container/btn_endless");
        RunUntil(() => Shown("Client/UI Root/ChangeName"));
        string name = GameObject.Find("Client/UI Root/ChangeName/iptName").GetComponent<UIInput>().value;
        Assert.Contains(name, new[] { "冷锋", "铁狼", "夜枭", "赤焰" });
        // The name is read before confirming, so the check below proves the offered name became
        // the nickname.
        Click("Client/UI Root/ChangeName/btnOk");
        Assert.Equal(name, UserMgr.Instance.GetNickName());
        Click(Menu + "Container/btn_endless");
        Assert.True(Shown("Client/UI Root/ChallengeModeSelect"));
    }

    // A named player's save with the story won, as the player would have left it.
    void StartWithStoryWon()
    {
        // These keys are written before StartGame so the launch loads them as the player's saved
        // state.
        PlayerPrefs.SetString("TFire_LevelPattern", "110101,110102,110103,110104,110105,110201,110202,110203,110204,110205");
        PlayerPrefs.SetString("TFire_NickName", GameServer.PlayerName);
        PlayerPrefs.SetString("TFire_PVPGuide", "false");
        StartGame();
    }

    // From the main menu the player clicks through to a level's preparation screen and starts it; standing still,
    // he plays it until the clearance's button shows.
    static void PlayUntilClearance(string route, string leave)
    {
        // The route has a leading prefix added, and " StoryCommon/btnStart" is appended before the
        // split. For example "MainMenu/Container/btn_endless ChallengeModeSelect/btnEndless
        // Endless/btnStart" yields four clicks, the last one on the preparation screen's start.
        foreach (string button in (route + " StoryCommon/btnStart").Split(' '))
        {
            // Each screen opens asynchronously, so every click first waits until its button
            // exists.
            RunUntil(() => Shown("Client/UI Root/" + button));
            Click("Client/UI Root/" + button);
        }
        // The level loads its own scene, so up to 30 seconds are allowed before play begins.
        RunUntil(() => LevelSys.Instance.IsActive(), 30f);
        PlayUntil(() => Shown("Client/UI Root/" + leave), 400f);
    }

    // The story's and the boss's returns are their levels' tests'.
    [Theory]
    [InlineData("MainMenu/Container/btn_endless ChallengeModeSelect/btnEndless Endless/btnStart", "LevelClearance/btn_back", "Endless")]
    [InlineData("MainMenu/Container/btn_challenge ModeArderSelect/btnTreasure Arder/btnStart", "LevelClearance/btn_back", "Arder")]
    [InlineData("MainMenu/Container/btn_endless ChallengeModeSelect/btnBking", "MeleeClearance/btnReturn", "MainMenu")]
    public void AfterABattleTheClearancesReturnOpensTheMenuOfTheModePlayed(string route, string leave, string view)
    {
        StartServer();
        StartWithStoryWon();
        PlayUntilClearance(route, leave);
        Click("Client/UI Root/" + leave);
        RunUntil(() => Shown("Client/UI Root/" + view));
        // The extra half second lets pop-ups opened after the menu appear before the screens are
        // counted.
        Run(0.5f);
        // The guide and the menu's red packet pop-up may lie over the screen; they are no screens of their own.
        Assert.Single(GameObject.Find("Client/UI Root").GetComponentsInChildren<UIBase>(), ui => !(ui is UIGuide || ui is UISignInDrawInfo));
    }

    [Fact]
    public void ChallengeButtonLockAnimationAndClickFollowTheTreasureMode()
    {
        StartServer();
        StartGame();
        // The victory is recorded and then the game relaunches, so the menu is built from a save
        // that already has 110202 won.
        Messenger.Broadcast<LevelType, int>("MSG_BATTLE_VICTORY", LevelType.Level_Normal_Type, 110202);
        StartGame();
        Assert.False(Shown(Menu + "Container/btn_challenge/lock"));
        Assert.True(Shown(Menu + "Container/btn_challenge/anim"));
        Click(Menu + "Container/btn_challenge");
        Assert.True(Shown("Client/UI Root/ModeArderSelect"));
    }

    // A server whose replies are the given messages, or a body that does not decode for any other command.
    sealed class FakeServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        public readonly Dictionary<CSCmdType, object> Replies = new Dictionary<CSCmdType, object>();

        public FakeServer()
        {
            // Binding a TcpListener to port 0 makes the OS pick a free port. The listener is
            // stopped right away so HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    // Requests are served one at a time until Dispose closes the listener.
                    // GetContext then throws, and the empty catch ends the thread.
                    while (true)
                    {
                        HttpListenerContext ctx = listener.GetContext();
                        // The request's X-Cmd header must hold an integer command number, or
                        // int.Parse throws and the loop stops.
                        var cmd = (CSCmdType)int.Parse(ctx.Request.Headers["X-Cmd"]);
                        var body = new MemoryStream();
                        // Only commands entered in Replies get a serialized message. Every other
                        // command gets the one-byte body.
                        if (Replies.TryGetValue(cmd, out object reply)) Serializer.NonGeneric.Serialize(body, reply);
                        else body.WriteByte(0x08);
                        // The reply's command is the request's plus one. For example, a request
                        // carrying 5 is answered as 6.
                        ctx.Response.Headers["X-Cmd"] = ((int)cmd + 1).ToString();
                        ctx.Response.OutputStream.Write(body.ToArray(), 0, (int)body.Length);
                        ctx.Response.Close();
                        // The count goes up only after the response is closed, so a test that sees
                        // Answered above zero knows the reply has been sent.
                        Answered++;
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
        }

        public string Url { get; }

        public int Answered { get; private set; }

        public void Dispose() { listener.Close(); }
    }

    [Fact]
    public void AnUndecodableNewcomerReplyIsDroppedAndTheNextClaimGrantsOnce()
    {
        StartServer();
        StartGame();
        using (var fake = new FakeServer())
        {
            Net.HttpHelper.HH.Url = fake.Url;
            Click(Menu + "GiftGrid/btnNewComer");
            RunUntil(() => fake.Answered > 0);
            // The sleep and short Run give the client time to receive and handle the undecodable
            // reply before the fake server is disposed.
            Thread.Sleep(300);
            Run(0.1f);
        }
        // The client is pointed back at the real server's port so the second claim goes through
        // normally.
        Net.HttpHelper.HH.Url = "http://127.0.0.1:" + server.Port + "/";
        Click(Menu + "GiftGrid/btnNewComer");
        RunUntil(() => Shown("Client/UI Root/Reward"));
        Run(0.5f);
        // The gold is 1000 and not more, so the dropped reply granted nothing and the second claim
        // granted once.
        Assert.Equal(1000, (int)CurrencyMgr.Instance.Gold);
    }

    [Fact]
    public void AnUndecodableMeleeBoxReplyAfterAMeleeBattleShowsTheMainMenu()
    {
        StartServer();
        StartWithStoryWon();
        PlayUntilClearance("MainMenu/Container/btn_relax PVPSelectMode/btnMelee", "MeleeClearance/btnReturn");
        using (var fake = new FakeServer())
        {
            // The replies are registered before the URL is switched, because the listener thread
            // reads Replies as soon as requests arrive. Any command left out gets the undecodable
            // body.
            fake.Replies[CSCmdType.CS_GET_ACTIVEINFO_REQ] = new CSGetActiveInfoRes { active_type = 2 };
            fake.Replies[CSCmdType.CS_QUERY_MYRANK_REQ] = new CSQueryMyRankRes();
            Net.HttpHelper.HH.Url = fake.Url;
            Click("Client/UI Root/MeleeClearance/btnReturn");
            RunUntil(() => Shown("Client/UI Root/MainMenu"));
        }
    }
}
