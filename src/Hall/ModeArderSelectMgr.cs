using System;
using UnityEngine;

/// <summary>
/// Manager of the challenge (treasure / master / escape) mode select screen.
/// The screen itself is not part of this build: LoadUI opens its view ("UI/Prefab/ModeArderSelect"),
/// whose return button closes it and shows the main menu again, and whose buttons open the
/// treasure screen and the master and escape lobbies.
/// </summary>
public class ModeArderSelectMgr : PlainScreenMgr
{
    private const int EscapeGuideLevel = 160205;

    private static ModeArderSelectMgr instance;

    public static ModeArderSelectMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ModeArderSelectMgr();
            }
            return instance;
        }
    }

    public void LoadUI(Action finish)
    {
        LoadUI("UI/Prefab/ModeArderSelect", finish);
    }

    protected override void OnLoad()
    {
        UIEventListener.Get(screen.transform.Find("btnTreasure").gameObject).onClick = OnClickTreasure;
        UIEventListener.Get(screen.transform.Find("btnMaster").gameObject).onClick = OnClickMaster;
        UIEventListener.Get(screen.transform.Find("btnEscape").gameObject).onClick = OnClickEscape;
    }

    void OnClickTreasure(GameObject go)
    {
        Leave();
        UIArderMgr.Instance.LoadUI(null, UIArderMgr.UIArderType.Treasure);
    }

    /// <summary>
    /// Once the master mode is unlocked (else a tip names the level to clear), its lobby replaces
    /// this screen.
    /// </summary>
    void OnClickMaster(GameObject go)
    {
        if (!LevelTypeMgr.IsModeUnLock(LevelType.Level_Weapon_Master, true))
        {
            return;
        }
        Leave();
        UIPVPMgr.Instance.LoadUI(null, UIPVPMgr.UIPVPType.Master);
    }

    /// <summary>
    /// Once the escape mode is unlocked, its lobby replaces this screen; the first entry instead
    /// plays the escape tutorial (its level) through matching, as the first PVP tap plays the PVP
    /// guide.
    /// </summary>
    void OnClickEscape(GameObject go)
    {
        if (!LevelTypeMgr.IsModeUnLock(LevelType.Level_Escape_Type, true))
        {
            return;
        }
        Leave();
        StorageModel s = new StorageModel();
        s.Load("TFire_EscapeGuide");
        if (s.SaveValue != "false")
        {
            s.SaveValue = "false";
            s.Save();
            MatchDataMgr.Instance.EnterMatchRoom(MatchDataMgr.MatchType.Escape, EscapeGuideLevel,
                () => PVPMatchingMgr.Instance.LoadUI(null, EscapeGuideLevel));
            return;
        }
        MatchDataMgr.Instance.SetMatchType(MatchDataMgr.MatchType.Escape);
        UIPVPMgr.Instance.LoadUI(null, UIPVPMgr.UIPVPType.Escape);
    }
}
