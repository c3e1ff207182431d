using UnityEngine;

/// <summary>
/// The gun model shown on a screen (the weapon screen's turntable), under a parent transform. The
/// model is the object loaded from "Prefabs/Weapon/&lt;weaponModel&gt;", or an empty placeholder
/// object of that name when no such view file exists.
/// </summary>
public class UIGun
{
    private Transform parent;

    public GameObject CurGunModel { get; private set; }

    public UIGun(Transform parent)
    {
        this.parent = parent;
    }

    /// <summary>
    /// Replaces the shown model with the given weapon model.
    /// </summary>
    public void ChangeGun(string weaponModel, int renderDepth)
    {
        UnInitialize();
        GameObject prefab = Resources.Load<GameObject>("Prefabs/Weapon/" + weaponModel);
        if (prefab != null)
        {
            CurGunModel = Object.Instantiate(prefab, parent);
        }
        else
        {
            CurGunModel = new GameObject(weaponModel);
            CurGunModel.transform.SetParent(parent, false);
        }
        CurGunModel.name = weaponModel;
        CurGunModel.SetActive(true);
    }

    public void UnInitialize()
    {
        if (CurGunModel != null)
        {
            Object.Destroy(CurGunModel);
            CurGunModel = null;
        }
    }
}
