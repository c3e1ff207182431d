using System;
using UnityEngine;

/// <summary>
/// One switch (trigger area) of a level's data, finished when the hero reaches it.
/// </summary>
[Serializable]
public class LevelSwitchInfo
{
    public int id;
    public Vector3 Position;
    public float radius = 2f;
}
