/*
 * Launches the game with a save built for each test, clicks from the main menu into each mode
 * screen, and checks what the screen shows and which level it starts. StartWonUpTo builds the save
 * by broadcasting story victories and then relaunches. StartThroughPreparation clicks a screen's
 * start, checks the preparation screen's first task line and starts the level. StartsLevel waits
 * for the level and checks both its id and the scene loaded for it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The screens between the main menu and the levels, each reached by clicks (the story list in LevelTests): the
/// challenge select with the endless screen and the gun-king lobby, the challenge mode select with the treasure
/// screen and the escape tutorial, and the PVP mode select.
/// </summary>
public class ModeScreenTests : GameTest
{
    const string Root = "Client/UI Root/";

    static bool Shown(string path) { return GameObject.Find(Root + path) != null; }

    static string Label(string path) { return GameObject.Find(Root + path).GetComponent<UILabel>().text; }

    // A named player's save with the story won up to the given level, as the player would have left it.
    void StartWonUpTo(int lastLevel)
    {
        // Each call starts the server and launches the game anew. Calling it a second time in one
        // test therefore adds victories on top of the save that is already there.
        StartServer();
        StartGame();
        UserMgr.Instance.SetNickName("Tester");
        // Ids are compared numerically, and only normal-type levels count. For example, a last
        // level of 110204 covers 110101 through 110204 but not 110205.
        foreach (LevelAttr level in DataCenter.Instance.LevelAttrDB.GetAllList())
            if (level.levelType == (int)LevelType.Level_Normal_Type && level.id <= lastLevel)
                Messenger.Broadcast<LevelType, int>("MSG_BATTLE_VICTORY", LevelType.Level_Normal_Type, level.id);
        // The relaunch makes the menu and its locks reflect the victories just recorded.
        StartGame();
    }

    static void StartsLevel(int levelId)
    {
        RunUntil(() => LevelSys.Instance.IsActive(), 20f);
        Assert.Equal(levelId, LevelSys.Instance.GetCurLevelID());
        // The expected scene name is read from the level's own data file, so the check follows
        // that data and needs no hard-coded name.
        Assert.Equal(new DataEdit(0).Load<LevelDataInfo>("LocalConfig/SubLevelData/level_" + levelId).SceneName, SceneManager.GetActiveScene().name);
    }

    // Opens the level's preparation screen from the screen's start and starts it there.
    static void StartThroughPreparation(string start, int levelId)
    {
        Click(Root + start);
        // The task line is built as "1." plus the level's first mission text, which ties the
        // preparation screen to that level id.
        Assert.Equal("1." + DataCenter.Instance.LevelAttrDB[levelId].mission1explain, Label("StoryCommon/task/lblTask1"));
        Click(Root + "StoryCommon/btnStart");
        StartsLevel(levelId);
        Assert.False(Shown("StoryCommon"));
    }

    [Fact]
    public void TheEndlessButtonOpensTheChallengeSelectWhoseEndlessScreenShowsTheServersRanksAndPlays210301()
    {
        StartWonUpTo(110105);
        Click(Root + "MainMenu/Container/btn_endless");
        Assert.True(Shown("ChallengeModeSelect/btnBking/Lock"));
        Click(Root + "ChallengeModeSelect/btnBking");
        // While the lock shows, clicking the gun-king entry opens no lobby.
        Assert.False(Shown("PVPLevel"));

        Click(Root + "ChallengeModeSelect/btnEndless");
        RunUntil(() => Shown("Endless"));
        Assert.False(Shown("ChallengeModeSelect"));
        // The labels are read in hierarchy order, so this also checks that the server's ranks are
        // listed first to third.
        Assert.Equal(new[] { "1 Falcon 36", "2 Viper 21", "3 Ghost 9" },
            GameObject.Find(Root + "Endless/Grid").GetComponentsInChildren<UILabel>().Select(l => l.text));

        StartThroughPreparation("Endless/btnStart", 210301);
        Assert.False(Shown("Endless"));
    }

    [Fact]
    public void OnceItsLevelIsWonTheGunKingLobbyOpensFromTheChallengeSelectAndMatchesAMap()
    {
        StartWonUpTo(110205);
        Click(Root + "MainMenu/Container/btn_endless");
        // Winning through 110205 removes the lock that the endless test still sees after 110105.
        Assert.False(Shown("ChallengeModeSelect/btnBking/Lock"));
        Click(Root + "ChallengeModeSelect/btnBking");
        Assert.Equal("0", Label("BKingInfo/lblWin"));

        Click(Root + "StoryCommon/btnStart");
        RunUntil(() => LevelSys.Instance.IsActive(), 20f);
        Assert.Equal((int)LevelType.Level_GunKing_type, LevelSys.Instance.GetCurLevelAttr().levelType);
    }

    // A gun-king match fought (the hero turns onto the fighters on his right, then on his left) and won: the lobby,
    // opened again, counts it.
    [Fact]
    public void TheGunKingLobbyCountsAMatchWon()
    {
        StartWonUpTo(110205);
        Click(Root + "MainMenu/Container/btn_endless");
        Click(Root + "ChallengeModeSelect/btnBking");
        Click(Root + "StoryCommon/btnStart");
        RunUntil(() => Shown("Battle"), 30f);
        FightToTheMeleeClearance();
        // Grid Item1 is the first place, and sprOwn marks the hero's own row.
        Assert.True(Shown("MeleeClearance/Team/Grid/Item1/sprOwn"), "the hero was not ranked first");

        Click(Root + "MeleeClearance/btnReturn");
        RunUntil(() => Shown("MainMenu"), 30f);
        Click(Root + "MainMenu/Container/btn_endless");
        Click(Root + "ChallengeModeSelect/btnBking");
        // The lobby is opened again after the return, so the counts come from the recorded result
        // and not from the running match.
        Assert.Equal("1", Label("BKingInfo/lblWin"));
        Assert.Equal("0", Label("BKingInfo/lblFailed"));
    }

    [Fact]
    public void TheTreasureScreenPlaysTheMapItsToggleNames()
    {
        StartWonUpTo(110202);
        Click(Root + "MainMenu/Container/btn_challenge");
        Click(Root + "ModeArderSelect/btnTreasure");
        Assert.Equal("随机地图", Label("Arder/CenterContent/lblMapName"));
        Click(Root + "Arder/LeftContent/Grid/btnSwimming");
        Assert.Equal("宝藏争夺2", Label("Arder/CenterContent/lblMapName"));

        StartThroughPreparation("Arder/btnStart", 170102);
        Assert.False(Shown("Arder"));
    }

    [Fact]
    public void TheModeSelectsFirstEscapeEntryPlaysTheTutorialThroughMatchingThenTheLobbiesOpen()
    {
        StartWonUpTo(110204);
        Click(Root + "MainMenu/Container/btn_challenge");
        Click(Root + "ModeArderSelect/btnEscape");
        Click(Root + "ModeArderSelect/btnMaster");
        // With the story won only to 110204, neither entry leaves the mode select.
        Assert.True(Shown("ModeArderSelect"));

        StartWonUpTo(110205);
        Click(Root + "MainMenu/Container/btn_challenge");
        Click(Root + "ModeArderSelect/btnEscape");
        // The matching screen shows a count out of 5 before the tutorial level 160205 starts.
        Assert.EndsWith("/5", Label("Matching/Multitude/TMatchesNum"));
        StartsLevel(160205);
        RunUntil(() => Shown("Battle/weapon"));
        // The tutorial holds its enemies back until the hero's first turn.
        Assert.Empty(LevelSys.Instance.GetAllAliveNPC());
        // The tutorial's first step: the hero turns, and the first bandit comes.
        Drag(Root + "Battle/RockerMove", -90f, 0);
        Assert.Single(LevelSys.Instance.GetAllAliveNPC());

        // After the tutorial the game is relaunched, and the same escape click now opens the lobby
        // instead of the tutorial.
        StartGame();
        Click(Root + "MainMenu/Container/btn_challenge");
        Click(Root + "ModeArderSelect/btnEscape");
        Assert.True(Shown("EscapeInfo"));
        // The escape lobby's return button sits under PVPLevel, and clicking it goes back to the
        // mode select.
        Click(Root + "PVPLevel/top/btnReturn");
        Click(Root + "ModeArderSelect/btnMaster");
        Assert.True(Shown("MasterInfo"));
    }

    [Fact]
    public void TheFirstPvpTapPlaysTheGuideThenThePvpSelectOpensTheLobbyOfAModeWonWithTheServersRanks()
    {
        StartWonUpTo(110204);
        Click(Root + "MainMenu/Container/btn_relax");
        // The first tap on this button plays level 210301 as the guide, skipping the PVP select.
        StartsLevel(210301);
        RunUntil(() => Shown("Battle/inputpanel/fingersClick"));

        StartGame();
        Click(Root + "MainMenu/Container/btn_relax");
        RunUntil(() => Shown("PVPSelectMode"));
        Click(Root + "PVPSelectMode/btnMelee");
        // The melee entry is not open yet, so the mode select stays.
        Assert.True(Shown("PVPSelectMode"));

        Click(Root + "PVPSelectMode/btnPVP");
        RunUntil(() => Shown("ECSInfo"));
        Assert.False(Shown("PVPSelectMode"));
        Click(Root + "ECSInfo/btnRank");
        Assert.Equal("Falcon", Label("ScoreRank/LoopScrollView/Grid/0/lblName"));
        Click(Root + "ScoreRank/btnClose");
        Click(Root + "StoryCommon/btnStart");
        RunUntil(() => LevelSys.Instance.IsActive(), 30f);
        // The matched map is one of these three level ids.
        Assert.Contains(LevelSys.Instance.GetCurLevelID(), new[] { 160101, 160102, 160103 });
    }
}
