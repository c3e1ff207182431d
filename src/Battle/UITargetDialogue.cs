using UnityEngine;

/// <summary>
/// The timed level-target dialogue panel (TargetPanel/dialogue): a label, driven by LevelTargetComp.
/// </summary>
public class UITargetDialogue : MonoBehaviour
{
}
