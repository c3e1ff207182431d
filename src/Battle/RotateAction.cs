using System.Collections;
using UnityEngine;

/// <summary>
/// "rotate" step: waits until the hero has turned by the number of degrees in param (any turn
/// when param gives none), then ends the substep.
/// </summary>
public class RotateAction : GuideBaseAction
{
    private Coroutine routine;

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
        float angle = 0f;
        float.TryParse(param, out angle);
        routine = Client.StartMonoCoroutine(WaitRotate(Mathf.Abs(angle)));
    }

    public override void FreeAction()
    {
        base.FreeAction();
        if (guideAttr.voice != null)
        {
            SoundMgr.Instance.StopGuideVoice();
        }
        if (routine != null)
        {
            Client.StopMonoCoroutine(routine);
            routine = null;
        }
    }

    private IEnumerator WaitRotate(float angle)
    {
        Agent hero = LevelSys.Instance.GetHero();
        float lastYaw = hero.Transform.rotation.eulerAngles.y;
        float turned = 0f;
        while (turned <= 0f || turned < angle)
        {
            yield return null;
            float yaw = hero.Transform.rotation.eulerAngles.y;
            // The change is taken the short way round, so 350° -> 10° counts as 20°.
            float delta = Mathf.Repeat(yaw - lastYaw + 180f, 360f) - 180f;
            turned += Mathf.Abs(delta);
            lastYaw = yaw;
        }
        routine = null;
        GuideActionMgr.Instance.DealPostAction(guideAttr);
        GuideMgr.Instance.on_Trigger_SubStep_Finish(guideAttr.guideStep, guideAttr.guideSubStep);
    }
}
