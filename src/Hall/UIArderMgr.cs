using System;
using UnityEngine;

/// <summary>
/// Manager of the challenge (arder) mode screen, UIArderLevel ("UI/Prefab/Arder"): its top bar
/// return closes it and shows the main menu again; the map toggles pick the level (random,
/// ground 170101, swimming 170102) and the start opens its preparation screen.
/// </summary>
public class UIArderMgr : PlainScreenMgr
{
    private static UIArderMgr instance;

    public enum UIArderType
    {
        Treasure,
    }

    private static readonly int[] treasureMaps = { 170101, 170102 };

    private UIArderType curType;
    private UIArderLevel arder;
    private int curLevelID;

    public static UIArderMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIArderMgr();
            }
            return instance;
        }
    }

    public void LoadUI(Action finish, UIArderType type)
    {
        curType = type;
        LoadUI("UI/Prefab/Arder", finish);
    }

    protected override void OnLoad()
    {
        arder = screen as UIArderLevel;
        UIEventListener.Get(arder.btnRandom.gameObject).onClick = go => SelectMap(0);
        UIEventListener.Get(arder.btnGround.gameObject).onClick = go => SelectMap(treasureMaps[0]);
        UIEventListener.Get(arder.btnSwimming.gameObject).onClick = go => SelectMap(treasureMaps[1]);
        UIEventListener.Get(arder.transform.Find("btnStart").gameObject).onClick = go => OpenLevel(LevelType.Level_Treasure_Type, curLevelID);
        arder.btnRandom.Set(true, true);
        SelectMap(0);
    }

    /// <summary>
    /// 0 picks one of the maps at random, and the screen names no map.
    /// </summary>
    void SelectMap(int levelID)
    {
        curLevelID = levelID != 0 ? levelID : treasureMaps[UnityEngine.Random.Range(0, treasureMaps.Length)];
        arder.lblMapName.text = levelID != 0 ? DataCenter.Instance.LevelAttrDB[levelID].name : "随机地图";
    }
}
