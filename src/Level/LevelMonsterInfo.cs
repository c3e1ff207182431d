using System;
using UnityEngine;

/// <summary>
/// One enemy placed in a level's data: its EnemyAttr id, where it stands, its drop id and the gun it
/// carries (a WeaponDataEnemy id: weapon id × 1000 + level; 0 for none).
/// </summary>
[Serializable]
public class LevelMonsterInfo
{
    public int id;
    public Vector3 Position;
    public Vector3 Rotate;
    public int dropId;
    public int gunId;
}
