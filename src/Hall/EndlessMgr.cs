using System;
using tf;
using UnityEngine;

/// <summary>
/// Manager of the endless mode screen.
/// The screen itself is not part of this build: LoadUI opens its view ("UI/Prefab/Endless"),
/// whose return button closes it and shows the main menu again, whose Grid lists the rank list
/// and whose start plays the endless level.
/// </summary>
public class EndlessMgr : CombatScreenMgr
{
    private static EndlessMgr instance;

    /// <summary>
    /// The endless rank list the screen was opened with.
    /// </summary>
    private CSQueryRankRes rankInfo;

    public static EndlessMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new EndlessMgr();
            }
            return instance;
        }
    }

    public void LoadUI(Action finish, CSQueryRankRes rankRes)
    {
        rankInfo = rankRes;
        LoadUI("UI/Prefab/Endless", finish);
    }

    protected override void OnLoad()
    {
        ShowRanks();
        UIEventListener.Get(screen.transform.Find("btnStart").gameObject).onClick = go => OpenLevel(LevelType.Level_Endless_Type, 210301);
        base.OnLoad();
    }

    /// <summary>
    /// One entry per rank of the list, cloned from Grid's first child and named after the rank:
    /// "rank name score".
    /// </summary>
    void ShowRanks()
    {
        Transform grid = screen.transform.Find("Grid");
        GameObject template = grid.GetChild(0).gameObject;
        template.SetActive(false);
        for (int i = 0; i < rankInfo.query_rank_list.Count; i++)
        {
            RankInfo rank = rankInfo.query_rank_list[i];
            GameObject item = UnityEngine.Object.Instantiate(template, grid);
            item.name = rank.rank.ToString();
            item.SetActive(true);
            item.transform.Find("Label").GetComponent<UILabel>().text = rank.rank + " " + rank.name + " " + rank.score;
        }
        grid.GetComponent<UIGrid>().Reposition();
    }
}
