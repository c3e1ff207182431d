using UnityEngine;

/// <summary>
/// The confirm window ("UI/Prefab/BuyConfirm"): a message, an OK button that calls OnClickCall
/// (set by the caller before or after LoadUI; the caller closes the window) and a cancel button
/// that closes it.
/// </summary>
public class UIBuyConfirmMgr
{
    private static UIBuyConfirmMgr instance;

    public static UIBuyConfirmMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIBuyConfirmMgr();
            }
            return instance;
        }
    }

    public UIEventListener.VoidDelegate OnClickCall;

    public UIBuyConfirmMgr()
    {
        // A window left open over the main menu goes with it.
        Messenger.AddListener<string>("MSG_LOAD_MAIN_EXIT", (string msg) => CloseSelf());
    }

    private UIBase window;

    public void LoadUI(string message)
    {
        CloseSelf();
        UIManager.Instance.LoadUI("UI/Prefab/BuyConfirm", (UIBase ui) =>
        {
            window = ui;
            ui.transform.Find("lblContent").GetComponent<UILabel>().text = message;
            UIHelper.AddClickCallback(ui.transform, "btnOk", OnClickOk);
            UIHelper.AddClickCallback(ui.transform, "btnCancel", (GameObject go) => CloseSelf());
        });
    }

    private void OnClickOk(GameObject go)
    {
        if (OnClickCall != null)
        {
            OnClickCall(go);
        }
    }

    public void CloseSelf()
    {
        if (window != null)
        {
            window.Close();
            window = null;
        }
    }
}
