/*
 * Plays the new player's guide as a player would, through GameTest's start, level-entry and touch
 * helpers, and checks where the guide's finger sits, which step GuideRecordMgr has recorded and
 * whether AISystem is paused. Tests that call StartGame a second time rely on the recorded step
 * surviving its reset of the game's statics. Level 110101 is driven through its first wave until
 * only enemies of attr id 100003 remain, which is when the level-target tip and the close-up
 * camera are checked.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The new player's guide (GuideAttr step 1 on the main menu, step 2 in level 110101), the level-target tips of
/// level 110101 and the close-up camera on a new enemy's entrance.
/// </summary>
public class GuideTests : GameTest
{
    const string Root = "Client/UI Root/";

    static GameObject Finger() { return GuideMgr.Instance.uiGuide.fingersClick; }

    // The tap effect the kill step moves onto the fire button.
    static GameObject FireEffect() { return BattleMgr.Ins.uiBattle.transform.Find("RockerFire/ef_dianji_kaihuo").gameObject; }

    // The hero's auto-fire takes the enemy ahead of him.
    static void KillTheEnemyAhead()
    {
        // PlayUntil counts game time, so no server reply is awaited; one enemy left alive is taken
        // as the death of the one ahead.
        PlayUntil(() => LevelSys.Instance.GetAllAliveNPC().Count == 1);
    }

    // Auto-fire off with its switch, then the fire stick held until the enemy ahead falls.
    static void FireAtTheEnemyAhead()
    {
        // With auto-fire off, the kill can only come from the held stick.
        Click(Root + "Battle/view_option");
        // Press runs no frames itself, so the following PlayUntil supplies them while the stick
        // stays down.
        Press(Root + "Battle/RockerFire");
        PlayUntil(() => LevelSys.Instance.GetAllAliveNPC().Count == 1);
        // Released after the kill so the stick is not left held for what the test does next.
        Release(Root + "Battle/RockerFire");
    }

    // Then the move stick turns him onto the one on the left.
    static void KillFirstWave()
    {
        KillTheEnemyAhead();
        // A horizontal drag only turns; by WalkTo's arithmetic, -67 pixels is a left turn of 67
        // times PlayerControlsMobile.TurnPerPixel degrees.
        Drag(Root + "Battle/RockerMove", -67, 0);
        // This also holds when no enemy is alive at all, since All is true on an empty list.
        PlayUntil(() => LevelSys.Instance.GetAllAliveNPC().All(e => e.BlackBoard.ModelData.EAttr.id == 100003));
        Run(0.2f);
    }

    [Fact]
    public void ANewPlayersFirstStartPutsTheFingerOnTheNewcomerGift()
    {
        StartGame();

        Assert.NotNull(GameObject.Find(Root + "Guide"));
        GameObject button = GameObject.Find(Root + "MainMenu/GiftGrid/btnNewComer");
        Assert.True(Finger().activeInHierarchy);
        // The same parent and local position put the finger exactly on the gift button.
        Assert.Same(button.transform.parent, Finger().transform.parent);
        Assert.Equal(button.transform.localPosition, Finger().transform.localPosition);
        // Step 1 is recorded before any click.
        Assert.Equal(1, GuideRecordMgr.Instance.GetGuideStep());
    }

    [Fact]
    public void ClickingTheGuidedButtonShowsTheNextStepAndStillDoesTheButtonsJob()
    {
        StartGame();

        // The click moves the finger to the story button as well as doing the gift button's own
        // job.
        Click(Root + "MainMenu/GiftGrid/btnNewComer");
        GameObject story = GameObject.Find(Root + "MainMenu/Container/btn_story");
        Assert.True(Finger().activeInHierarchy);
        Assert.Same(story.transform.parent, Finger().transform.parent);

        Click(Root + "MainMenu/Container/btn_story");
        Assert.NotNull(GameObject.Find(Root + "StoryLevel"));
        Assert.Null(GameObject.Find(Root + "Guide"));
        Assert.Equal(2, GuideRecordMgr.Instance.GetGuideStep());
    }

    [Fact]
    public void TheGuideWaitsWhileAnotherScreenHidesTheMenuAndComesBackWithIt()
    {
        StartGame();

        // The story button is clicked before the gift one, so the guide is still at step 1 and
        // must hide.
        Click(Root + "MainMenu/Container/btn_story");
        Assert.Null(GameObject.Find(Root + "Guide"));
        Click(Root + "StoryLevel/btnReturn");

        GameObject button = GameObject.Find(Root + "MainMenu/GiftGrid/btnNewComer");
        // On return the finger is found by path under GiftGrid again, so it has been put back
        // beside the gift button.
        Assert.Same(Finger(), GameObject.Find(Root + "MainMenu/GiftGrid/fingersClick"));
        Assert.Equal(button.transform.localPosition, Finger().transform.localPosition);
    }

    [Fact]
    public void TheCheckpointSurvivesARestartAndAFinishedGuideDoesNotRunAgain()
    {
        StartGame();
        Click(Root + "MainMenu/GiftGrid/btnNewComer");
        Click(Root + "MainMenu/Container/btn_story");

        // After a restart step 2 is read back and the guide, already past the menu, stays hidden.
        StartGame();
        Assert.Equal(2, GuideRecordMgr.Instance.GetGuideStep());
        Assert.Null(GameObject.Find(Root + "Guide"));
        Assert.NotNull(GameObject.Find(Root + "MainMenu/GiftGrid/btnNewComer"));

        EnterStoryLevel(110101);
        // The kill step marks the fire button; an auto-fire kill is enough to finish it and record
        // step 3.
        Assert.True(FireEffect().activeSelf);
        KillTheEnemyAhead();
        Assert.Equal(3, GuideRecordMgr.Instance.GetGuideStep());

        StartGame();
        EnterStoryLevel(110101);
        Assert.Null(GameObject.Find(Root + "Guide"));
        Assert.False(AISystem.Instance.IsPaused);
    }

    [Fact]
    public void InTheFirstLevelTheKillStepPointsAtTheShownFireStickAndFinishesOnAKill()
    {
        StartGame();
        EnterStoryLevel(110101);

        Assert.NotNull(GameObject.Find(Root + "Battle/RockerFire/ef_dianji_kaihuo"));
        // The tap effect is turned 90 degrees about z, compared to one decimal place.
        Assert.Equal(90f, FireEffect().transform.localRotation.eulerAngles.z, 1);
        // Enemies wait while the kill step is showing.
        Assert.True(AISystem.Instance.IsPaused);

        FireAtTheEnemyAhead();

        Assert.Null(GameObject.Find(Root + "Battle/RockerFire/ef_dianji_kaihuo"));
        Assert.False(AISystem.Instance.IsPaused);
        Assert.Null(GameObject.Find(Root + "Guide"));
        Assert.Equal(3, GuideRecordMgr.Instance.GetGuideStep());
    }

    [Fact]
    public void AfterTheKillStepADragWalksItsDistanceOnce()
    {
        // The menu's guided clicks lead to the story.
        StartGame();
        // EnterStoryLevel's story click is then the guided second click.
        Click(Root + "MainMenu/GiftGrid/btnNewComer");
        EnterStoryLevel(110101);
        FireAtTheEnemyAhead();

        Drag(Root + "Battle/RockerMove", 0, 100);
        Run(3f);
        // The expected z assumes the hero starts at z 0; a walk applied twice would land at double
        // the distance.
        Assert.Equal(100 * PlayerControlsMobile.WalkPerPixel, LevelSys.Instance.GetHero().Transform.position.z, 1);
    }

    [Fact]
    public void LeavingTheFirstLevelUnfinishedAndEnteringAgainRunsTheKillStepAgain()
    {
        StartGame();
        EnterStoryLevel(110101);
        Click(Root + "Battle/view_option");
        // With auto-fire off and no input, 300 seconds of frames end the level unfinished on its
        // clearance screen.
        Run(300f);
        Click(Root + "LevelClearance/btn_back");
        Click(Root + "StoryLevel/btnReturn");

        EnterStoryLevel(110101);
        Assert.NotNull(GameObject.Find(Root + "Battle/RockerFire/ef_dianji_kaihuo"));
        FireAtTheEnemyAhead();

        Assert.Null(GameObject.Find(Root + "Guide"));
        Assert.Equal(3, GuideRecordMgr.Instance.GetGuideStep());
    }

    [Fact]
    public void AnAimStepFinishesWhenTheSightIsOnAnEnemyAndRunsItsPostActionEitherWay()
    {
        StartGame();
        EnterStoryLevel(110101);
        Agent hero = LevelSys.Instance.GetHero();
        Agent enemy = LevelSys.Instance.GetAllAliveNPC().Last();
        // A step built by hand: aim, with a post-action that hides the level target.
        var aim = new GuideAttr { guideStep = 9, guideSubStep = 1, actionType = "aim", postActionType = "hideui", postActionParam = "Battle/LevelTarget" };

        // The hero looks straight up, away from every enemy, then turns the sight onto one.
        hero.Transform.LookAt(hero.Position + Vector3.up);
        Run(0.1f);
        GuideActionMgr.Instance.DealGuideAction(aim);
        Run(0.2f);
        // While the sight is off every enemy, the step stays open and the target is still shown.
        Assert.NotNull(GameObject.Find(Root + "Battle/LevelTarget"));
        hero.Transform.LookAt(hero.Position + (enemy.BoundCenter - hero.BoundCenter));
        Run(0.2f);
        // The enemy becoming the hero's dangerous enemy is what finishes the step, and its
        // post-action hides the target.
        Assert.Same(enemy, hero.BlackBoard.DangerousEnemy);
        Assert.Null(GameObject.Find(Root + "Battle/LevelTarget"));

        // With an enemy already in the sight the step ends at once, and its post-action runs as well.
        GameObject.Find(Root + "Battle").transform.Find("LevelTarget").gameObject.SetActive(true);
        GuideActionMgr.Instance.DealGuideAction(aim);
        // No frames run between the call and the check, so both the finish and the post-action
        // happen within DealGuideAction.
        Assert.Null(GameObject.Find(Root + "Battle/LevelTarget"));
    }

    [Fact]
    public void TheLevelTargetTipShowsOnceWhenItsWaveIsOver()
    {
        StartGame();
        EnterStoryLevel(110101);
        Assert.Null(GameObject.Find(Root + "Battle/TargetPanel/tip"));

        KillFirstWave();

        // Screen prints the hierarchy indented, with the tip's frame and its label nested under
        // it.
        Assert.Contains("tip\n          frame\n          Label: 狙击手出现了，消灭他", Screen());
        Run(3.5f);
        Assert.Null(GameObject.Find(Root + "Battle/TargetPanel/tip"));
        // Two more seconds without the tip show it does not come back.
        Run(2f);
        Assert.Null(GameObject.Find(Root + "Battle/TargetPanel/tip"));
    }

    [Fact]
    public void ATimeOverTargetMatchesWhenTheBattleTimeRunsOut()
    {
        var condition = new LevelTargetCondition("TimeOver", new List<string>());
        // Init must come before the broadcast for it to count, and IsMatched stays set after
        // Uninit.
        condition.Init();
        Messenger.Broadcast("MSG_BATTLE_TIMEOVER");
        condition.Uninit();

        Assert.True(condition.IsMatched);
    }

    [Fact]
    public void ANewEnemyWithACloseUpRowNarrowsTheCloseUpCameraAndTheMainCameraComesBack()
    {
        StartGame();
        EnterStoryLevel(110101);
        Camera main = GameCamera.Instance.MainCamera;

        KillFirstWave();
        Run(0.1f);
        Camera closeUp = GameObject.Find("AppearLensCamera").GetComponent<Camera>();
        Assert.False(main.enabled);
        // The close-up starts at 70 degrees with the main camera switched off.
        Assert.Equal(70f, closeUp.fieldOfView);
        Run(1f);
        Assert.InRange(closeUp.fieldOfView, 20f, 69f);
        // The narrowing continues down to 20, within RunUntil's ten seconds of wall-clock time.
        RunUntil(() => closeUp.fieldOfView <= 20f);
        Assert.NotNull(GameObject.Find(Root + "Battle/NormalEffect/NewBranch"));
        Assert.Contains("content: 狙击手", Screen());

        Run(3.5f);
        // About 3.5 seconds later the close-up camera is destroyed and the main camera switched
        // back on.
        Assert.Null(GameObject.Find("AppearLensCamera"));
        Assert.True(main.enabled);
    }
}
