using System;
using UnityEngine;

/// <summary>
/// Manager of the challenge mode select screen (UIChallengeModeSelect, "UI/Prefab/ChallengeModeSelect").
/// The screen's top bar return calls Close, which shows the main menu again.
/// </summary>
public class UIChallengeModeSelectMgr
{
    private static UIChallengeModeSelectMgr instance;
    private UIChallengeModeSelect modeSelect;
    private Action OnLoadFinish;
    private bool isExist = false;

    public static UIChallengeModeSelectMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIChallengeModeSelectMgr();
            }
            return instance;
        }
    }

    /// <summary>
    /// The server date the challenges are entered on, as an int of the form yyyyMMdd.
    /// </summary>
    public int CurDate { get; private set; }

    public void SetData(int date)
    {
        CurDate = date;
    }

    public void LoadUI(Action finish)
    {
        // A repeat call while the screen is open or loading only swaps the callback.
        OnLoadFinish = finish;
        if (isExist)
        {
            return;
        }
        isExist = true;
        UIManager.Instance.LoadUI("UI/Prefab/ChallengeModeSelect", OnLoadModeSelect);
    }

    void OnLoadModeSelect(UIBase obj)
    {
        modeSelect = obj as UIChallengeModeSelect;
        modeSelect.lockBossChallenge.SetActive(!LevelTypeMgr.IsModeUnLock(LevelType.Level_BossChallenge_Type, false));
        UIEventListener.Get(modeSelect.btnBoss.gameObject).onClick = OnClickBoss;
        if (OnLoadFinish != null)
        {
            OnLoadFinish();
        }
    }

    /// <summary>
    /// Once the boss mode is unlocked (else a tip names the level to clear), the boss challenge
    /// screen replaces this one.
    /// </summary>
    void OnClickBoss(GameObject go)
    {
        if (!LevelTypeMgr.IsModeUnLock(LevelType.Level_BossChallenge_Type, true))
        {
            return;
        }
        modeSelect.Close(20);
        modeSelect = null;
        isExist = false;
        UIBossChallengeMgr.Instance.LoadUI(null);
    }

    /// <summary>
    /// Closes the screen and shows the main menu again.
    /// </summary>
    public void Close()
    {
        if (modeSelect != null)
        {
            modeSelect.Close(20);
            modeSelect = null;
        }
        isExist = false;
        HallSys.Instance.ShowMainUI(true);
    }
}
