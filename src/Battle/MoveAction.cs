using System.Collections;
using UnityEngine;

/// <summary>
/// "move" step: waits until the hero has walked up to the scene object named by param (or, when
/// param names none, has walked reachDistance away from where he stood), then ends the substep.
/// </summary>
public class MoveAction : GuideBaseAction
{
    private const float reachDistance = 1.5f;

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
        GameObject target = string.IsNullOrEmpty(param) ? null : GameObject.Find(param);
        routine = Client.StartMonoCoroutine(WaitMove(target));
    }

    public override void FreeAction()
    {
        base.FreeAction();
        if (guideAttr.voice != null)
        {
            SoundMgr.Instance.StopGuideVoice();
        }
        StopWait();
    }

    private IEnumerator WaitMove(GameObject target)
    {
        Agent hero = LevelSys.Instance.GetHero();
        Vector3 goal = target != null ? target.transform.position : hero.Position;
        while (true)
        {
            float dis = Vector3.Distance(hero.Position, goal);
            if (target != null ? dis <= reachDistance : dis >= reachDistance)
            {
                break;
            }
            yield return null;
        }
        routine = null;
        GuideActionMgr.Instance.DealPostAction(guideAttr);
        GuideMgr.Instance.on_Trigger_SubStep_Finish(guideAttr.guideStep, guideAttr.guideSubStep);
    }

    private void StopWait()
    {
        if (routine != null)
        {
            Client.StopMonoCoroutine(routine);
            routine = null;
        }
    }
}
