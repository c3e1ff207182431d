/*
 * Guide step that shows the widget named by actionParam and finishes when it is clicked. The click
 * hides it again, unhooks the listener, runs the post action and closes the substep.
 */
using UnityEngine;

public class LoadUIAction : GuideBaseAction
{
	private GameObject clickObject;

	public override void InitGuideAttr(GuideAttr attr)
	{
		guideAttr = attr;
	}

	public override void PerformAction(string param)
	{
		base.PerformAction(param);
		if (guideAttr.voice != null)
		{
			SoundMgr.Instance.PlayGuideClip(guideAttr.voice);
		}
		// Reads guideAttr.actionParam rather than param, so a pre- or post-action use still shows
		// the main action's widget.
		clickObject = GameObject.Find("Client/UI Root/" + guideAttr.actionParam);
		clickObject.SetActive(true);
		UIEventListener.Get(clickObject).onClick += ClickListener;
	}

	public override void FreeAction()
	{
		base.FreeAction();
		if (guideAttr.voice != null)
		{
			SoundMgr.Instance.StopGuideVoice();
		}
	}

	public void ClickListener(GameObject go)
	{
		clickObject.SetActive(false);
		UIEventListener.Get(go).onClick -= ClickListener;
		GuideActionMgr.Instance.DealPostAction(guideAttr);
		GuideMgr.Instance.on_Trigger_SubStep_Finish(guideAttr.guideStep, guideAttr.guideSubStep);
	}
}
