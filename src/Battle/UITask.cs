using UnityEngine;

/// <summary>
/// The task panel of the battle screen (task/anchor/taskMajor), slid in and out by its TweenPosition.
/// </summary>
public class UITask : MonoBehaviour
{
}
