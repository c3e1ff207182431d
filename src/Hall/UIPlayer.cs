using UnityEngine;

/// <summary>
/// The hero model shown on the main menu, holding a gun model. The hero is the object loaded from
/// "Prefabs/Hero/&lt;heroModel&gt;" and the gun from "Prefabs/Weapon/&lt;weaponModel&gt;"; each is an empty
/// placeholder object of that name when no such view file exists.
/// </summary>
public class UIPlayer
{
    private GameObject heroModel;
    private GameObject gunModel;

    public void Initialize(int configID, GameObject parent, PlayerDataComp data, int renderDepth)
    {
        PlayerAttr attr = DataCenter.Instance.PlayerAttrDB[configID];
        heroModel = LoadModel("Prefabs/Hero/", attr.heroModel.ToString(), parent.transform);
    }

    /// <summary>
    /// Puts the given weapon model in the hero's hands, replacing the one held.
    /// </summary>
    public void ChangeGun(string weaponModel)
    {
        if (gunModel != null)
        {
            Object.Destroy(gunModel);
        }
        gunModel = LoadModel("Prefabs/Weapon/", weaponModel, heroModel.transform);
    }

    /// <summary>
    /// Plays the hero's show animation when the model has an Animator.
    /// </summary>
    public void PlayUIAnimation(MonoBehaviour owner)
    {
        Animator animator = heroModel.GetComponentInChildren<Animator>();
        if (animator != null)
        {
            animator.Play("show");
        }
    }

    public void UnInitialize()
    {
        if (heroModel != null)
        {
            Object.Destroy(heroModel);
            heroModel = null;
            gunModel = null;
        }
    }

    static GameObject LoadModel(string folder, string modelName, Transform parent)
    {
        GameObject model;
        GameObject prefab = Resources.Load<GameObject>(folder + modelName);
        if (prefab != null)
        {
            model = Object.Instantiate(prefab, parent);
        }
        else
        {
            model = new GameObject(modelName);
            model.transform.SetParent(parent, false);
        }
        model.name = modelName;
        model.SetActive(true);
        return model;
    }
}
