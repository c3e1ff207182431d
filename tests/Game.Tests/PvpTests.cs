/*
 * Covers the PVP lobbies and the matching that leads from them into a level. Most tests open a
 * lobby with StartInLobby, pick a map and press start. They then check the match type and
 * MatchDataMgr's roster against the matching screen's rows. Finally StartsLevel waits for the
 * level's scene. SceneOf and GradeOf derive expected values from the same config tables the game
 * reads. The last two tests call EnterMatchRoom directly: one with a raised hero level and no
 * server, one with the server stopped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PvpTests : GameTest
{
    const string Root = "Client/UI Root/";

    /// <summary>
    /// Fails with the path when no active object is there, rather than with a null reference.
    /// </summary>
    static string Text(string path)
    {
        GameObject go = GameObject.Find(Root + path);
        Assert.True(go != null, "no active object " + path);
        return go.GetComponent<UILabel>().text;
    }

    static bool Shown(string path) { return GameObject.Find(Root + path) != null; }

    /// <summary>
    /// Maps a level id to its levelDataName in LevelAttrDB. It then loads LocalConfig/SubLevelData/
    /// plus that name as a LevelDataInfo and returns its scene name.
    /// </summary>
    static string SceneOf(int levelId)
    {
        return new DataEdit(0).Load<LevelDataInfo>("LocalConfig/SubLevelData/" + DataCenter.Instance.LevelAttrDB[levelId].levelDataName).SceneName;
    }

    /// <summary>
    /// Takes the last grade row whose range holds the score; pointUp of -1 means the row has no
    /// upper bound. When a score sits on the boundary shared by two rows, the later row wins.
    /// </summary>
    static string GradeOf(int score)
    {
        return DataCenter.Instance.PVPGradDB.GetAllList().Last(g => g.pointDown <= score && (g.pointUp == -1 || score <= g.pointUp)).gradName;
    }

    /// <summary>
    /// Waits up to 30 s for the level's scene. It then requires the current level id to match and
    /// the lobby screen to be gone.
    /// </summary>
    void StartsLevel(int levelId)
    {
        RunUntil(() => SceneManager.GetActiveScene().name == SceneOf(levelId), 30f);
        Assert.Equal(levelId, LevelSys.Instance.GetCurLevelID());
        Assert.False(Shown("PVPLevel"));
    }

    [Fact]
    public void MasterLobbyPicksAMapAndRefreshesItsTasks()
    {
        StartInLobby("MasterInfo");
        // Before any map is picked, the map name shows the random-map text; this lobby has no
        // subway button.
        Assert.Equal("随机地图", Text("PVPLevel/map/lblMapName"));
        Assert.False(Shown("PVPLevel/gButtonCon/btnSubway"));

        Click(Root + "PVPLevel/gButtonCon/btnTen");
        // Each map button replaces both the map name and the first task line.
        Assert.Equal("生死十字", Text("PVPLevel/map/lblMapName"));
        Assert.Equal("1.在十字路口击杀20名敌人", Text("StoryCommon/task/lblTask1"));
        Click(Root + "PVPLevel/gButtonCon/btnBoat");
        Assert.Equal("运输船", Text("PVPLevel/map/lblMapName"));
        Assert.Equal("1.在运输船上击杀15名敌人", Text("StoryCommon/task/lblTask1"));
    }

    [Fact]
    public void MasterStartRunsAsMasterAndLoadsTheMap()
    {
        StartInLobby("MasterInfo");
        Click(Root + "PVPLevel/gButtonCon/btnDeath");
        Click(Root + "StoryCommon/btnStart");

        // The match type is already set right after the start click. The matching screen's first
        // row is the player's own nickname.
        Assert.Equal(MatchDataMgr.MatchType.Master, MatchDataMgr.Instance.GetMatchType());
        Assert.Equal(UserMgr.Instance.GetNickName(), Text("Matching/Grid/Item0/lbl_name"));
        StartsLevel(200101);
        RunUntil(() => Shown("Battle"));
    }

    // The hero fights the fighters the matching screen showed, turning onto those on his right, then on his left; the
    // clearance ranks them with him first, and the win counts for the master tasks.
    [Fact]
    public void AMasterMatchIsFoughtAgainstTheMatchedFightersAndAWinCountsForItsTasks()
    {
        StartInLobby("MasterInfo");
        Click(Root + "PVPLevel/gButtonCon/btnTen");
        Click(Root + "StoryCommon/btnStart");
        // Waits for the tenth row, then captures all ten names before the battle replaces the
        // screen.
        RunUntil(() => Text("Matching/Grid/Item9/lbl_name") != "", 30f);
        string[] matched = Enumerable.Range(0, 10).Select(i => Text("Matching/Grid/Item" + i + "/lbl_name")).ToArray();
        RunUntil(() => Shown("Battle"), 30f);
        // Nine NPCs: the ten matched fighters minus the hero.
        Assert.Equal(9, LevelSys.Instance.GetAllAliveNPC().Count);
        FightToTheMeleeClearance();

        string[] ranked = Enumerable.Range(1, 10).Select(i => Text("MeleeClearance/Team/Grid/Item" + i + "/lblNickname")).ToArray();
        // Both lists are sorted before comparison, because the clearance orders by rank and the
        // matching screen does not.
        Assert.Equal(matched.OrderBy(n => n), ranked.OrderBy(n => n));
        Assert.True(Shown("MeleeClearance/Team/Grid/Item1/sprOwn"), "the hero was not ranked first");
        Click(Root + "MeleeClearance/btnReturn");
        RunUntil(() => Shown("MasterInfo"), 30f);
        Click(Root + "MasterInfo/btnAchieve");
        // The win fills the first achievement task, shown as 1/1.
        Assert.Equal("1/1", Text("Achievement/svTask/taskGrid/Task0/lblProgress"));
    }

    [Fact]
    public void RobotStartFillsTheSlotsWithBotsAndLoadsTheMap()
    {
        StartInLobby("RobotInfo");
        Click(Root + "PVPLevel/gButtonCon/btnDeath");
        Click(Root + "StoryCommon/btnStart");

        List<MatchPlayer> roster = MatchDataMgr.Instance.GetMatchDataList();
        // Ten distinct names, five of them on the Good team, so the sides are five against five.
        Assert.Equal(10, roster.Select(p => p.name).Distinct().Count());
        Assert.Equal(5, roster.Count(p => p.teamType == TeamType.Good));
        RunUntil(() => Text("Matching/Grid/Item9/lbl_name") != "");
        // Row 0 is the player, so only rows 1 to 9 are compared with the bots.
        for (int i = 1; i < 10; i++)
            Assert.Equal(roster[i].name, Text("Matching/Grid/Item" + i + "/lbl_name"));
        StartsLevel(220201);
        // The hero's four teammates fight on his side, the five others against him.
        RunUntil(() => LevelSys.Instance.GetAllAliveNPC().Count == 9);
        // Of the nine NPCs, four are the hero's friends and five are opponents.
        Assert.Equal(4, LevelSys.Instance.GetAllAliveNPC().Count(a => a.IsFriend(LevelSys.Instance.GetHero())));
    }

    [Fact]
    public void PvpLobbyShowsGradeScoreAndSeasonCountdown()
    {
        StartInLobby("ECSInfo");

        // Grade, score and rank come from the test server's data for the player.
        Assert.Equal("铂金", Text("ECSInfo/RightTop/lblScoreName"));
        Assert.Equal("1300", Text("ECSInfo/RightTop/Score/lblNum"));
        Assert.Equal("3", Text("ECSInfo/RightTop/Rank/lblNum"));
        Run(1.5f);
        // The H:M:S label is turned into seconds and compared with end_time_stamp minus the
        // current Unix time. It may be up to 10 s under or 1 s over; with 3600 s left, 3590 to
        // 3601 pass.
        int[] hms = Text("ECSInfo/Time/lblTime").Split(':').Select(int.Parse).ToArray();
        long left = HallSys.Instance.pvpActiveInfo.end_time_stamp - DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        Assert.InRange(hms[0] * 3600 + hms[1] * 60 + hms[2], left - 10, left + 1);
        Click(Root + "ECSInfo/btnRank");
        Assert.Equal("Falcon", Text("ScoreRank/LoopScrollView/Grid/0/lblName"));
        Assert.Equal("1300", Text("ScoreRank/MyRank/lblScore"));
    }

    [Fact]
    public void PvpStartShowsTheServersOpponentsWithTheirGradesAndLoadsTheMap()
    {
        StartInLobby("ECSInfo");
        Click(Root + "PVPLevel/gButtonCon/btnBoat");
        Click(Root + "StoryCommon/btnStart");

        RunUntil(() => Shown("Matching") && Text("Matching/Grid/Item9/lbl_name") != "");
        List<MatchPlayer> roster = MatchDataMgr.Instance.GetMatchDataList();
        Assert.Equal(UserMgr.Instance.GetNickName(), roster[0].name);
        for (int i = 1; i < 10; i++)
        {
            Assert.Equal(roster[i].name, Text("Matching/Grid/Item" + i + "/lbl_name"));
            // Each opponent's grade label must match the grade GradeOf derives from that
            // opponent's score.
            Assert.Equal(GradeOf(roster[i].score), Text("Matching/Grid/Item" + i + "/lblGrade"));
        }
        StartsLevel(160103);
    }

    [Fact]
    public void MeleeBoxReachedIsGrantedOnceAndRefusedAfter()
    {
        StartInLobby("MeleeInfo");
        // With 12 kills shown, box 3 (20 kills) has no effect while box 1 shows one.
        Assert.Equal("12", Text("MeleeInfo/Achievement/lblKill"));
        Assert.Equal("杀敌20人", Text("MeleeInfo/Down/Grid/Box3/lblDes"));
        Assert.False(Shown("MeleeInfo/Down/Grid/Box3/effect"));
        Assert.True(Shown("MeleeInfo/Down/Grid/Box1/effect"));

        int gold = CurrencyMgr.Instance.Gold;
        Click(Root + "MeleeInfo/Down/Grid/Box1");
        RunUntil(() => Shown("MeleeInfo/Down/Grid/Box1/sprGot"));
        // The first claim adds 500 gold. A second click adds nothing and shows no tip.
        Assert.Equal(gold + 500, CurrencyMgr.Instance.Gold);
        Click(Root + "MeleeInfo/Down/Grid/Box1");
        Run(1f);
        Assert.Equal(gold + 500, CurrencyMgr.Instance.Gold);
        Assert.False(Shown("Tip"));

        // After a restart the box stays marked as got, and clicking it still grants nothing.
        StartGame();
        OpenLobby("MeleeInfo");
        Assert.True(Shown("MeleeInfo/Down/Grid/Box1/sprGot"));
        Click(Root + "MeleeInfo/Down/Grid/Box1");
        Run(1f);
        Assert.Equal(gold + 500, CurrencyMgr.Instance.Gold);
    }

    [Fact]
    public void MeleeRankingListsTheServersScores()
    {
        StartInLobby("MeleeInfo");
        Click(Root + "MeleeInfo/btnRank");
        RunUntil(() => Shown("MeleeRank"));

        // The server's ranking order; the top score is 95 and the player is fourth.
        string[] names = { "Falcon", "Viper", "Ghost", "Player" };
        for (int i = 0; i < names.Length; i++)
            Assert.Equal(names[i], Text("MeleeRank/LoopScrollView/Grid/" + i + "/lblName"));
        Assert.Equal("95", Text("MeleeRank/LoopScrollView/Grid/0/lblScore"));
        Assert.Equal("4", Text("MeleeRank/MyRank/lblRank"));
        Click(Root + "MeleeRank/btnClose");
        Assert.False(Shown("MeleeRank"));
    }

    [Fact]
    public void EscapeStartCountsTheTaskMatchAndLoadsTheMap()
    {
        StartInLobby("EscapeInfo");
        // The escape lobby offers the subway map and not the ten map.
        Assert.True(Shown("PVPLevel/gButtonCon/btnSubway"));
        Assert.False(Shown("PVPLevel/gButtonCon/btnTen"));
        Click(Root + "StoryCommon/btnStart");

        Assert.False(Shown("Matching/Grid"));
        Assert.Equal("1." + DataCenter.Instance.LevelAttrDB[160204].mission1explain, Text("Matching/Multitude/Task/TTask1"));
        Assert.Equal(10, MatchDataMgr.Instance.GetMatchDataList().Count);
        RunUntil(() => Text("Matching/Multitude/TMatchesNum").StartsWith("10/30"), 30f);
        StartsLevel(160204);
    }

    [Fact]
    public void ReturnLeavesTheLobbyForTheMainMenu()
    {
        StartInLobby("MasterInfo");
        Click(Root + "PVPLevel/top/btnReturn");
        // Return closes all three lobby screens; the mode select's return then leads to the main
        // menu.
        Assert.False(Shown("PVPLevel") || Shown("StoryCommon") || Shown("MasterInfo"));
        Click(Root + "ModeArderSelect/btnReturn");
        Assert.True(Shown("MainMenu"));
    }

    // A player above every level range of the robot rows gets bots of the top rows, not of the row his level
    // would index.
    [Fact]
    public void RobotsOfAPlayerAboveEveryRangeComeFromTheTopRows()
    {
        // The game reads its data from the test directory; no server is started in this test.
        Application.persistentDataPath = dataDir;
        PlayerPrefs.SetString("TFire_HeroLevel", "20");
        StartGame();
        MatchDataMgr.Instance.EnterMatchRoom(MatchDataMgr.MatchType.Robot, 220101, null);
        // Every row after the player's is a bot with level at least 10 and score at least 5400.
        Assert.All(MatchDataMgr.Instance.GetMatchDataList().Skip(1), bot => Assert.True(bot.level >= 10 && bot.score >= 5400));
    }

    // A match request that gets no reply opens no matching screen.
    [Fact]
    public void LostMatchReplyOpensNoMatching()
    {
        StartServer();
        StartGame();
        server.Dispose();
        bool opened = false;
        MatchDataMgr.Instance.EnterMatchRoom(MatchDataMgr.MatchType.PVP, 160101, () => opened = true);
        // Waits 1.5 s of wall-clock time, not game time, before checking that the callback never
        // ran.
        DateTime until = DateTime.UtcNow.AddSeconds(1.5);
        RunUntil(() => DateTime.UtcNow > until);
        Assert.False(opened);
    }
}
