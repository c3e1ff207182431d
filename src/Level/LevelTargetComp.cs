/*
 * Turns the level data's target entries into LevelTargetItem objects when the mode starts, and
 * drives them each frame once the battle screen exists. Each frame every item first checks its
 * trigger and then runs its behaviour, receiving this component so that behaviours can call the
 * public show and hide methods for the tip, dialogue and finish panels. Those methods go through
 * two helpers: one toggles a panel and may set its first label's text, the other toggles the
 * panel's child named frame.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scripted level targets: the level data's trigger/behaviour pairs are checked every frame and
/// their behaviours drive the battle screen's target tip, dialogue and finish panels.
/// </summary>
public class LevelTargetComp : ModeCompBase
{
    private List<LevelTargetItem> m_items = new List<LevelTargetItem>();

    public LevelTargetComp() { }

    public override void Initialize()
    {
        base.Initialize();
        m_type = ModeComponentType.COMP_TARGET;
        m_items.Clear();
        // Requires a current level; its data file name selects which targets are loaded.
        LevelDataInfo info = LevelBatchDataCenter.CreateLevelObjectWithFile(LevelSys.Instance.GetCurLevelAttr().levelDataName);
        if (info != null && info.targets != null)
        {
            for (int i = 0; i < info.targets.Length; i++)
            {
                LevelTargetInfo target = info.targets[i];
                // Items keep the data's order, which is the order they are checked and executed.
                LevelTargetItem item = new LevelTargetItem(target.triggerType, target.triggerParam, target.behaviorType, target.behaviorParam);
                item.InitItem();
                m_items.Add(item);
            }
        }
    }

    public override void Uninitialize()
    {
        base.Uninitialize();
        for (int i = 0; i < m_items.Count; i++)
        {
            m_items[i].UninitItem();
        }
        m_items.Clear();
    }

    public override void Update()
    {
        base.Update();
        // Until the battle screen exists, no item is checked or executed.
        if (BattleMgr.Ins.uiBattle == null)
        {
            return;
        }
        for (int i = 0; i < m_items.Count; i++)
        {
            m_items[i].CheckConditionMatched();
            m_items[i].BehaviorExecute(this);
        }
    }

    private static void SetPanel(Component panel, bool show, string text)
    {
        if (panel == null)
        {
            return;
        }
        panel.gameObject.SetActive(show);
        // A null text leaves the label's current text in place, which is how the hide methods
        // avoid touching it.
        if (text != null)
        {
            UILabel label = panel.GetComponentInChildren<UILabel>();
            if (label != null)
            {
                label.text = text;
            }
        }
    }

    private static void SetFrame(Component panel, bool show)
    {
        if (panel == null)
        {
            return;
        }
        // Looks for a direct child named frame; a panel without one is left as it is.
        Transform frame = panel.transform.Find("frame");
        if (frame != null)
        {
            frame.gameObject.SetActive(show);
        }
    }

    // The tip's calls come delayed (coroutines on the kept Client), possibly after the battle screen is gone.
    private static UITargetTip Tip
    {
        get { return BattleMgr.Ins.uiBattle != null ? BattleMgr.Ins.uiBattle.targetTip : null; }
    }

    public void ShowTargetTip(string text, bool withFrame)
    {
        SetPanel(Tip, true, text);
        SetFrame(Tip, withFrame);
    }

    public void HideTargetTipFrame()
    {
        SetFrame(Tip, false);
    }

    public void HideTargetTip()
    {
        SetPanel(Tip, false, null);
    }

    public void ShowTargetDialogue(string text, float seconds)
    {
        SetPanel(BattleMgr.Ins.uiBattle.targetDialogue, true, text);
        Timer.Instance.Add(seconds, 1, () =>
        {
            if (BattleMgr.Ins.uiBattle != null)
            {
                SetPanel(BattleMgr.Ins.uiBattle.targetDialogue, false, null);
            }
        });
    }

    public void ShowTargetFinish(string text)
    {
        SetPanel(BattleMgr.Ins.uiBattle.targetFinish, true, text);
    }

    public void FadeTargetFinish(float delay)
    {
        SetPanel(BattleMgr.Ins.uiBattle.targetFinish, false, null);
    }
}
