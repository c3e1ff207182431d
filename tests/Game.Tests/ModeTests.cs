using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

/// <summary>
/// The battle modes beyond the story levels, played through the frame loop: endless waves (210301), the boss
/// challenge (180101) from the challenge picker, escape (160204) against the roster's bots, and the melee match's
/// settlement; plus the weapon-swap prompt.
/// </summary>
public class ModeTests : GameTest
{
    const string Root = "Client/UI Root/";

    static List<Agent> Enemies() { return LevelSys.Instance.GetAllAliveNPC().ToList(); }

    static void Kill(Agent victim, Agent by = null)
    {
        victim.Injure(by ?? LevelSys.Instance.GetHero(), 100000, BodyPart.Body, 1101);
        Run(0.2f);
    }

    static string Label(string path) { return GameObject.Find(Root + path).GetComponent<UILabel>().text; }

    void StartLevel(int levelId)
    {
        StartGame();
        LevelSys.Instance.GotoScene(levelId);
        Run(1f);
    }

    [Fact]
    public void EndlessWavesFollowEachOtherAndGivingUpAtTheHerosDeathShowsTheScoreAndUploadsIt()
    {
        StartServer();
        StartLevel(210301);
        Assert.Equal("3:00", Label("Battle/OtherEffect/waveBG/time"));
        Run(0.5f);
        Assert.Equal(2, Enemies().Count);   // the wave's second round follows after its delay
        foreach (Agent enemy in Enemies()) Kill(enemy);
        Run(5f);
        Assert.Empty(Enemies());
        Run(2f);

        Assert.Equal("2", Label("Battle/OtherEffect/waveBG/wave"));
        Assert.Equal(2, Enemies().Count);
        Kill(Enemies()[0]);
        LevelSys.Instance.GetHero().Injure(Enemies()[0], 100000, BodyPart.Body, 0);
        Run(0.5f);
        Assert.Equal("剩余复活次数:2", Label("ClearanceFail/lblRelive"));
        Click(Root + "ClearanceFail/btn_back");
        RunUntil(() => GameObject.Find(Root + "LevelClearance") != null && Screen().Contains("上传成功"));

        Assert.Equal("本次积分：3", Label("LevelClearance/endlessTitle/score"));
        Assert.Equal(3, server.Ranked(2).Single(r => r.name == GameServer.PlayerName).score);
        Assert.Equal(1, PlayerPrefs.GetInt(EndlessComp.KEY_MAX_WAVE, 0));
    }

    // Shot down by the waves' enemies, the hero is offered the relives of the common config (row 1: 3), one a fall;
    // the fall after the last ends the run.
    [Fact]
    public void AnEndlessRunShowsItsWaveAndScoresAndEachFallOffersTheConfigsRelivesLeft()
    {
        PlayerPrefs.SetFloat(EndlessComp.KEY_HIGH_SCORE, 7);
        StartLevel(210301);
        Assert.Equal("1", Label("Battle/OtherEffect/waveBG/wave"));
        Assert.Equal("2", Label("Battle/OtherEffect/left_enemys/Label"));
        Assert.Equal("7", Label("Battle/OtherEffect/highest_score/Label"));
        Assert.Equal("0", Label("Battle/OtherEffect/last_score/Label"));

        // The first wave comes unarmed from both sides: the hero turns onto the one on the right, then onto the
        // other; the armed waves after it shoot him down.
        Drag(Root + "Battle/RockerMove", 180, 0);
        RunUntil(() => Label("Battle/OtherEffect/last_score/Label") == "1", 30f);
        Drag(Root + "Battle/RockerMove", -360, 0);
        Agent hero = LevelSys.Instance.GetHero();
        for (int left = 2; left >= 0; left--)
        {
            RunUntil(() => GameObject.Find(Root + "ClearanceFail") != null, 60f);
            Assert.Equal("剩余复活次数:" + left, Label("ClearanceFail/lblRelive"));
            Assert.False(hero.IsAlive);
            Click(Root + "ClearanceFail/btn_relive");
            Assert.True(hero.IsAlive);
            Assert.Null(GameObject.Find(Root + "ClearanceFail"));
        }
        RunUntil(() => !hero.IsAlive, 60f);
        Run(0.5f);
        Assert.Null(GameObject.Find(Root + "ClearanceFail"));
        Assert.NotNull(GameObject.Find(Root + "LevelClearance"));
    }

    [Fact]
    public void TheEndlessTimerRunningOutEndsTheRunWithTheBestScoreKept()
    {
        StartLevel(210301);
        // The upload goes to a loopback port that nothing listens on.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Net.HttpHelper.HH.Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        PlayerPrefs.SetFloat(EndlessComp.KEY_HIGH_SCORE, 7);
        Run(0.5f);
        Kill(Enemies()[0]);
        Run(181f);

        Assert.Equal("本次积分：1", Label("LevelClearance/endlessTitle/score"));
        Assert.Equal(7f, PlayerPrefs.GetFloat(EndlessComp.KEY_HIGH_SCORE, 0));
        RunUntil(() => Screen().Contains("联网失败"));
    }

    [Fact]
    public void TheBossPickerStartsTheBossAtItsSavedDifficultyAndItsDeathRaisesIt()
    {
        StartServer();
        StartGame();
        Messenger.Broadcast<LevelType, int>("MSG_BATTLE_VICTORY", LevelType.Level_Normal_Type, 110203);
        var record = LocalStorageMgr.Instance.GetLocalData<StorageChallengeDataModel>(GoodsFactory.Types.TFire_ChallengeData).GetLocalData(180101);
        record.Difficulty = 2;
        record.Save();
        HallSys.Instance.CloseMainUI();
        UIChallengeModeSelectMgr.Instance.LoadUI(null);
        Run(0.5f);
        Click(Root + "ChallengeModeSelect/btnBoss");
        Assert.Equal("首领挑战1 难度2", Label("BossChallenge/Grid/180101/Label"));

        Click(Root + "BossChallenge/Grid/180101");
        Run(1f);

        // The difficulty-2 boss: the hero's auto-fire takes it down while it shoots back.
        Agent boss = Enemies().Single();
        Assert.Equal(100121, boss.BlackBoard.ModelData.EAttr.id);
        PlayUntil(() => Label("Battle/NormalEffect/blood_item_boss/count") == "x4");   // the boss bar follows its health
        PlayUntil(() => GameObject.Find(Root + "LevelClearance") != null, 90f);
        Run(0.5f);
        Assert.NotNull(GameObject.Find(Root + "LevelClearance/win"));
        Assert.Contains("钻石 x20", Screen());   // the boss's drop
        Assert.Equal(3, LocalStorageMgr.Instance.GetLocalData<StorageChallengeDataModel>(GoodsFactory.Types.TFire_ChallengeData).GetLocalData(180101).Difficulty);
        Click(Root + "LevelClearance/btn_back");
        RunUntil(() => GameObject.Find(Root + "BossChallenge/Grid/180101") != null);
        Assert.Equal("首领挑战1 难度3", Label("BossChallenge/Grid/180101/Label"));
    }
    void StartEscape()
    {
        StartGame();
        MatchDataMgr.Instance.EnterMatchRoom(MatchDataMgr.MatchType.Escape, 160204, () => LevelSys.Instance.GotoScene(160204));
        Run(1.5f);
    }

    [Fact]
    public void EscapePlacesTheRosterRespawnsTheFallenAndShowsTheRebornScreen()
    {
        StartEscape();
        Agent hero = LevelSys.Instance.GetHero();
        List<MatchPlayer> roster = MatchDataMgr.Instance.GetMatchDataList();
        List<Agent> fighters = Enemies();
        Assert.Equal(roster.Count - 1, fighters.Count);
        fighters.Add(hero);
        Assert.Equal(roster.Count, fighters.Select(a => a.Position).Distinct().Count());
        Assert.All(fighters, a => Assert.True(Mathf.Abs(a.Position.x) % 30 == 0 && Mathf.Abs(a.Position.z) % 10 == 0));

        Agent bot = fighters[0];
        string name = LevelSys.Instance.GetPlayMode().GetComponent<EscapeEnemyComp>(ModeComponentType.COMP_ESCAPE_ENEMY).GetMatchData(bot).name;
        Kill(bot);
        Assert.Contains("victim: [FF0000]" + name + "[-]", Screen());
        Assert.DoesNotContain(bot, Enemies());
        Run(5.5f);
        Assert.True(bot.IsAlive);
        Assert.Contains(bot, Enemies());

        // The bots' fire kills the hero; the reborn screen names the killer's gun.
        PlayUntil(() => GameObject.Find(Root + "PVPReborn") != null);
        Assert.Equal("5", Label("PVPReborn/lblTime"));
        Assert.Contains(Label("PVPReborn/lblGunName"), Enemies().Select(a => DataCenter.Instance.WeaponConfigDB[(int)a.BlackBoard.GunData.WeaponID].weaponName));
        Run(6f);
        Assert.True(hero.IsAlive);
        Assert.Null(GameObject.Find(Root + "PVPReborn"));
    }

    [Fact]
    public void TheEscapeTutorialSpawnsItsBanditsOnTheGuidesStepsAndEndsAtTheFourthKill()
    {
        StartLevel(160205);
        Assert.Empty(Enemies());
        Messenger.Broadcast<int, int>("MSG_GUIDE_END", 103, 1);
        Run(0.5f);
        Assert.Single(Enemies());
        Messenger.Broadcast<int, int>("MSG_GUIDE_END", 103, 8);
        Run(0.5f);
        Assert.Equal(4, Enemies().Count);

        foreach (Agent enemy in Enemies()) Kill(enemy);
        Run(0.5f);

        Assert.Contains("win\n      rank: 第1名", Screen());
        Assert.True(CVar.GetSafeCvar("EnableAutoFire", false).Boolean);
    }

    [Fact]
    public void AGunPickedUpInEscapeOffersTheSwapAndTheChangeButtonTakesIt()
    {
        StartEscape();
        Agent hero = LevelSys.Instance.GetHero();
        Kill(Enemies()[0]);
        ItemDrop drop = BattleDropMgr.Ins.UsePonl.transform.GetChild(0).GetComponent<ItemDrop>();
        int gunId = (int)drop.data.m_Attribute.GoodsID;

        drop.gameObject.SendMessage("OnTriggerEnter", hero.GetComponent<Collider>());
        Run(0.35f);

        Assert.Equal("4.6", Label("MasterWeapon/time/Label"));
        WeaponConfig offered = DataCenter.Instance.WeaponConfigDB[gunId / 1000];
        Assert.EndsWith(offered.weaponName, Label("MasterWeapon/Escape/PickWeaponInfo/TNmae"));
        Assert.EndsWith("加特林", Label("MasterWeapon/Escape/MyWeaponInfo/TNmae"));
        Click(Root + "MasterWeapon/btnChange");

        Assert.Null(GameObject.Find(Root + "MasterWeapon"));
        Assert.Equal(gunId / 1000, (int)hero.BlackBoard.GunData.WeaponID);
        Assert.Equal(gunId / 1000, (int)hero.WeaponComponent.CurrentWeapon);
        Assert.Equal(offered.weaponName, Label("Battle/weapon/name"));
    }

    void StartMelee()
    {
        StartServer();
        StartGame();
        bool uploaded = false, matched = false;
        Net.HttpHelper.HH.AddListener(tf.CSCmdType.UPLOAD_ROLE_RES, msg => uploaded = true);
        Net.HttpHelper.HH.SendMsg(tf.CSCmdType.UPLOAD_ROLE_REQ, new tf.UploadRoleReq { cheat_info = new tf.CheatInfo() }, true);
        RunUntil(() => uploaded);
        MatchDataMgr.Instance.EnterMatchRoom(MatchDataMgr.MatchType.Melee, 160201, () => matched = true);
        RunUntil(() => matched);
        LevelSys.Instance.GotoScene(160201);
        Run(1f);
    }

    [Fact]
    public void AMeleeMatchEndsOnTheMeleeClearanceWithEachFightersKillsAndRaisesTheBestScore()
    {
        StartMelee();
        int gold = CurrencyMgr.Instance.Gold;
        List<Agent> bots = Enemies();
        Assert.Equal(9, bots.Count);

        Kill(bots[0]);
        Kill(bots[1]);
        LevelSys.Instance.GetHero().Injure(bots[2], 100000, BodyPart.Body, 0);
        Run(0.5f);

        string screen = Screen();
        Assert.Contains("Item1\n            sprOwn\n            sprMVP\n            lblNickname: \n            lblLevel: Lv.1\n            lblKillInfo: 2/1\n            lblRank: 1", screen);
        Assert.Contains("lblKillInfo: 1/0\n            lblRank: 2", screen);
        Assert.Contains("content: 金币*4", screen);
        Assert.Equal(gold + 4, CurrencyMgr.Instance.Gold);
        StorageAthleticsData stats = MatchDataMgr.Instance.saveMatchData;
        Assert.Equal(4, (int)stats.HistoryHighestScore);
        Assert.Equal(2, (int)stats.TotalKill);
        Assert.Equal(1, (int)stats.TotalVictory);

        Click(Root + "MeleeClearance/btnReturn");
        Run(0.5f);
        Assert.Equal("Main", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Null(GameObject.Find(Root + "MeleeClearance"));
    }

    [Fact]
    public void TappingTheMeleeMatchInfoListsEachFightersKillsAndDeathsAndTheMaskClosesIt()
    {
        StartMelee();
        List<Agent> bots = Enemies();
        Kill(bots[0]);
        Kill(bots[1], bots[2]);

        Click(Root + "PVPBattle/MatchInfo");
        Assert.Equal("9", Label("MeleeMatchInfo/lblTargetNum"));
        List<MatchPlayer> roster = MatchDataMgr.Instance.GetMatchDataList();
        UIMatchInfoItem[] rows = GameObject.Find(Root + "MeleeMatchInfo/Grid").GetComponentsInChildren<UIMatchInfoItem>();
        PVPEnemyMgrComp mgr = LevelSys.Instance.GetPlayMode().GetComponent<PVPEnemyMgrComp>(ModeComponentType.COMP_ENEMYMGR);
        string Row(Agent a)
        {
            UIMatchInfoItem row = rows[roster.IndexOf(mgr.GetMatchData(a))];
            return (row.sprOwn.enabled ? "*" : "") + row.lblName.text + " " + row.lblKill.text + "/" + row.lblDeath.text;
        }
        Assert.Equal(roster.Count, rows.Length);
        Assert.Equal("* 1/0", Row(LevelSys.Instance.GetHero()));
        Assert.Equal(mgr.GetMatchData(bots[0]).name + " 0/1", Row(bots[0]));
        Assert.Equal(mgr.GetMatchData(bots[1]).name + " 0/1", Row(bots[1]));
        Assert.Equal(mgr.GetMatchData(bots[2]).name + " 1/0", Row(bots[2]));

        Click(Root + "MeleeMatchInfo/sprMask");
        Assert.Null(GameObject.Find(Root + "MeleeMatchInfo"));
        Assert.NotNull(GameObject.Find(Root + "PVPBattle/MatchInfo"));
    }
}
