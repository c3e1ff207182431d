using System;
using UnityEngine;

/// <summary>
/// Manager of the PVP mode select screen.
/// The screen itself is not part of this build: LoadUI opens its view ("UI/Prefab/PVPSelectMode"),
/// whose return button closes it and shows the main menu again, and whose buttons open the
/// robot, PVP and melee lobbies.
/// </summary>
public class UIPVPSelectModeMgr : PlainScreenMgr
{
    private static UIPVPSelectModeMgr instance;

    public static UIPVPSelectModeMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIPVPSelectModeMgr();
            }
            return instance;
        }
    }

    public void LoadUI(Action finish)
    {
        LoadUI("UI/Prefab/PVPSelectMode", finish);
    }

    protected override void OnLoad()
    {
        UIEventListener.Get(screen.transform.Find("btnRobot").gameObject).onClick = go => OpenLobby(LevelType.Level_PVP_Type, UIPVPMgr.UIPVPType.Robot);
        UIEventListener.Get(screen.transform.Find("btnPVP").gameObject).onClick = go => OpenLobby(LevelType.Level_PVP_Type, UIPVPMgr.UIPVPType.PVP);
        UIEventListener.Get(screen.transform.Find("btnMelee").gameObject).onClick = go => OpenLobby(LevelType.Level_Melee_type, UIPVPMgr.UIPVPType.Melee);
    }

    /// <summary>
    /// Once the mode is unlocked (else a tip names the level to clear), its lobby replaces this
    /// screen.
    /// </summary>
    void OpenLobby(LevelType mode, UIPVPMgr.UIPVPType type)
    {
        if (!LevelTypeMgr.IsModeUnLock(mode, true))
        {
            return;
        }
        Leave();
        UIPVPMgr.Instance.LoadUI(null, type);
    }
}
