using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A story level (110101: an enemy ahead and one to the left, then a sniper ahead; won at the third kill) played as
/// the Player plays it: the hero's auto-fire takes the foe in his sight, the move stick turns and walks him, the fire
/// stick shoots, and the enemies shoot back. The level is entered from the main menu's story screen.
/// </summary>
public class LevelTests : GameTest
{
    const int ActiveId = 77;
    const string Root = "Client/UI Root/";
    const string Battle = Root + "Battle/";
    const float ToTheLeft = -67f;   // a drag turning the hero from the enemy ahead onto the one at (-10, 15)

    void StartLevel()
    {
        StartGame();
        EnterStoryLevel(110101);
    }

    static List<Agent> Enemies()
    {
        return LevelSys.Instance.GetAllAliveNPC().ToList();
    }

    static Transform Drops()
    {
        return BattleDropMgr.Ins.UsePonl.transform;
    }

    static void WaitKills(int kills)
    {
        PlayUntil(() => GameObject.Find(Battle + "WinConditionPanel/KillNumber/Label").GetComponent<UILabel>().text == kills + "/3", 30f);
    }

    static void Turn(float dx) { Drag(Battle + "RockerMove", dx, 0); }

    // The second enemy's death brings the sniper, whose close-up entrance hides the sight until it ends.
    static void WaitSniperEntrance()
    {
        PlayUntil(() => GameObject.Find(Battle + "muzzle_sight") == null);
        PlayUntil(() => GameObject.Find(Battle + "muzzle_sight") != null);
    }

    static string Label(string path) { return GameObject.Find(Root + path).GetComponent<UILabel>().text; }

    static string Hp() { return GameObject.Find(Battle + "player_status/hp").GetComponent<UILabel>().text; }

    [Fact]
    public void TheHerosAutoFireKillsTheEnemyAheadAndTheKillTheChallengeAndTheDropFollow()
    {
        StartGame();
        var info = new tf.CSGetActiveInfoRes { active_type = (int)tf.EnmActiveType.EnmActiveTypeTimedChallengeKill, state = 1 };
        info.timed_challenge_info = new tf.TimedChallengeInfo { active_id = ActiveId };
        info.timed_challenge_info.timed_challenge_reward_list.Add(new tf.TimedChallengeRewardInfo { challenge_id = 1, challenge_type = (int)tf.EnmActiveType.EnmActiveTypeTimedChallengeKill });
        OperateCenter.Instance.SetActiveInfo(info, 0);
        EnterStoryLevel(110101);
        string screen = Screen();
        Assert.Contains("hp: 520/520", screen);
        Assert.Contains("LevelTarget: 消灭所有敌人", screen);
        Agent ahead = Enemies().Single(e => e.Position.x == 0);

        WaitKills(1);

        Assert.DoesNotContain(ahead, Enemies());
        Assert.Single(Enemies());
        Assert.DoesNotContain("ammo: 12/12", Screen());
        var progress = LocalStorageMgr.Instance.GetLocalData<StorageLevelRewardActionModel>(GoodsFactory.Types.TFire_LevelRewardAction);
        Assert.Equal(1, progress.GetLocalDataMissionComplate(ActiveId, 1));
        Assert.Equal(1, Drops().childCount);
        ItemDrop drop = Drops().GetChild(0).GetComponent<ItemDrop>();
        Assert.Equal(GoodsFactory.Types.TFire_Gun, drop.data.m_Attribute.GoodsType);
        Assert.Contains(drop.data.m_Attribute.GoodsID, new[] { 1101001, 1201001, 1301001, 1401001 });
        // The body lies for its disappear time (3 s), then the level removes it.
        Assert.True(ahead != null);
        Run(4f);
        Assert.True(ahead == null);
    }

    [Fact]
    public void TurningOntoEachEnemyAndShootingWinsAndTheClearanceReturnsToTheStoryScreenWithTheNextLevelOpen()
    {
        StartGame();
        Click(Root + "MainMenu/Container/btn_story");
        Assert.NotNull(GameObject.Find(Root + "StoryLevel/Grid/110102/Lock"));
        Click(Root + "StoryLevel/Grid/110102");
        Assert.Null(GameObject.Find(Root + "StoryCommon"));
        Click(Root + "StoryLevel/Grid/110101");
        Assert.Equal("1." + DataCenter.Instance.LevelAttrDB[110101].mission1explain, Label("StoryCommon/task/lblTask1"));
        Click(Root + "StoryCommon/btnStart");
        PlayUntil(() => GameObject.Find(Battle + "weapon") != null);
        Assert.Null(GameObject.Find(Root + "StoryLevel"));
        Assert.Null(GameObject.Find(Root + "StoryCommon"));
        int gold = CurrencyMgr.Instance.Gold;
        WaitKills(1);

        // Auto-fire off shows the fire stick; the hero turns onto the enemy on the left and holds the trigger.
        Click(Battle + "view_option");
        Turn(ToTheLeft);
        Press(Battle + "RockerFire");
        WaitKills(2);
        Release(Battle + "RockerFire");
        Assert.NotEqual("520/520", Hp());
        Assert.Null(GameObject.Find("Client/UI Root/LevelClearance"));
        Assert.Equal(100003, Enemies().Single().BlackBoard.ModelData.EAttr.id);

        // Back onto the sniper ahead with auto-fire on again.
        WaitSniperEntrance();
        Click(Battle + "view_option");
        Turn(-ToTheLeft);
        PlayUntil(() => GameObject.Find("Client/UI Root/LevelClearance") != null);
        Run(0.5f);

        string screen = Screen();
        Assert.Contains("LevelClearance\n      normalTitle\n      task\n        mission1: 1.击杀3名敌人 完成\n        mission2: 2.120秒内通关 完成\n        mission3: 3.赢得比赛 完成\n      win", screen);
        Assert.Contains("Label: 金币 x6", screen);
        Assert.Equal(gold + 6, CurrencyMgr.Instance.Gold);
        Assert.True(LevelPatternMgr.Instance.IslevelSuccess(110101));

        Click("Client/UI Root/LevelClearance/btn_back");
        Run(0.5f);

        Assert.Equal("Main", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.False(LevelSys.Instance.IsActive());
        Assert.Null(GameObject.Find("Hero"));
        Assert.Null(GameObject.Find("Client/UI Root/Battle"));
        // The story screen alone (the new player's guide is no screen of its own), with the next level open.
        Assert.Single(GameObject.Find("Client/UI Root").GetComponentsInChildren<UIBase>(), ui => !(ui is UIGuide));
        Assert.Null(GameObject.Find(Root + "StoryLevel/Grid/110102/Lock"));
        Assert.NotNull(GameObject.Find(Root + "StoryLevel/Grid/110103/Lock"));
        Click(Root + "StoryLevel/Grid/110102");
        Assert.Equal("1." + DataCenter.Instance.LevelAttrDB[110102].mission1explain, Label("StoryCommon/task/lblTask1"));
        // The won level's clearance paused the enemies; in the next level they wake and shoot.
        Click(Root + "StoryCommon/btnStart");
        PlayUntil(() => GameObject.Find(Root + "Battle/player_status/hp") != null && Hp() != "520/520", 10f);
    }

    [Fact]
    public void ThePreparationScreenListsTheGoodsTheLevelsDropsGive()
    {
        StartGame();
        Click(Root + "MainMenu/Container/btn_story");
        Click(Root + "StoryLevel/Grid/110101");

        Assert.Equal("加特林 M249 AK47 M870 医疗包 手雷 燃料", Label("StoryCommon/reward/lblReward"));
    }

    [Fact]
    public void TheSecondLevelTalksAtTheFirstKillShowsTheWaveFinishedAndItsClearanceHasItsMissions()
    {
        // The first level won; the second has two enemies at (±5, 15), then one ahead.
        PlayerPrefs.SetString("TFire_LevelPattern", "110101");
        StartGame();
        EnterStoryLevel(110102);
        Turn(37f);
        PlayUntil(() => GameObject.Find(Battle + "TargetPanel/dialogue") != null);
        Assert.Equal("干得好！继续消灭敌人", Label("Battle/TargetPanel/dialogue/Label"));

        Turn(-74f);
        PlayUntil(() => GameObject.Find(Battle + "TargetPanel/finish") != null);
        Assert.Equal("第一波敌人已消灭", Label("Battle/TargetPanel/finish/Label"));
        Turn(37f);
        PlayUntil(() => GameObject.Find("Client/UI Root/LevelClearance") != null);
        Run(0.5f);

        Assert.Contains("mission1: 1.击杀3名敌人 完成\n        mission2: 2.120秒内通关 完成\n        mission3: 3.赢得比赛 完成", Screen());
    }

    [Fact]
    public void StandingStillTheHeroFallsToTheEnemysFireAndTheFailedClearanceOpens()
    {
        StartLevel();
        WaitKills(1);
        Run(3f);
        Assert.NotEqual("520/520", Hp());

        PlayUntil(() => GameObject.Find("Client/UI Root/LevelClearance") != null);
        Run(0.5f);

        string screen = Screen();
        Assert.Contains("mission3: 3.赢得比赛 未完成\n      lose", screen);
        Assert.Contains("Label: 金币 x1", screen);   // a coin a kill, not doubled
        Assert.False(LevelPatternMgr.Instance.IslevelSuccess(110101));
    }

    [Fact]
    public void AWinAfterTheTimeLimitMissesTheWithinTimeMission()
    {
        // The new player's kill step holds the enemies' fire until the first kill: the hero turns auto-fire off and waits.
        StartLevel();
        Click(Battle + "view_option");
        Run(125f);
        Press(Battle + "RockerFire");
        WaitKills(1);
        Turn(ToTheLeft);
        WaitKills(2);
        Release(Battle + "RockerFire");
        WaitSniperEntrance();
        Turn(-ToTheLeft);
        Press(Battle + "RockerFire");
        PlayUntil(() => GameObject.Find("Client/UI Root/LevelClearance") != null);
        Run(0.5f);

        Assert.Contains("mission2: 2.120秒内通关 未完成", Screen());
        Assert.Contains("mission3: 3.赢得比赛 完成", Screen());
    }

    // The first enemy's gun lies on its body, which doesn't take it; the hero walks onto it, the swap prompt offers it
    // and its change button puts it in his hand and on the HUD.
    [Fact]
    public void TheHeroWalksOntoTheDroppedGunAndTheSwapPutsItOnTheHud()
    {
        StartLevel();
        WaitKills(1);
        Transform drop = Drops().GetChild(0);
        int gunId = (int)drop.GetComponent<ItemDrop>().data.m_Attribute.GoodsID;
        Run(1f);
        Assert.Equal(1, Drops().childCount);

        WalkTo(drop.position);
        PlayUntil(() => GameObject.Find(Root + "MasterWeapon") != null, 5f);
        Assert.Equal(0, Drops().childCount);
        Click(Root + "MasterWeapon/btnChange");

        Assert.Null(GameObject.Find(Root + "MasterWeapon"));
        Assert.Equal(DataCenter.Instance.WeaponConfigDB[gunId / 1000].weaponName, Label("Battle/weapon/name"));
    }

    // 110103's enemies (at (±5, 15)) drop gold; the first one's lies on its body until the hero walks over it, which
    // meets the level's pick-up mission.
    [Fact]
    public void AGoldDropWalkedOverCountsForThePickUpMission()
    {
        PlayerPrefs.SetString("TFire_LevelPattern", "110101,110102");
        StartGame();
        EnterStoryLevel(110103);
        Turn(37f);
        PlayUntil(() => Enemies().Count == 1);
        Run(1f);
        ItemDrop gold = Drops().GetComponentInChildren<ItemDrop>();
        Assert.Equal(GoodsFactory.Types.TFire_Gold, gold.data.m_Attribute.GoodsType);

        WalkTo(gold.transform.position);
        PlayUntil(() => Drops().childCount == 0, 5f);
        WalkTo(Enemies()[0].Position);
        PlayUntil(() => GameObject.Find(Root + "LevelClearance") != null);
        Run(0.5f);

        Assert.Contains("mission2: 2.拾取1个掉落物 完成", Screen());
    }

    [Fact]
    public void MedicalKitUsesStopAtTheMissionTarget()
    {
        var mission = new LevelMissionCondition((int)LevelMissionConditionType.UseMedicalKitCount, "2");
        mission.Init();
        for (int i = 0; i < 3; i++) Messenger.Broadcast<int>("MSG_USEITEM", 1001);
        mission.UnInit();

        Assert.Equal(2f, (float)mission.number);
    }
}
