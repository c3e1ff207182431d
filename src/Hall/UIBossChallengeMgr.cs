using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Manager of the boss challenge screen.
/// The screen itself is not part of this build: LoadUI opens its view ("UI/Prefab/BossChallenge"),
/// whose return button closes it and shows the main menu again, and whose Grid lists the boss
/// levels to challenge.
/// </summary>
public class UIBossChallengeMgr : CombatScreenMgr
{
    private static UIBossChallengeMgr instance;

    public static UIBossChallengeMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIBossChallengeMgr();
            }
            return instance;
        }
    }

    /// <summary>
    /// The boss level being played: the current level id, which is also the key of that boss's
    /// challenge record.
    /// </summary>
    public int curBossId
    {
        get { return LevelSys.Instance.GetCurLevelID(); }
    }

    public void LoadUI(Action finish)
    {
        LoadUI("UI/Prefab/BossChallenge", finish);
    }

    protected override void OnLoad()
    {
        ShowBosses();
        base.OnLoad();
    }

    /// <summary>
    /// One entry per boss level, cloned from Grid's first child and named after the level id: the
    /// level's name and the difficulty of its next challenge (its saved record); a click starts it.
    /// </summary>
    void ShowBosses()
    {
        Transform grid = screen.transform.Find("Grid");
        GameObject template = grid.GetChild(0).gameObject;
        template.SetActive(false);
        StorageChallengeDataModel model = LocalStorageMgr.Instance.GetLocalData<StorageChallengeDataModel>(GoodsFactory.Types.TFire_ChallengeData);
        List<LevelAttr> levels = DataCenter.Instance.LevelAttrDB.GetAllList();
        for (int i = 0; i < levels.Count; i++)
        {
            if (levels[i].levelType != (int)LevelType.Level_BossChallenge_Type)
            {
                continue;
            }
            int levelId = levels[i].id;
            GameObject item = UnityEngine.Object.Instantiate(template, grid);
            item.name = levelId.ToString();
            item.SetActive(true);
            item.transform.Find("Label").GetComponent<UILabel>().text = levels[i].name + " 难度" + model.GetLocalData(levelId).Difficulty;
            UIEventListener.Get(item).onClick = go => StartBoss(levelId);
        }
        grid.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// Leaves the screen for the boss level; the hall routes back here when the level is left.
    /// </summary>
    void StartBoss(int levelId)
    {
        screen.Close(20);
        screen = null;
        isExist = false;
        LevelSys.Instance.GotoScene(levelId);
    }
}
