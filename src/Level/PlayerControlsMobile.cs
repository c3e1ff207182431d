using System;
using UnityEngine;

/// <summary>
/// Touch controls of the hero: the battle screen's sticks and buttons call these.
/// </summary>
public static class PlayerControlsMobile
{
    public static Rocker.RockerData LastRocker;
    public static bool JumpRequested;
    private static int walkFrame = -1;

    /// <summary>
    /// Degrees the hero turns for each pixel the move stick is dragged sideways.
    /// </summary>
    public const float TurnPerPixel = 0.5f;

    /// <summary>
    /// Units the hero walks along his facing for each pixel the move stick is dragged up (forward) or down (back).
    /// </summary>
    public const float WalkPerPixel = 0.1f;

    private static Agent Hero
    {
        get { return LevelSys.Instance != null ? LevelSys.Instance.GetHero() : null; }
    }

    /// <summary>
    /// The fire stick holds the trigger while pressed; a drag of any other stick turns the hero (sideways) and walks
    /// him (up or down).
    /// </summary>
    public static void OnRockerEvent(Rocker.RockerData data)
    {
        LastRocker = data;
        Agent hero = Hero;
        if (hero == null || data == null)
        {
            return;
        }
        if (data.name == "Fire")
        {
            hero.BlackBoard.Desires.WeaponTriggerOn = data.isPress;
        }
        else
        {
            if (data.delta.x != 0f)
            {
                hero.BlackBoard.Desires.Rotation = Quaternion.Euler(0f, data.delta.x * TurnPerPixel, 0f) * hero.Transform.rotation;
            }
            // A stick sends one drag a frame; each handler hooked to it delivers that drag again.
            if (data.delta.y != 0f && walkFrame != Time.frameCount)
            {
                walkFrame = Time.frameCount;
                hero.BlackBoard.Desires.Walk += data.delta.y * WalkPerPixel;
            }
        }
    }

    public static void OnChangeWeapon(GunData gun)
    {
        if (gun != null && Hero != null)
        {
            LevelSys.Instance.SwitchPlayerGun(gun);
        }
    }

    public static void Jump(GameObject go)
    {
        JumpRequested = true;
    }

    public static void OnReload(GameObject go)
    {
        Agent hero = Hero;
        if (hero != null)
        {
            hero.Reload();
        }
    }

    public static void UseItem(GameObject go)
    {
        Agent hero = Hero;
        if (hero != null)
        {
            Messenger.Broadcast<Agent>("MSG_BATTLEITEM_USE", hero);
        }
    }

    /// <summary>
    /// One shot (the sniper's on leaving the scope), then onDone.
    /// </summary>
    public static void Fire(Action onDone)
    {
        Agent hero = Hero;
        if (hero != null)
        {
            hero.FireOnce();
        }
        if (onDone != null)
        {
            onDone();
        }
    }
}
