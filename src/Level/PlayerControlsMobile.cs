using System;
using UnityEngine;

/// <summary>
/// Touch controls of the hero: the battle screen's sticks and buttons call these.
/// </summary>
public static class PlayerControlsMobile
{
    public static Rocker.RockerData LastRocker;
    public static bool JumpRequested;

    private static Agent Hero
    {
        get { return LevelSys.Instance != null ? LevelSys.Instance.GetHero() : null; }
    }

    public static void OnRockerEvent(Rocker.RockerData data)
    {
        LastRocker = data;
        Agent hero = Hero;
        if (hero != null && data != null && data.name == "Fire")
        {
            hero.BlackBoard.Desires.WeaponTriggerOn = true;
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
        if (hero == null || hero.WeaponComponent.GetCurrentWeapon() == null)
        {
            return;
        }
        hero.WeaponComponent.ResetAmmunition(hero.WeaponComponent.GetCurrentWeapon().MaxAmmoInWeapon);
    }

    public static void UseItem(GameObject go)
    {
        Agent hero = Hero;
        if (hero != null)
        {
            Messenger.Broadcast<Agent>("MSG_BATTLEITEM_USE", hero);
        }
    }

    public static void Fire(Action onDone)
    {
        Agent hero = Hero;
        if (hero != null)
        {
            hero.BlackBoard.Desires.WeaponTriggerOn = true;
        }
        if (onDone != null)
        {
            onDone();
        }
    }
}
