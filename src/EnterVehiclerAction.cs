/*
 * Guide step that waits for other code to invoke the static enterVehiclerCall hook, then runs the
 * post action and finishes the substep.
 */
using UnityEngine;

public class EnterVehiclerAction : GuideBaseAction
{
	public delegate void EnterVehiclerCall();

	public static EnterVehiclerCall enterVehiclerCall;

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
		enterVehiclerCall = EnteredFinishListener;
	}

	public override void FreeAction()
	{
		base.FreeAction();
		if (guideAttr.voice != null)
		{
			SoundMgr.Instance.StopGuideVoice();
		}
	}

	public void EnteredFinishListener()
	{
		// The hook is cleared first so a second call cannot finish the substep twice.
		enterVehiclerCall = null;
		GuideActionMgr.Instance.DealPostAction(guideAttr);
		GuideMgr.Instance.on_Trigger_SubStep_Finish(guideAttr.guideStep, guideAttr.guideSubStep);
	}
}
