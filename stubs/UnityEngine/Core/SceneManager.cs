// Stand-in for Unity's UnityEngine.SceneManagement.SceneManager and UnityEngine.AsyncOperation: not the real engine.
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// A scene load in progress; <see cref="isDone"/> turns true once the scene is loaded.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }

        /// <summary>Kept only: the scene is shown as soon as it is loaded.</summary>
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// How a scene is loaded: Single replaces the loaded scene.
    /// </summary>
    public enum LoadSceneMode
    {
        Single = 0
    }

    /// <summary>
    /// Loads the scenes that the host registered (EngineHost.RegisterScene) at the end of the frame.
    /// </summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            World.RequestScene(sceneName, null);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var operation = new AsyncOperation();
            World.RequestScene(sceneName, operation);
            return operation;
        }
    }
}
