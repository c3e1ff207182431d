/*
 * Runs one guidance action on a LevelTargetComp, chosen by the TargetBehaviorType that is parsed
 * from the config name. Its string parameters are read by position. Timed actions parse a delay in
 * seconds and start a coroutine through Client, which waits and then calls the component; the
 * other actions call the component at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelTargetBehavior
{
    TargetBehaviorType id;
    bool isExecuted;
    //每个行为需要的参数
    List<string> param;
    float delay;
    //委托
    System.Action action;
    public LevelTargetBehavior(string behaviorid, List<string> behavList)
    {
        // Enum.Parse throws if behaviorid is not the name of a TargetBehaviorType.
        this.id = (TargetBehaviorType)System.Enum.Parse(typeof(TargetBehaviorType), behaviorid);
        this.param = behavList;
    }

    public bool IsExecuted
    {
        get { return isExecuted; }
        set { isExecuted = value; }
    }

    public void Execute(LevelTargetComp targetComponent)
    {
        switch (id)
        {

            // param[0] is passed to ShowTargetTip and param[1] is the delay. If float.TryParse
            // fails, delay is set to 0.
            case TargetBehaviorType.ShowFrameTip://显示指引边框
                //显示出来
                action = () =>
                {
                    targetComponent.ShowTargetTip(param[0], true);
                };
                float.TryParse(param[1], out delay);
                Client.StartMonoCoroutine(DelayToCall(delay, action));
                break;
            case TargetBehaviorType.DelayHideFrame:
                float.TryParse(param[0], out delay);
                Client.StartMonoCoroutine(DelayToCall(delay, targetComponent.HideTargetTipFrame));
                break;
            case TargetBehaviorType.DelayHideFrameTip:
                float.TryParse(param[0], out delay);
                Client.StartMonoCoroutine(DelayToCall(delay, targetComponent.HideTargetTip));
                break;
            case TargetBehaviorType.ShowNoFrameTip:
                //显示出来
                action = () =>
                {
                    targetComponent.ShowTargetTip(param[0], false);
                };
                float.TryParse(param[1], out delay);
                Client.StartMonoCoroutine(DelayToCall(delay, action));
                break;
            case TargetBehaviorType.DelayHideNoFrameTip:
                float.TryParse(param[0], out delay);
                Client.StartMonoCoroutine(DelayToCall(delay, targetComponent.HideTargetTip));
                break;
            case TargetBehaviorType.ShowDialogue:
                // Unlike the delayed cases, this uses float.Parse, which throws when param[1] is
                // not a number.
                targetComponent.ShowTargetDialogue(param[0], float.Parse(param[1]));
                break;
            case TargetBehaviorType.ShowTargetFinish:
                targetComponent.ShowTargetFinish(param[0]);
                break;
            case TargetBehaviorType.DelayHideTargetFinish:
                float.TryParse(param[0], out delay);
                // The fade length reuses the same delay. The lambda reads the delay field when it
                // runs, not when it is built.
                action = () =>
                {
                    targetComponent.FadeTargetFinish(delay);
                };
                Client.StartMonoCoroutine(DelayToCall(delay, action));
                break;
        }
    }


    /// <summary>
    /// WaitForSeconds counts scaled game time, so a time scale of zero also holds the call back.
    /// </summary>
    IEnumerator DelayToCall(float delayTime, System.Action call)
    {
        yield return new WaitForSeconds(delayTime);
        call();
    }
}
