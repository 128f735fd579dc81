// Stand-in for the Unity engine: Application (paths, platform, quit request).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        internal static bool _quitRequested;

        /// <summary>Env VALVATRO_DATA if set, else a folder under the user's local data (created when missing).</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("VALVATRO_DATA");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Valvatro");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>The StreamingAssets folder beside the stand-in's assembly (stubs/StreamingAssets, copied to the output).</summary>
        public static string streamingAssetsPath => Path.Combine(AssemblyFolder, "StreamingAssets");

        public static string dataPath => AssemblyFolder;

        internal static string AssemblyFolder => Path.GetDirectoryName(typeof(Application).Assembly.Location);

        public static RuntimePlatform platform => RuntimePlatform.WindowsPlayer;

        public static bool isEditor => false;

        public static string version => "1.0";

        public static bool runInBackground { get; set; }

        public static int targetFrameRate { get; set; } = -1;

        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

        public static SystemLanguage systemLanguage => SystemLanguage.English;

        /// <summary>Asks the host to quit (EngineHost.QuitRequested); the process goes on.</summary>
        public static void Quit()
        {
            _quitRequested = true;
        }

        /// <summary>Nothing is opened here; the request is logged.</summary>
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
        }

        internal static void Reset()
        {
            _quitRequested = false;
            runInBackground = false;
            targetFrameRate = -1;
        }
    }
}
