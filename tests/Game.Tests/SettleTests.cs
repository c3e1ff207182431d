using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Matches and runs settle as they are played: a PVP-type match ends on its clearance, its result is stored and
/// reaches the server's ranking that the lobby shows; the ranked event's reward is claimed from the main menu.
/// </summary>
public class SettleTests : GameTest
{
    const string Root = "Client/UI Root/";

    static bool Shown(string path) { return GameObject.Find(Root + path) != null; }

    static string Text(string path) { return GameObject.Find(Root + path).GetComponent<UILabel>().text; }


    static StorageAthleticsData Record(StorageAthleticsModel.AthleticsMode mode)
    {
        return LocalStorageMgr.Instance.GetLocalData<StorageAthleticsModel>(GoodsFactory.Types.TFire_Athletics).GetLocalData(mode);
    }

    // From the lobby: the first map, start, and the match fought until its clearance (within the level's time): the
    // hero turns onto the fighters on his right, his auto-fire takes them on and their fire takes him on.
    void PlayMatch()
    {
        Click(Root + "PVPLevel/gButtonCon/btnTen");
        Click(Root + "StoryCommon/btnStart");
        RunUntil(() => Shown("Battle"), 30f);
        Drag(Root + "Battle/RockerMove", 180, 0);
        float end = Time.time + LevelSys.Instance.GetCurLevelAttr().lifeTimeInS + 1;
        RunUntil(() => Shown("MeleeClearance") || Time.time > end, 30f);
        Assert.True(Shown("MeleeClearance"));
    }

    [Fact]
    public void ARankedMatchEndsOnItsClearanceAndItsScoreGivesTheLobbyItsNewGrade()
    {
        // A save whose last ranked score never reached the server.
        PlayerPrefs.SetString("TFire_Athletics", "{\"Datas\":[{\"Mode\":0,\"HistoryHighestScore\":1960,\"Score\":1960}]}");
        StartInLobby("ECSInfo");
        Assert.Equal("铂金", Text("ECSInfo/RightTop/lblScoreName"));
        Assert.Equal("0", Text("ECSInfo/Achievement/lblBattleNum"));
        PlayMatch();

        StorageAthleticsData record = Record(StorageAthleticsModel.AthleticsMode.ScoreMode);
        Assert.Equal(1, record.TotalBattle);
        Click(Root + "MeleeClearance/btnReturn");
        RunUntil(() => Shown("ECSInfo"), 30f);
        Assert.Equal(record.Score.ToString(), Text("ECSInfo/RightTop/Score/lblNum"));
        Assert.Equal("钻石", Text("ECSInfo/RightTop/lblScoreName"));
        Assert.Equal("1", Text("ECSInfo/Achievement/lblBattleNum"));
    }

    [Fact]
    public void ARobotMatchEndsOnItsClearanceWithItsRecordRaised()
    {
        StartInLobby("RobotInfo");
        PlayMatch();

        Assert.Equal(1, Record(StorageAthleticsModel.AthleticsMode.TeamMode).TotalBattle);
        Assert.Equal(10, Enumerable.Range(1, 10).Count(i => Shown("MeleeClearance/Team/Grid/Item" + i)));
    }

    // The melee bots fight each other and the hero, who turns onto those on his right, then onto those on his left,
    // until the match ends: his row on the clearance gives his kills, which the lobby's and the ranking's figures take
    // up with the fight.
    [Fact]
    public void AMeleeMatchEndsOnTheMeleeClearanceWithEachFightersKillsAndChangesTheLobbysAndTheRankingsFigures()
    {
        StartInLobby("MeleeInfo");
        Assert.Equal("0", Text("MeleeInfo/Achievement/lblVictory"));
        Click(Root + "PVPLevel/gButtonCon/btnTen");
        Click(Root + "StoryCommon/btnStart");
        RunUntil(() => Shown("Battle"), 30f);
        FightToTheMeleeClearance();

        string own = Screen().Split("sprOwn\n")[1];
        string[] killInfo = own.Substring(own.IndexOf("lblKillInfo: ") + 13).Split('\n')[0].Split('/');
        int kills = int.Parse(killInfo[0]);
        Assert.True(kills > 0, "the hero took no fighter down");
        Assert.Equal(kills, Record(StorageAthleticsModel.AthleticsMode.MeleeMode).TotalKill);
        Click(Root + "MeleeClearance/btnReturn");
        RunUntil(() => Shown("MeleeInfo"), 30f);
        Assert.Equal("1", Text("MeleeInfo/Achievement/lblVictory"));   // the lobby's victory label counts fights
        Assert.Equal((12 + kills).ToString(), Text("MeleeInfo/Achievement/lblKill"));
        Click(Root + "MeleeInfo/btnRank");
        RunUntil(() => Shown("MeleeRank"));
        Assert.Equal((12 + kills).ToString(), Text("MeleeRank/MyRank/lblScore"));
        Assert.Equal("1", Text("MeleeRank/MyRank/lblFightNum"));
    }

    [Fact]
    public void TheMatchingSlotOfThePlayerShowsTheLobbysGrade()
    {
        StartInLobby("ECSInfo");
        Click(Root + "StoryCommon/btnStart");
        RunUntil(() => Shown("Matching"));

        Assert.Equal(Text("ECSInfo/RightTop/lblScoreName"), Text("Matching/Grid/Item0/lblGrade"));
    }

    [Fact]
    public void TheLevelActionOpensTheEndedRankingsRewardWhichIsClaimedOnce()
    {
        StartServer(data => data.Replace("\"rankEnd\": 9,", "\"rankEnd\": -1,"));
        PlayerPrefs.SetString("TFire_LevelPattern", "110204");
        PlayerPrefs.SetString("TFire_NickName", GameServer.PlayerName);
        PlayerPrefs.SetString("TFire_PVPGuide", "false");
        StartGame();
        Click(Root + "MainMenu/Container/btn_relax");
        RunUntil(() => Shown("PVPSelectMode"));
        Click(Root + "PVPSelectMode/btnReturn");
        Click(Root + "MainMenu/LevelGift/levelAction");
        RunUntil(() => Shown("PVPActiveReward"));

        Assert.Equal("第3名", Text("PVPActiveReward/lblRank"));
        Assert.StartsWith("恭喜你在" + System.DateTime.Now.AddDays(-5).ToString("yyyy/MM/dd") + "-", Text("PVPActiveReward/lblTitle"));
        int gold = CurrencyMgr.Instance.Gold;
        Click(Root + "PVPActiveReward/HaveReward/btnGet");
        Assert.Equal(gold + 3000, CurrencyMgr.Instance.Gold);
        Assert.True(Shown("PVPActiveReward/HaveReward/btnFinish"));

        Click(Root + "PVPActiveReward/btnClose");
        Click(Root + "MainMenu/LevelGift/levelAction");
        RunUntil(() => Shown("Tip"));
        Assert.False(Shown("PVPActiveReward"));
        Assert.Equal(gold + 3000, CurrencyMgr.Instance.Gold);
    }
}
