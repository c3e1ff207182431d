/*
 * Shows one rules window at a time: LoadUI closes any open one, then asks UIManager for the prefab
 * and, in the load callback, fills the two labels and wires the close button to CloseSelf.
 */
using UnityEngine;

/// <summary>
/// The rules window ("UI/Prefab/Rule"): a title, the rule text and a close button.
/// </summary>
public class UIRuleMgr
{
    private static UIRuleMgr instance;

    public static UIRuleMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIRuleMgr();
            }
            return instance;
        }
    }

    private UIBase window;

    public void LoadUI(string title, string content)
    {
        // Closing first means a window already shown is closed rather than left under the new one.
        CloseSelf();
        UIManager.Instance.LoadUI("UI/Prefab/Rule", (UIBase ui) =>
        {
            window = ui;
            ui.transform.Find("lblTitle").GetComponent<UILabel>().text = title;
            ui.transform.Find("lblContent").GetComponent<UILabel>().text = content;
            UIHelper.AddClickCallback(ui.transform, "btnClose", (GameObject go) => CloseSelf());
        });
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
