using UnityEngine;

/// <summary>
/// The "target finished" panel (TargetPanel/finish): a label, driven by LevelTargetComp.
/// </summary>
public class UITargetFinish : MonoBehaviour
{
}
