// Stand-in for the Unity engine: Scene.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name)
        {
            this.name = name;
        }

        public string name { get; }


        /// <summary>The scene's root objects in order (not those kept by DontDestroyOnLoad).</summary>
        public GameObject[] GetRootGameObjects()
        {
            return EngineHost.RootObjects().FindAll(root => !root._dontDestroyOnLoad).ToArray();
        }
    }
}
