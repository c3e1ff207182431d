using UnityEngine;

/// <summary>
/// The level-target tip panel (TargetPanel/tip): a label and an optional "frame" child, driven by LevelTargetComp.
/// </summary>
public class UITargetTip : MonoBehaviour
{
}
