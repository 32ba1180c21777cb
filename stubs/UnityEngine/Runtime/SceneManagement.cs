// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes are names; the host fills them on sceneLoaded.
using System;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal Scene(string name) { this.name = name; }

        public string name { get; }
    }

    public static class SceneManager
    {
        // Raised at the end of the frame in which LoadScene was called, after the old scene's objects were destroyed.
        public static Action<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }

        public static bool UnloadScene(string sceneName) { Engine.UnloadScene(sceneName); return true; }

        public static Scene GetActiveScene() { return new Scene(Engine.activeScene); }
    }
}
