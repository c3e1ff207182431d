using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The battle modes beyond the story levels, reached from the main menu and fought with the battle screen's sticks:
/// endless waves (210301) from the endless screen, the boss challenge (180101) from the challenge select, escape
/// (160204) against the roster's bots from its lobby and its tutorial (160205), and the melee match's info; plus the
/// drops walked onto: a gun's swap prompt and the airdrops.
/// </summary>
public class ModeTests : GameTest
{
    const string Root = "Client/UI Root/";

    static List<Agent> Enemies() { return LevelSys.Instance.GetAllAliveNPC().ToList(); }

    static string Label(string path) { return GameObject.Find(Root + path).GetComponent<UILabel>().text; }

    static bool Shown(string path) { return GameObject.Find(Root + path) != null; }

    static void Turn(float dx) { Drag(Root + "Battle/RockerMove", dx, 0); }

    // From the main menu's endless button: the challenge select, the endless screen and its preparation screen's start.
    void StartEndless()
    {
        SavedPastTheStory();
        StartServer();
        StartGame();
        Click(Root + "MainMenu/Container/btn_endless");
        Click(Root + "ChallengeModeSelect/btnEndless");
        RunUntil(() => Shown("Endless"));
        Click(Root + "Endless/btnStart");
        Click(Root + "StoryCommon/btnStart");
        RunUntil(() => Shown("Battle/weapon"), 20f);
    }

    // The first wave comes unarmed from both sides: the hero turns onto the one on the right, then onto the other.
    static void WinTheFirstWave()
    {
        PlayUntil(() => Enemies().Count == 2);
        Turn(180);
        PlayUntil(() => Enemies().Count == 1);
        Turn(-360);
        PlayUntil(() => Enemies().Count == 0);
    }

    [Fact]
    public void EndlessWavesFollowEachOtherAndGivingUpAtTheHerosDeathShowsTheScoreAndUploadsIt()
    {
        StartEndless();
        Assert.Equal("3:00", Label("Battle/OtherEffect/waveBG/time"));
        WinTheFirstWave();

        // The second wave, armed, from both sides: the hero takes the one he faces; the other shoots him down.
        PlayUntil(() => Enemies().Count == 2);
        Assert.Equal("2", Label("Battle/OtherEffect/waveBG/wave"));
        PlayUntil(() => Shown("ClearanceFail"));
        Assert.Single(Enemies());
        Assert.Equal("剩余复活次数:2", Label("ClearanceFail/lblRelive"));
        Click(Root + "ClearanceFail/btn_back");
        RunUntil(() => Shown("LevelClearance") && Screen().Contains("上传成功"));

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
        StartEndless();
        Assert.Equal("1", Label("Battle/OtherEffect/waveBG/wave"));
        Assert.Equal("7", Label("Battle/OtherEffect/highest_score/Label"));
        Assert.Equal("0", Label("Battle/OtherEffect/last_score/Label"));
        PlayUntil(() => Enemies().Count == 2);
        Assert.Equal("2", Label("Battle/OtherEffect/left_enemys/Label"));

        // The armed waves after the first shoot him down.
        WinTheFirstWave();
        Assert.Equal("2", Label("Battle/OtherEffect/last_score/Label"));
        Agent hero = LevelSys.Instance.GetHero();
        for (int left = 2; left >= 0; left--)
        {
            PlayUntil(() => Shown("ClearanceFail"));
            Assert.Equal("剩余复活次数:" + left, Label("ClearanceFail/lblRelive"));
            Assert.False(hero.IsAlive);
            Click(Root + "ClearanceFail/btn_relive");
            Assert.True(hero.IsAlive);
            Assert.False(Shown("ClearanceFail"));
        }
        PlayUntil(() => !hero.IsAlive);
        Run(0.5f);
        Assert.False(Shown("ClearanceFail"));
        Assert.True(Shown("LevelClearance"));

        // The wave's time runs out later behind the clearance: the run is not won a second time.
        Run(181f);
        Assert.Equal(1, TaskMgr.Instance.GetTaskTypeDate((int)TaskTarget.ENDLESS_VICTORY));
    }

    // Past the last configured wave (3) its rows come again: the hero turns from side to side, relived at each fall,
    // and the fourth wave's count runs down from its two enemies, never below none.
    [Fact]
    public void TheEndlessCountOfAReplayedWaveRunsDownToNone()
    {
        StartEndless();
        var counts = new List<string>();
        Turn(180);
        for (float dx = -360; Label("Battle/OtherEffect/waveBG/wave") != "5"; dx = -dx)
        {
            if (Shown("ClearanceFail")) Click(Root + "ClearanceFail/btn_relive");
            Turn(dx);
            for (int i = 0; i < 30; i++)
            {
                Run(0.1f);
                if (Shown("ClearanceFail")) break;
                if (Label("Battle/OtherEffect/waveBG/wave") == "4") counts.Add(Label("Battle/OtherEffect/left_enemys/Label"));
            }
        }
        Assert.Equal("2", counts[0]);
        Assert.DoesNotContain(counts, c => int.Parse(c) < 0);
    }

    [Fact]
    public void TheEndlessTimerRunningOutEndsTheRunWithTheBestScoreKept()
    {
        PlayerPrefs.SetFloat(EndlessComp.KEY_HIGH_SCORE, 7);
        StartEndless();
        PlayUntil(() => Enemies().Count == 2);
        Turn(180);
        PlayUntil(() => Enemies().Count == 1);
        // The other, unarmed, stands aside till the time is up; by then the server is gone.
        server.Dispose();
        PlayUntil(() => Shown("LevelClearance"), 181f);

        Assert.Equal("本次积分：1", Label("LevelClearance/endlessTitle/score"));
        Assert.Equal(7f, PlayerPrefs.GetFloat(EndlessComp.KEY_HIGH_SCORE, 0));
        RunUntil(() => Screen().Contains("联网失败"));
    }

    [Fact]
    public void TheBossPickerStartsTheBossAtItsSavedDifficultyAndItsDeathRaisesIt()
    {
        SavedPastTheStory();
        PlayerPrefs.SetString("TFire_ChallengeData", "{\"Datas\":[{\"LevelID\":180101,\"Difficulty\":2}]}");
        StartServer();
        StartGame();
        Click(Root + "MainMenu/Container/btn_endless");
        Click(Root + "ChallengeModeSelect/btnBoss");
        Assert.Equal("首领挑战1 难度2", Label("BossChallenge/Grid/180101/Label"));

        Click(Root + "BossChallenge/Grid/180101");
        Run(1f);

        // The difficulty-2 boss: the hero's auto-fire takes it down while it shoots back.
        Agent boss = Enemies().Single();
        Assert.Equal(100121, boss.BlackBoard.ModelData.EAttr.id);
        PlayUntil(() => Label("Battle/NormalEffect/blood_item_boss/count") == "x4");   // the boss bar follows its health
        PlayUntil(() => Label("Battle/weapon/ammo").StartsWith("0/"), 20f);   // auto-fire empties the magazine, no idle reload
        PlayUntil(() => Shown("LevelClearance"), 90f);
        Run(0.5f);
        Assert.True(Shown("LevelClearance/win"));
        Assert.Contains("钻石 x20", Screen());   // the boss's drop
        Assert.Equal(3, LocalStorageMgr.Instance.GetLocalData<StorageChallengeDataModel>(GoodsFactory.Types.TFire_ChallengeData).GetLocalData(180101).Difficulty);
        Click(Root + "LevelClearance/btn_back");
        RunUntil(() => Shown("BossChallenge/Grid/180101"));
        Assert.Equal("首领挑战1 难度3", Label("BossChallenge/Grid/180101/Label"));
    }

    // The hardest boss at its first difficulty shoots the hero down before his auto-fire can take it: a fight lost.
    [Fact]
    public void ABossShootsBackAndItsFightIsLostByTheHerosDeath()
    {
        SavedPastTheStory();
        StartServer();
        StartGame();
        Click(Root + "MainMenu/Container/btn_endless");
        Click(Root + "ChallengeModeSelect/btnBoss");
        Click(Root + "BossChallenge/Grid/180104");
        Run(1f);
        Agent hero = LevelSys.Instance.GetHero();

        PlayUntil(() => Shown("LevelClearance"), 150f);
        Assert.False(hero.IsAlive);
        Assert.True(Enemies().Single().IsAlive);
        Assert.True(Shown("LevelClearance/lose"));
    }

    // A player past the story who hasn't had the escape tutorial: the mode select's escape starts it.
    void StartEscapeTutorial()
    {
        SavedPastTheStory();
        PlayerPrefs.DeleteKey("TFire_EscapeGuide");
        StartServer();
        StartGame();
        Click(Root + "MainMenu/Container/btn_challenge");
        Click(Root + "ModeArderSelect/btnEscape");
        RunUntil(() => Shown("Battle/weapon"), 30f);
    }

    // The escape lobby from the main menu, its start and the matching.
    void StartEscape()
    {
        StartInLobby("EscapeInfo");
        Click(Root + "StoryCommon/btnStart");
        RunUntil(() => Shown("Battle/weapon"), 30f);
    }

    // A bot that the hero's auto-fire takes down first: the one ahead of him (or one of two falling at once).
    static Agent FirstKill()
    {
        List<Agent> before = Enemies();
        PlayUntil(() => Enemies().Count < before.Count);
        return before.Except(Enemies()).First();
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

        // The hero's auto-fire takes down the bot ahead of him, which comes back 5 s later; the bots' fire kills the
        // hero (before or after), and the reborn screen names the killer's gun.
        List<Agent> bots = Enemies();
        Agent bot = null;
        float killed = 0, back = 0, fell = 0;
        PlayUntil(() =>
        {
            if (bot == null && Enemies().Count < bots.Count)
            {
                bot = bots.Except(Enemies()).Single();
                killed = Time.time;
                string name = LevelSys.Instance.GetPlayMode().GetComponent<EscapeEnemyComp>(ModeComponentType.COMP_ESCAPE_ENEMY).GetMatchData(bot).name;
                Assert.Contains("victim: [FF0000]" + name + "[-]", Screen());
            }
            if (bot != null && back == 0 && bot.IsAlive) back = Time.time;
            if (fell == 0 && Shown("PVPReborn"))
            {
                fell = Time.time;
                Assert.Equal("5", Label("PVPReborn/lblTime"));
                Assert.Contains(Label("PVPReborn/lblGunName"), Enemies().Select(a => DataCenter.Instance.WeaponConfigDB[(int)a.BlackBoard.GunData.WeaponID].weaponName));
            }
            return back > 0 && fell > 0;
        });
        Assert.InRange(back - killed, 5f, 5.1f);
        // Back after the reborn countdown (a bot's fire may take him down again as he comes back).
        PlayUntil(() => hero.IsAlive && !Shown("PVPReborn"), 20f);
        Assert.True(Time.time - fell >= 5f);
    }

    // With auto-fire off, the bots shoot the hero down three times: the match is lost, and counts for no task and no
    // level won; the result shows the place without task rows.
    [Fact]
    public void ALostEscapeCountsAsNoVictory()
    {
        StartEscape();
        Click(Root + "Battle/view_option");
        PlayUntil(() => Shown("LevelClearance"), 300f);
        Assert.True(Shown("LevelClearance/lose"));
        Assert.False(Shown("LevelClearance/task"));
        Assert.StartsWith("第", Label("LevelClearance/rank"));
        foreach (TaskTarget target in new[] { TaskTarget.ESCAPE_VICTORY, TaskTarget.BATTLE_VICTORY, TaskTarget.DAILY_VICTORY })
            Assert.Equal(0, TaskMgr.Instance.GetTaskTypeDate((int)target));
        Assert.False(LevelPatternMgr.Instance.IslevelSuccess(160204));
    }

    // The tutorial's bandits can't kill the hero: left standing among them, he is worn down to 1 hp and no further.
    [Fact]
    public void TheEscapeTutorialsBanditsCannotKillTheHero()
    {
        StartEscapeTutorial();
        Agent hero = LevelSys.Instance.GetHero();
        Turn(-90);
        PlayUntil(() => hero.BlackBoard.Health <= 1, 120f);
        Run(10f);
        Assert.True(hero.IsAlive);
        Assert.Equal("1/520", Label("Battle/player_status/hp"));
    }

    // The tutorial's guide brings a bandit when the hero turns, and the last three once he has shot it; he turns onto
    // each of them in turn.
    [Fact]
    public void TheEscapeTutorialSpawnsItsBanditsOnTheGuidesStepsAndEndsAtTheFourthKill()
    {
        StartEscapeTutorial();
        Assert.Empty(Enemies());
        Player.Drag(Touched(Root + "Battle/RockerMove"), new Vector2(-90, 0));
        PlayUntil(() => Enemies().Count > 0);
        Assert.Single(Enemies());
        PlayUntil(() => Enemies().Count == 3);

        for (int left = 2; left >= 0; left--)
        {
            Turn(180);
            PlayUntil(() => Enemies().Count == left);
        }
        Run(0.5f);

        Assert.Contains("win\n      rank: 第1名", Screen());
        Assert.True(CVar.GetSafeCvar("EnableAutoFire", false).Boolean);
    }

    // The airdrop lying in the field, once it has landed.
    static Transform Airdrop()
    {
        foreach (ItemDrop drop in BattleDropMgr.Ins.UsePonl.GetComponentsInChildren<ItemDrop>())
            if (drop.data.isExercise && drop.data.m_thisObj.position == drop.data.endPos) return drop.transform;
        return null;
    }

    // Walks the hero onto a drop till it is taken; shot down on the way, he is back at his spawn point after the reborn
    // screen and walks there again.
    static void WalkOnto(Transform drop, System.Func<bool> taken)
    {
        Agent hero = LevelSys.Instance.GetHero();
        for (int lives = 3; !taken(); lives--)
        {
            Assert.True(lives > 0, "shot down on each walk");
            PlayUntil(() => hero.IsAlive && !Shown("PVPReborn"), 20f);
            WalkTo(drop.position);
            PlayUntil(() => taken() || !hero.IsAlive, 25f);
        }
    }

    static string Airdrops() { return Label("Battle/OtherEffect/waveBG/time"); }

    [Fact]
    public void AGunWalkedOntoInEscapeOffersTheSwapAndTheChangeButtonTakesIt()
    {
        StartEscape();
        Agent hero = LevelSys.Instance.GetHero();
        Vector3 fell = FirstKill().Position;
        ItemDrop drop = BattleDropMgr.Ins.UsePonl.GetComponentsInChildren<ItemDrop>().Single(d => d.transform.position == fell + Vector3.up * 0.5f);
        int gunId = (int)drop.data.m_Attribute.GoodsID;

        WalkOnto(drop.transform, () => !drop.gameObject.activeSelf && Shown("MasterWeapon"));

        WeaponConfig offered = DataCenter.Instance.WeaponConfigDB[gunId / 1000];
        Assert.EndsWith(offered.weaponName, Label("MasterWeapon/Escape/PickWeaponInfo/TNmae"));
        Assert.EndsWith("加特林", Label("MasterWeapon/Escape/MyWeaponInfo/TNmae"));
        Click(Root + "MasterWeapon/btnChange");

        Assert.False(Shown("MasterWeapon"));
        Assert.Equal(gunId / 1000, (int)hero.BlackBoard.GunData.WeaponID);
        Assert.Equal(gunId / 1000, (int)hero.WeaponComponent.CurrentWeapon);
        Assert.Equal(offered.weaponName, Label("Battle/weapon/name"));
    }

    // The tutorial's airdrop lands after its first bandit; the hero walks to it and holds it.
    [Fact]
    public void InTheEscapeTutorialTheHeroWalksToTheAirdropAndHoldsIt()
    {
        StartEscapeTutorial();
        Turn(-90);
        PlayUntil(() => Airdrop() != null);
        Assert.Equal("所持空投:0/3", Airdrops());

        WalkTo(Airdrop().position);
        PlayUntil(() => Airdrops() == "所持空投:1/3", 5f);
        Assert.Null(Airdrop());
    }

    // The hero walks out of the bots' sight (30) beyond the roster's edge and waits for the airdrop (a minute in), then
    // walks to it.
    [Fact]
    public void InAnEscapeMatchTheHeroWalksToTheAirdropAndHoldsIt()
    {
        StartEscape();
        Vector3 p = LevelSys.Instance.GetHero().Position;
        WalkTo(p.x != 0 ? new Vector3(Mathf.Sign(p.x) * 65, 0, p.z) : Mathf.Abs(p.z) == 30 ? new Vector3(0, 0, Mathf.Sign(p.z) * 65) : new Vector3(65, 0, p.z));
        // The plane comes in at its height of 30, its range (200) away across the drop point.
        PlayUntil(() => GameObject.Find("Aaircraft") != null, 90f);
        Vector3 plane = GameObject.Find("Aaircraft").transform.position;
        Assert.Equal(200f, new Vector2(plane.x, plane.z).magnitude, 0);
        PlayUntil(() => Airdrop() != null, 90f);
        Assert.Equal("所持空投:0/3", Airdrops());

        WalkOnto(Airdrop(), () => Airdrops() == "所持空投:1/3");
    }

    // The melee bots all fire at the hero, whose fall ends the match before anyone else falls: while it runs, the info
    // lists each fighter of the roster with no kill and no death yet, the hero's row marked.
    [Fact]
    public void TappingTheMeleeMatchInfoListsEachFightersKillsAndDeathsAndTheMaskClosesIt()
    {
        StartInLobby("MeleeInfo");
        Click(Root + "PVPLevel/gButtonCon/btnTen");
        Click(Root + "StoryCommon/btnStart");
        RunUntil(() => Shown("PVPBattle/MatchInfo"), 30f);

        Click(Root + "PVPBattle/MatchInfo");
        Assert.Equal("9", Label("MeleeMatchInfo/lblTargetNum"));
        List<MatchPlayer> roster = MatchDataMgr.Instance.GetMatchDataList();
        UIMatchInfoItem[] rows = GameObject.Find(Root + "MeleeMatchInfo/Grid").GetComponentsInChildren<UIMatchInfoItem>();
        Assert.Equal(roster.Select(p => (p.isOwn ? "*" : "") + p.name + " 0/0"),
            rows.Select(r => (r.sprOwn.enabled ? "*" : "") + r.lblName.text + " " + r.lblKill.text + "/" + r.lblDeath.text));

        Click(Root + "MeleeMatchInfo/sprMask");
        Assert.False(Shown("MeleeMatchInfo"));
        Assert.True(Shown("PVPBattle/MatchInfo"));
    }
}
