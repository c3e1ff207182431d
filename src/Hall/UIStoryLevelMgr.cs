using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Manager of the story level (chapter) screen.
/// The screen itself is not part of this build: LoadUI opens its view ("UI/Prefab/StoryLevel"),
/// whose return button closes it and shows the main menu again, and whose Grid lists the story
/// levels.
/// </summary>
public class UIStoryLevelMgr : CombatScreenMgr
{
    private static UIStoryLevelMgr instance;

    public static UIStoryLevelMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIStoryLevelMgr();
            }
            return instance;
        }
    }

    public void LoadUI(Action finish = null)
    {
        LoadUI("UI/Prefab/StoryLevel", finish);
    }

    protected override void OnLoad()
    {
        ShowLevels();
        base.OnLoad();
    }

    /// <summary>
    /// One button per story level in order, cloned from Grid's first child and named after the
    /// level id; those after the first level not yet won are locked, a click on an open one opens
    /// its preparation screen.
    /// </summary>
    void ShowLevels()
    {
        Transform grid = screen.transform.Find("Grid");
        GameObject template = grid.GetChild(0).gameObject;
        template.SetActive(false);
        int highest = LevelPatternMgr.Instance.GetNormalLevelID();
        List<LevelAttr> levels = DataCenter.Instance.LevelAttrDB.Query(
            "select * from " + LevelAttr.tableName + " where levelType = @p0 order by id", (int)LevelType.Level_Normal_Type);
        for (int i = 0; i < levels.Count; i++)
        {
            int levelId = levels[i].id;
            GameObject item = UnityEngine.Object.Instantiate(template, grid);
            item.name = levelId.ToString();
            item.SetActive(true);
            item.transform.Find("Label").GetComponent<UILabel>().text = levels[i].name;
            item.transform.Find("Lock").gameObject.SetActive(levelId > highest);
            if (levelId <= highest)
            {
                UIEventListener.Get(item).onClick = go => OpenLevel(LevelType.Level_Normal_Type, levelId);
            }
        }
        grid.GetComponent<UIGrid>().Reposition();
    }
}
