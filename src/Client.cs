using System.Collections;
using UnityEngine;

/// <summary>
/// The game's start: sits on the kept "Client" object (with the "UI Root" under it), creates the systems and
/// loads the Main scene; runs the game's coroutines for classes that are not MonoBehaviours.
/// </summary>
public class Client : MonoBehaviour
{
    static Client instance;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        if (transform.Find("UI Root") == null)
        {
            GameObject uiRoot = new GameObject("UI Root");
            uiRoot.AddComponent<UIRoot>();
            uiRoot.transform.SetParent(transform, false);
        }
        SceneMgr.Instance.LoadLevel("Main");
    }

    public static Coroutine StartMonoCoroutine(IEnumerator routine)
    {
        return instance.StartCoroutine(routine);
    }

    public static void StopMonoCoroutine(Coroutine routine)
    {
        if (instance != null && routine != null)
        {
            instance.StopCoroutine(routine);
        }
    }
}
