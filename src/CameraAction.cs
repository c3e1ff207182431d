/*
 * Guide step that plays the step's voice clip when performed and stops it when freed, with AI
 * paused in between by the base class.
 */
using UnityEngine;

public class CameraAction : GuideBaseAction
{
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
	}

	public override void FreeAction()
	{
		base.FreeAction();
		if (guideAttr.voice != null)
		{
			SoundMgr.Instance.StopGuideVoice();
		}
	}

	public void ShowGuideUI()
	{
	}

	public void ClickListener(GameObject go)
	{
	}
}
