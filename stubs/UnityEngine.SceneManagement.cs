// Stand-in for UnityEngine.SceneManagement: scenes are built by the host on sceneLoaded.
using System;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private static Scene _active;
        private static string _pending;

        /// <summary>Raised after the old scene is gone; the host builds the new scene's objects here.</summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return _active; }

        /// <summary>Takes effect at the end of the current frame, as in the engine.</summary>
        public static void LoadScene(string sceneName) { _pending = sceneName; }

        internal static void FinishLoad()
        {
            if (_pending == null) return;
            var sceneName = _pending;
            _pending = null;
            Engine.ClearScene();
            _active = new Scene { name = sceneName };
            Engine.Build(() => sceneLoaded?.Invoke(_active, LoadSceneMode.Single));
        }
    }
}
