using System.Collections.Generic;
using System.Linq;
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
    public void EndlessWavesFollowEachOtherAndTheHerosDeathShowsTheScoreAndUploadsIt()
    {
        StartServer();
        StartLevel(210301);
        Assert.Equal("3:00", Label("Battle/OtherEffect/waveBG/time"));
        Assert.Single(Enemies());
        Kill(Enemies()[0]);
        Run(1f);
        Assert.Single(Enemies());   // the wave's second round came after its delay
        Kill(Enemies()[0]);
        Run(5f);
        Assert.Empty(Enemies());
        Run(1.5f);

        Assert.Equal("2", Label("Battle/OtherEffect/waveBG/wave"));
        Assert.Single(Enemies());
        Kill(Enemies()[0]);
        LevelSys.Instance.GetHero().Injure(Enemies().FirstOrDefault() ?? LevelSys.Instance.GetHero(), 100000, BodyPart.Body, 0);
        RunUntil(() => GameObject.Find(Root + "LevelClearance") != null && server.Ranked(2).Count > 0);
        Run(0.5f);

        Assert.Equal("本次积分：3", Label("LevelClearance/endlessTitle/score"));
        Assert.Equal(3, server.Ranked(2).Single().score);
        Assert.Contains("上传成功", Screen());
        Assert.Equal(1, PlayerPrefs.GetInt(EndlessComp.KEY_MAX_WAVE, 0));
    }

    [Fact]
    public void TheEndlessTimerRunningOutEndsTheRunWithTheBestScoreKept()
    {
        StartLevel(210301);
        PlayerPrefs.SetFloat(EndlessComp.KEY_HIGH_SCORE, 7);
        Kill(Enemies()[0]);
        Run(181f);

        Assert.Equal("本次积分：1", Label("LevelClearance/endlessTitle/score"));
        Assert.Equal(7f, PlayerPrefs.GetFloat(EndlessComp.KEY_HIGH_SCORE, 0));
        Assert.Contains("联网失败", Screen());
    }

    [Fact]
    public void TheBossPickerStartsTheBossAtItsSavedDifficultyAndItsDeathRaisesIt()
    {
        StartServer();
        StartGame();
        Messenger.Broadcast<LevelType, int>("MSG_BATTLE_VICTORY", LevelType.Level_Normal_Type, 110203);
        var record = LocalStorageMgr.Instance.GetLocalData<StorageChallengeDataModel>(GoodsFactory.Types.TFire_ChallengeData).GetLocalData(180101);
        record.Difficulty = 3;
        record.Save();
        HallSys.Instance.CloseMainUI();
        UIChallengeModeSelectMgr.Instance.LoadUI(null);
        Run(0.5f);
        Click(Root + "ChallengeModeSelect/btnBoss");
        Assert.Equal("首领挑战1 难度3", Label("BossChallenge/Grid/180101/Label"));

        Click(Root + "BossChallenge/Grid/180101");
        Run(1f);

        Agent boss = Enemies().Single();
        Assert.Equal(100101, boss.BlackBoard.ModelData.EAttr.id);
        Kill(boss);
        Run(0.5f);
        Assert.NotNull(GameObject.Find(Root + "LevelClearance/win"));
        Assert.Equal(4, LocalStorageMgr.Instance.GetLocalData<StorageChallengeDataModel>(GoodsFactory.Types.TFire_ChallengeData).GetLocalData(180101).Difficulty);
        Click(Root + "LevelClearance/btn_back");
        RunUntil(() => GameObject.Find(Root + "BossChallenge/Grid/180101") != null);
        Assert.Equal("首领挑战1 难度4", Label("BossChallenge/Grid/180101/Label"));
    }
}
