/*
 * Lazily created singleton that opens the role screen through UIManager, keeps the loaded UIRole,
 * then runs a stored callback, requests SDK data and a push, and broadcasts a load message.
 * CloseRole clears the open flag so LoadUI can load again, and TurnSelectItem spends NeedSelect
 * once to pick a role entry.
 */
using UnityEngine;
using System;

public class UIRoleMgr
{
    private static UIRoleMgr instance;
    private UIRole role;
    private Action OnLoadFinish;
    private bool isExist = false;

    public int NeedSelect = 0;


    public UIRoleMgr()
    {

    }

    public static UIRoleMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIRoleMgr();
            }
            return instance;
        }
    }

    public void LoadUI(Action finish , int needSelect = 0)
    {
        // Stored before the open check, so a repeat call replaces the callback that a
        // still-pending load will run.
        OnLoadFinish = finish;

        if (isExist)
        {
            return;
        }
        // Set before the load finishes, so calls during loading start no second load.
        isExist = true;
        NeedSelect = needSelect;
        UIManager.Instance.LoadUI("UI/Prefab/Role", OnLoadRole);
    }

    void OnLoadRole(UIBase obj)
    {
        SdkSys.Instance.RequestSdkData();
        RoleTalentMgr.Instance.RefreshRole();
        role = obj as UIRole;
        if (OnLoadFinish != null)
        {
            OnLoadFinish();
        }

        SdkSys.Instance.RequestPush("rolePush", LevelPatternMgr.Instance.GetNormalLevelID());
        ///成功载入角色界面
        Messenger.Broadcast<string>("MSG_LOAD_ROLE_FINISH", "MSG_LOAD_ROLE_FINISH");
    }

    public void CloseRole()
    {
        if (role != null)
        {
            role.Close(20);
            role = null;
        }
        isExist = false;
            HallSys.Instance.ShowMainUI(true);
    }

    public void TurnSelectItem(int roleID)
    {
        if (role != null && NeedSelect != 0)
        {
            role.OnToggleType();
            // Entries are found by child name, e.g. roleID 3 finds ".../down_grid/3".
            Transform select = role.transform.Find("roleInfo/rolelist/down_scrollview/down_grid/"+roleID);
            if (select != null)
            {
                role.OnClickShow(select.gameObject);
            }
            // Cleared so the selection happens once per nonzero needSelect.
            NeedSelect = 0;
        }
    }

}
