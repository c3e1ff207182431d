// Stand-in for the Unity engine's SceneManager: scenes are not written, so a loaded scene is empty; loading
// destroys the roots not kept by DontDestroyOnLoad and raises sceneLoaded, at the start of the next frame.
using System;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public bool isLoaded { get { return name != null; } }
    }

    public static class SceneManager
    {
        static Scene active;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }

        public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadScene(sceneName); }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            LoadScene(sceneName);
            return new AsyncOperation();
        }

        internal static void DoLoad()
        {
            string sceneName = Engine.pendingScene;
            Engine.pendingScene = null;
            Engine.UnloadScene();
            active = new Scene { name = sceneName };
            Time.LevelLoaded();
            // As in Unity, a handler's exception is logged and the frame goes on.
            if (sceneLoaded != null)
            {
                foreach (Action<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
                {
                    try { handler(active, LoadSceneMode.Single); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            }
        }

        internal static void ResetScene() { active = default(Scene); sceneLoaded = null; }
    }
}

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get { return Engine.pendingScene == null; } }
        public float progress { get { return isDone ? 1f : 0f; } }
        public bool allowSceneActivation = true;
    }
}
