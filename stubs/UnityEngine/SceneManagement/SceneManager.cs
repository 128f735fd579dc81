// Stand-in for the Unity engine: SceneManager (one scene, built by the host; no scene files).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static string _activeScene = "Main";

        public static Scene GetActiveScene()
        {
            return new Scene(_activeScene);
        }

        /// <summary>No scene file exists: loading one empties the scene (objects kept by DontDestroyOnLoad stay) and renames it.</summary>
        public static void LoadScene(string sceneName)
        {
            foreach (GameObject root in EngineHost.RootObjects())
            {
                if (!root._dontDestroyOnLoad)
                {
                    Object.Destroy(root);
                }
            }
            _activeScene = sceneName;
        }

        internal static void Reset()
        {
            _activeScene = "Main";
        }
    }
}
