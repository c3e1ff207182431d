using UnityEngine;

/// <summary>
/// "showui" step: shows every widget named in the comma list of param (paths under the UI root);
/// the counterpart of HideUIAction. Hidden widgets are found through the UI root, since
/// GameObject.Find only sees active objects.
/// </summary>
public class ShowUIAction : GuideBaseAction
{
    public override void InitGuideAttr(GuideAttr attr)
    {
        guideAttr = attr;
    }

    public override void PerformAction(string param)
    {
        base.PerformAction(param);
        GameObject root = GameObject.Find(UIManager.UIRootPath);
        string[] array = param.Split(',');
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].Length == 0)
            {
                continue;
            }
            Transform widget = root.transform.Find(array[i]);
            if (widget != null)
            {
                widget.gameObject.SetActive(true);
            }
        }
    }

    public override void FreeAction()
    {
        base.FreeAction();
    }
}
