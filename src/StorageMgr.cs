/*
 * Lazily created singleton that opens and closes the weapon storage UI and answers shop questions
 * about guns. LoadUI records the finish callback and asks UIManager to load the storage prefab,
 * unless the UI is already marked as open. OnLoadStorage then caches the UIStorage, runs the
 * callback, requests push data and broadcasts a load-finished message after a short delay.
 * CloseSelf closes the UI and, if one was loaded, discards the singleton. The remaining methods
 * map weapon config values to icon and grade sprite names.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StorageMgr
{
    static StorageMgr instance;

    public UIStorage storage;

    System.Action OnLoadFinish;

    bool isExist;

    public int SelectType = 0;

    public Net.Message message;

    //不能购买的武器
    public List<int> cantBuyList;

    static Action pendingAction;
    /// <summary>
    /// Private, so only the Instance getter creates the manager.
    /// </summary>
    private StorageMgr()
    {
        cantBuyList = new List<int>();
        cantBuyList.Add(1106);//幻影碎片机枪

    }
    public static StorageMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new StorageMgr();
            }
            return instance;
        }
    }
    //打开武器界面
    public void LoadUI(System.Action finish, int selectType = 0)
    {
        // The callback is replaced even when the UI is already open, but this call does not invoke
        // it.
        OnLoadFinish = finish;
        if (isExist)
        {
            return;
        }
        // Set before the asynchronous load completes, so a second call made during loading does
        // not request the prefab again.
        isExist = true;
        SelectType = selectType;
        UIManager.Instance.LoadUI("UI/Prefab/Storage", OnLoadStorage);
    }

    void OnLoadStorage(UIBase obj)
    {
        SdkSys.Instance.RequestSdkData();
        storage = obj as UIStorage;
        if (OnLoadFinish != null)
        {
            OnLoadFinish();
        }
        SdkSys.Instance.RequestPush("shopPush",LevelPatternMgr.Instance.GetNormalLevelID());
        // The finished message goes out 0.3 seconds after the load callback has run.
        Timer.Instance.Add(0.3f, 1, () =>
        {
            Messenger.Broadcast<string>("MSG_LOAD_STORAGE_FINISH", "MSG_LOAD_STORAGE_FINISH");
        });
    }
    //关闭武器界面
    public void CloseStorage()
    {
        CloseSelf();
        HallSys.Instance.ShowMainUI(true);
    }

    public void CloseSelf()
    {

        if (storage != null)
        {
            storage.Close(20);
            storage = null;
            // Clearing the instance makes the next Instance access build a fresh manager, which
            // resets SelectType, message and cantBuyList.
            instance = null;
        }
        isExist = false;
    }

    /// <summary>
    /// Weapons in cantBuyList can be bought only while the lucky draw is active: 1106 returns
    /// IsInActiveTime(), any other id returns true.
    /// </summary>
    public bool CanBuyThis(int weapenId)
    {
        for (int i = 0; i < cantBuyList.Count; i++)
        {
            if (cantBuyList[i] == weapenId)
            {
                if (UIGunLuckyDrawMgr.Instance.IsInActiveTime())
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// An attr value matching none of the five GunCornerBack entries gets an empty name.
    /// </summary>
    public string GetGunAttrUiName(GunData gun)
    {
        if (gun.WeaponConfig.attr == (int)GunConsistDefine.GunCornerBack.BJ)
        {
            return "ggj_icon";
        }
        else if (gun.WeaponConfig.attr == (int)GunConsistDefine.GunCornerBack.GB)
        {
            return "gbj_icon";
        }
        else if (gun.WeaponConfig.attr == (int)GunConsistDefine.GunCornerBack.CN)
        {
            return "gjz_icon";
        }
        else if (gun.WeaponConfig.attr == (int)GunConsistDefine.GunCornerBack.MN)
        {
            return "fwsh_icon";
        }
        else if (gun.WeaponConfig.attr == (int)GunConsistDefine.GunCornerBack.JM)
        {
            return "js_icon";
        }
        return string.Empty;
    }

    /// <summary>
    /// weaponOrder 1 to 4 picks a grade sprite name; any other order returns an empty string.
    /// </summary>
    public string GetGunLevelUiName(GunData gun)
    {
        if (gun.WeaponConfig.weaponOrder == 1)
        {
            return "c";
        }
        else if (gun.WeaponConfig.weaponOrder == 2)
        {
            return "B";
        }
        else if (gun.WeaponConfig.weaponOrder == 3)
        {
            return "a";
        }
        else if (gun.WeaponConfig.weaponOrder == 4)
        {
            return "s";
        }
        return string.Empty;
    }
}
