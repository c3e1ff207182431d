/*
 * Pairs one guidance condition with one behavior, both built from config strings, and fires the
 * behavior once after the condition has matched.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 指引数据项；指引条件，是否执行 指引行为
/// </summary>
public class LevelTargetItem
{
    public LevelTargetCondition targetCondition;
    public LevelTargetBehavior targetBehavior;

    //为string list 是为了兼容填写多个参数
    public LevelTargetItem(string triggerType, List<string> triggerParam, string behaviorType, List<string> behaviorParam)
    {
        targetCondition = new LevelTargetCondition(triggerType, triggerParam);
        targetBehavior = new LevelTargetBehavior(behaviorType, behaviorParam);
    }

    //初始化Item数据
    public void InitItem()
    {
        targetCondition.Init();
    }

    //释放
    public  void UninitItem()
    {
        targetCondition.Uninit();
    }

    public void CheckConditionMatched()
    {
        this.targetCondition.CheckConditionMatched();
    }

    /// <summary>
    /// IsExecuted is set before Execute runs, so the behavior fires at most once per match even if
    /// this method is called every frame.
    /// </summary>
    public void BehaviorExecute(LevelTargetComp targetComponent)
    {
         if (this.targetCondition.IsMatched && !this.targetBehavior.IsExecuted)
         {
             this.targetBehavior.IsExecuted = true;
             this.targetBehavior.Execute(targetComponent);
         }
    }

    /// <summary>
    /// Sets both flags together. True marks the step as already done, so its behavior never fires;
    /// false re-arms it, so the condition has to match again.
    /// </summary>
    public void SetBehaviorExecuted(bool enable)
    {
        targetCondition.IsMatched = enable;
        targetBehavior.IsExecuted = enable;
    }
}
