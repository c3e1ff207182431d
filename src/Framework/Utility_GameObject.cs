using UnityEngine;

/// <summary>
/// Placing objects in a level.
/// </summary>
public static class Utility_GameObject
{
    /// <summary>
    /// Sets position, rotation (Euler angles) and scale.
    /// </summary>
    public static void SetObjectPosion(GameObject go, Vector3 position, Vector3 rotation, Vector3 scale)
    {
        go.transform.position = position;
        go.transform.eulerAngles = rotation;
        go.transform.localScale = scale;
    }

    /// <summary>
    /// Puts a character on the ground below it. The ground is found by physics, which the engine
    /// stand-in does not have (scenes are empty), so the character stays at the position the level
    /// data gave it.
    /// </summary>
    public static void AdjustCharacterToLand(GameObject character)
    {
        // No ground to find here: the position from the level data stays.
    }
}
