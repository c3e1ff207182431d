using System;
using UnityEngine;

/// <summary>
/// Loads screens: the view file at a Resources path is instantiated under the kept UI root
/// ("Client/UI Root"), named after the view (the last part of the path), and handed to the
/// caller as its UIBase; then "MSG_UI_Load_accomplish" (view name, UIBase) is broadcast.
/// BlockInput keeps whether input is blocked while a screen change runs.
/// </summary>
public class UIManager
{
    public const string UIRootPath = "Client/UI Root";

    private static UIManager instance;

    public static UIManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// True while input is blocked (BlockInput(true) until BlockInput(false)).
    /// </summary>
    public bool IsBlockInput { get; private set; }

    public void LoadUI(string path, Action<UIBase> onLoaded)
    {
        GameObject prefab = Resources.Load(path) as GameObject;
        if (prefab == null)
        {
            Debug.LogError("UIManager.LoadUI: no view " + path);
            return;
        }
        GameObject root = GameObject.Find(UIRootPath);
        GameObject view = UnityEngine.Object.Instantiate(prefab, root != null ? root.transform : null);
        view.name = path.Substring(path.LastIndexOf('/') + 1);
        UIBase ui = view.GetComponent<UIBase>();
        if (onLoaded != null)
        {
            onLoaded(ui);
        }
        Messenger.Broadcast<string, UIBase>("MSG_UI_Load_accomplish", view.name, ui);
    }

    public void BlockInput(bool block)
    {
        IsBlockInput = block;
    }
}
