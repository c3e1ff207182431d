using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads scenes and enters the system of the scene once it has loaded: the hall on Main, the level driver on a
/// level scene.
/// </summary>
public class SceneMgr
{
    static SceneMgr instance;

    public static SceneMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SceneMgr();
            }
            return instance;
        }
    }

    SceneMgr()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    public void LoadLevel(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == "Main")
        {
            if (LevelSys.Instance.IsActive())
            {
                LevelSys.Instance.Exit();
            }
            HallSys.Instance.Init();
        }
        else
        {
            HallSys.Instance.UnInit();
            LevelSys.Instance.Enter();
        }
    }
}
