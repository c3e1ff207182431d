using System.Collections;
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
        Show(param);
        // A screen opened in the frame the step began sets up its widgets in its Start, which may
        // hide them again (the fire stick while auto-fire is on): they are shown once more after it.
        Client.StartMonoCoroutine(ShowAtEndOfFrame(param));
    }

    private IEnumerator ShowAtEndOfFrame(string param)
    {
        yield return new WaitForEndOfFrame();
        Show(param);
    }

    private void Show(string param)
    {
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
