/*
 * Hides each comma-separated widget path under the UI root. Names that are not found are skipped,
 * and nothing shows the widgets again when the step is freed.
 */
using System.Collections;
using UnityEngine;

public class HideUIAction : GuideBaseAction
{
	public override void InitGuideAttr(GuideAttr attr)
	{
		guideAttr = attr;
	}

	public override void PerformAction(string param)
	{
		base.PerformAction(param);
		string[] widgetNames = param.Split(',');
		for (int i = 0; i < widgetNames.Length; i++)
		{
			GameObject gameObject = GameObject.Find("Client/UI Root/" + widgetNames[i]);
			if (gameObject != null)
			{
				gameObject.SetActive(false);
			}
		}
	}

	public override void FreeAction()
	{
		base.FreeAction();
	}

	/// <summary>
	/// Does the same hiding as PerformAction, but after two end-of-frame waits, so widgets created
	/// during those frames are found too.
	/// </summary>
	private System.Collections.IEnumerator HideCoroutine(string param)
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		string[] widgetNames = param.Split(',');
		for (int i = 0; i < widgetNames.Length; i++)
		{
			GameObject gameObject = GameObject.Find("Client/UI Root/" + widgetNames[i]);
			if (gameObject != null)
			{
				gameObject.SetActive(false);
			}
		}
	}
}
