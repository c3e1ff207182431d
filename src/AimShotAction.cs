using UnityEngine;

/// <summary>
/// Finishes its substep at once if an enemy is already targeted; otherwise it waits for
/// aimeShotCall to be invoked.
/// </summary>
public class AimShotAction : GuideBaseAction
{
	public delegate void AimedShotCall();

	/// <summary>
	/// Static hook cleared on first use or when the step is freed, so at most one pending aim step
	/// is answered per Perform.
	/// </summary>
	public static AimedShotCall aimeShotCall = null;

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
		AgentBlackBoard nowBlackActor = BattleMgr.Ins.GetNowBlackActor();
		if (nowBlackActor != null && nowBlackActor.DangerousEnemy != null)
		{
			GuideActionMgr.Instance.DealPostAction(guideAttr);
			GuideMgr.Instance.on_Trigger_SubStep_Finish(guideAttr.guideStep, guideAttr.guideSubStep);
		}
		else
		{
			aimeShotCall = AimedFinishListener;
		}
	}

	public override void FreeAction()
	{
		base.FreeAction();
		// A freed step lets go of the hook, so a later aim finishes no stale substep.
		aimeShotCall = null;
		if (guideAttr.voice != null)
		{
			SoundMgr.Instance.StopGuideVoice();
		}
	}

	public void AimedFinishListener()
	{
		// Cleared first so repeated calls from the caller cannot finish the substep twice.
		aimeShotCall = null;
		GuideActionMgr.Instance.DealPostAction(guideAttr);
		GuideMgr.Instance.on_Trigger_SubStep_Finish(guideAttr.guideStep, guideAttr.guideSubStep);
	}
}
