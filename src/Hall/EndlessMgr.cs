using System;
using UnityEngine;
using tf;

/// <summary>
/// Manager of the endless mode screen.
/// The screen itself is not part of this build: LoadUI opens its view ("UI/Prefab/Endless"),
/// whose return button closes it and shows the main menu again.
/// </summary>
public class EndlessMgr
{
    private static EndlessMgr instance;
    private UIBase endless;
    private Action OnLoadFinish;
    private bool isExist = false;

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
        // A repeat call while the screen is open or loading only swaps the callback.
        OnLoadFinish = finish;
        rankInfo = rankRes;
        if (isExist)
        {
            return;
        }
        isExist = true;
        UIManager.Instance.LoadUI("UI/Prefab/Endless", OnLoadEndless);
    }

    void OnLoadEndless(UIBase obj)
    {
        endless = obj;
        UIEventListener.Get(endless.transform.Find("btnReturn").gameObject).onClick = OnClickReturn;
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
        if (endless != null)
        {
            endless.Close(20);
            endless = null;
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
        if (endless != null)
        {
            UILabel lblCombat = endless.transform.Find("lblCombat").GetComponent<UILabel>();
            lblCombat.text = GunMgr.Instance.GetEquipWeaponCombat().ToString();
        }
    }
}
