using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A story level (110101: two enemies, then one; won at the third kill) played from LevelSys.GotoScene through the
/// frame loop: battle screen, kills, drops, victory or death, the clearance and the way back to the hall.
/// </summary>
public class LevelTests : GameTest
{
    const int ActiveId = 77;

    void StartLevel()
    {
        StartGame();
        LevelSys.Instance.GotoScene(110101);
        Run(1f);
    }

    static List<Agent> Enemies()
    {
        return LevelSys.Instance.GetAllAliveNPC().ToList();
    }

    // A kill by the hero's gun: the enemy takes the hit on its next frame and dies through its own death action.
    static void Kill(Agent enemy, BodyPart part = BodyPart.Body)
    {
        enemy.Injure(LevelSys.Instance.GetHero(), 100000, part, 1101);
        Run(0.2f);
    }

    static Transform Drops()
    {
        return BattleDropMgr.Ins.UsePonl.transform;
    }

    [Fact]
    public void GotoSceneBuildsTheLevelAndTheBattleScreen()
    {
        StartLevel();

        Assert.Equal("level_110101", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.NotNull(GameObject.Find("Hero"));
        Assert.Equal(2, GameObject.Find("EnemyRoot").transform.childCount);
        Assert.Equal(2, Enemies().Count);
        string screen = Screen();
        Assert.Contains("hp: 520/520", screen);
        Assert.Contains("ammo: 12/12", screen);
        Assert.Contains("LevelTarget: 消灭所有敌人", screen);
        Assert.Contains("KillNumber\n          Label: 0/3", screen);
    }

    [Fact]
    public void AnEnemyDeathCountsTheKillTheChallengeAndDropsAGun()
    {
        StartLevel();
        var info = new tf.CSGetActiveInfoRes { active_type = (int)tf.EnmActiveType.EnmActiveTypeTimedChallengeKill, state = 1 };
        info.timed_challenge_info = new tf.TimedChallengeInfo { active_id = ActiveId };
        info.timed_challenge_info.timed_challenge_reward_list.Add(new tf.TimedChallengeRewardInfo { challenge_id = 1, challenge_type = (int)tf.EnmActiveType.EnmActiveTypeTimedChallengeKill });
        info.timed_challenge_info.timed_challenge_reward_list.Add(new tf.TimedChallengeRewardInfo { challenge_id = 2, challenge_type = (int)tf.EnmActiveType.EnmActiveTypeTimedChallengeHeadshot });
        OperateCenter.Instance.SetActiveInfo(info, 0);
        Agent enemy = Enemies()[0];

        Kill(enemy, BodyPart.Head);

        Assert.Contains("KillNumber\n          Label: 1/3", Screen());
        Assert.DoesNotContain(enemy, Enemies());
        var progress = LocalStorageMgr.Instance.GetLocalData<StorageLevelRewardActionModel>(GoodsFactory.Types.TFire_LevelRewardAction);
        Assert.Equal(1, progress.GetLocalDataMissionComplate(ActiveId, 1));
        Assert.Equal(1, progress.GetLocalDataMissionComplate(ActiveId, 2));
        Assert.Equal(1, Drops().childCount);
        ItemDrop drop = Drops().GetChild(0).GetComponent<ItemDrop>();
        Assert.Equal(GoodsFactory.Types.TFire_Gun, drop.data.m_Attribute.GoodsType);
        Assert.Contains(drop.data.m_Attribute.GoodsID, new[] { 1101001, 1201001, 1301001, 1401001 });
        // The body lies for its disappear time (3 s), then the level removes it.
        Assert.True(enemy != null);
        Run(4f);
        Assert.True(enemy == null);
    }

    [Fact]
    public void TheLastDeathOfTheLastBatchWinsAndTheClearanceReturnsToTheStoryScreen()
    {
        StartLevel();
        int gold = CurrencyMgr.Instance.Gold;

        foreach (Agent enemy in Enemies()) Kill(enemy);
        Assert.Null(GameObject.Find("Client/UI Root/LevelClearance"));
        List<Agent> second = Enemies();
        Assert.Equal(100003, second.Single().BlackBoard.ModelData.EAttr.id);
        Kill(second[0]);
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
        Assert.NotNull(GameObject.Find("Client/UI Root/StoryLevel"));
    }

    [Fact]
    public void TheHerosDeathOpensTheFailedClearance()
    {
        StartLevel();
        Agent hero = LevelSys.Instance.GetHero();

        hero.Injure(Enemies()[0], 100000, BodyPart.Body, 0);
        Run(0.5f);

        string screen = Screen();
        Assert.Contains("mission3: 3.赢得比赛 未完成\n      lose", screen);
        Assert.Contains("Label: 金币 x0", screen);
        Assert.False(LevelPatternMgr.Instance.IslevelSuccess(110101));
    }

    [Fact]
    public void WinningQuicklyMeetsTheWithinTimeMissionButASlowWinDoesNot()
    {
        StartLevel();
        Run(130f);
        foreach (Agent enemy in Enemies()) Kill(enemy);
        Kill(Enemies()[0]);
        Run(0.5f);

        Assert.Contains("mission2: 2.120秒内通关 未完成", Screen());
    }

    [Fact]
    public void NoMoreDropsLieInTheFieldThanTheLevelAllows()
    {
        StartLevel();
        LevelSys.Instance.SwitchAgentGun(LevelSys.Instance.CreateEnemy(100001, new Vector3(5, 0, 5)), 1101001);
        LevelSys.Instance.SwitchAgentGun(LevelSys.Instance.CreateEnemy(100001, new Vector3(-5, 0, 5)), 1101001);

        foreach (Agent enemy in Enemies()) Kill(enemy);

        Assert.Equal(3, Drops().childCount);
    }

    [Fact]
    public void OnlyTheHeroPickingUpADropCountsForThePickUpMission()
    {
        StartLevel();
        var mission = new LevelMissionCondition((int)LevelMissionConditionType.GetBattleItem, "2");
        mission.Init();
        List<Agent> enemies = Enemies();
        Kill(enemies[0]);
        GameObject drop = Drops().GetChild(0).gameObject;

        drop.SendMessage("OnTriggerEnter", enemies[1].GetComponent<Collider>());
        Assert.Equal(0f, (float)mission.number);

        drop.SendMessage("OnTriggerEnter", LevelSys.Instance.GetHero().GetComponent<Collider>());
        Assert.Equal(1f, (float)mission.number);
        Assert.Equal(0, Drops().childCount);
        mission.UnInit();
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
