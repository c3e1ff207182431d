using System;
using UnityEngine;

/// <summary>
/// Manager of the boss challenge screen.
/// The screen itself is not part of this build: LoadUI opens its view ("UI/Prefab/BossChallenge"),
/// whose return button closes it and shows the main menu again.
/// </summary>
public class UIBossChallengeMgr
{
    private static UIBossChallengeMgr instance;
    private UIBase bossChallenge;
    private Action OnLoadFinish;
    private bool isExist = false;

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
        // A repeat call while the screen is open or loading only swaps the callback.
        OnLoadFinish = finish;
        if (isExist)
        {
            return;
        }
        isExist = true;
        UIManager.Instance.LoadUI("UI/Prefab/BossChallenge", OnLoadBossChallenge);
    }

    void OnLoadBossChallenge(UIBase obj)
    {
        bossChallenge = obj;
        UIEventListener.Get(bossChallenge.transform.Find("btnReturn").gameObject).onClick = OnClickReturn;
        RefreshCombat();
        if (OnLoadFinish != null)
        {
            OnLoadFinish();
        }
    }

    void OnClickReturn(GameObject go)
    {
        Close();
    }

    /// <summary>
    /// Closes the screen and shows the main menu again.
    /// </summary>
    private void Close()
    {
        if (bossChallenge != null)
        {
            bossChallenge.Close(20);
            bossChallenge = null;
        }
        isExist = false;
        HallSys.Instance.ShowMainUI(true);
    }

    /// <summary>
    /// Shows the combat power of the equipped guns on the screen's lblCombat label, while the
    /// screen is open.
    /// </summary>
    public void RefreshCombat()
    {
        if (bossChallenge != null)
        {
            UILabel lblCombat = bossChallenge.transform.Find("lblCombat").GetComponent<UILabel>();
            lblCombat.text = GunMgr.Instance.GetEquipWeaponCombat().ToString();
        }
    }
}
