using UnityEngine;

/// <summary>
/// A placed point of the level data: position, rotation (euler angles) and scale.
/// </summary>
public class NormalAttr
{
    public Vector3 Position;
    public Vector3 Rotate;
    public Vector3 Scale;
}
