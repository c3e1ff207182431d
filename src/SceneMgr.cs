using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads scenes and enters the system of the scene once it has loaded.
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

    public void LoadLevel(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }
}
