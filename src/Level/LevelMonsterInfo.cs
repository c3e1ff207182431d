using System;
using UnityEngine;

/// <summary>
/// One enemy placed in a level's data: its EnemyAttr id, where it stands, and its drop id.
/// </summary>
[Serializable]
public class LevelMonsterInfo
{
    public int id;
    public Vector3 Position;
    public Vector3 Rotate;
    public int dropId;
}
