using System;
using UnityEngine;

/// <summary>
/// Pop-up windows. ChangeName ("UI/Prefab/ChangeName") shows a name field filled with args[0];
/// OK saves the name as the player's nickname, closes, broadcasts "MSG_CREATE_ROLE_SUCCEED" and
/// calls callBack once; the close button only closes.
/// </summary>
public static class POPMgr
{
    public enum POPTYPE
    {
        ChangeName,
    }

    /// <summary>
    /// Called once after the next confirmed window.
    /// </summary>
    public static Action callBack;

    private static UIBase window;

    public static void POPWindow(POPTYPE type, params string[] args)
    {
        Close();
        if (type == POPTYPE.ChangeName)
        {
            UIManager.Instance.LoadUI("UI/Prefab/ChangeName", (UIBase ui) =>
            {
                window = ui;
                UIInput input = ui.transform.Find("iptName").GetComponent<UIInput>();
                input.value = args.Length > 0 ? args[0] : "";
                UIHelper.AddClickCallback(ui.transform, "btnOk", (GameObject go) =>
                {
                    UserMgr.Instance.SetNickName(input.value);
                    Close();
                    Messenger.Broadcast("MSG_CREATE_ROLE_SUCCEED");
                    Action call = callBack;
                    callBack = null;
                    if (call != null)
                    {
                        call();
                    }
                });
                UIHelper.AddClickCallback(ui.transform, "btnClose", (GameObject go) => Close());
            });
        }
    }

    private static void Close()
    {
        if (window != null)
        {
            window.Close();
            window = null;
        }
    }
}
