using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Assets.Scripts.Business.Migration;
using Assets.Scripts.Business.Pictures;
using Assets.Scripts.Helpers;
using Assets.Scripts.Helpers.AnalyseHelpers;
using Assets.Scripts.Theme;
using JsonFx.Json;
using UnityEngine;
using Valvatro.Api.Common;
using Valvatro.Api.Common.UdpMessage;

namespace Assets.Scripts.Business
{
    /// <summary>
    /// The session of the application: the local configuration, the server's settings, the user's
    /// rights and modes. One instance, made again after Reset.
    /// </summary>
    public partial class ValvatroBusiness
    {
        private const string ConfigurationFileName = "configuration.dat";

        /// <summary>
        /// Resources folder of the theme variations, and the suffix of each theme's default one.
        /// </summary>
        private const string ThemeSettingsFolder = "ThemeSettings/";
        private const string DefaultVariation = "Default";

        private static ValvatroBusiness _instance;

        /// <summary>
        /// The session; made on first use with the configuration read from its file.
        /// </summary>
        public static ValvatroBusiness Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ValvatroBusiness();
                    _instance.LoadConfiguration();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Forgets the session; the next use reads the configuration again.
        /// </summary>
        public static void Reset()
        {
            _instance = null;
            ValvatroClient.Collection = null;
        }

        /// <summary>
        /// Identifies this device to the cloud.
        /// </summary>
        public static string GetDeviceId()
        {
            using (var sha = SHA1.Create())
            {
                var hash = sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + SystemInfo.deviceModel));
                return BitConverter.ToString(hash).Replace("-", string.Empty).ToLowerInvariant();
            }
        }

        public Configuration Configuration { get; private set; }

        /// <summary>
        /// The settings of the collection, from the server.
        /// </summary>
        public Settings Settings { get; set; }

        public string AuthKey
        {
            get { return Configuration.AuthKey; }
        }

        /// <summary>
        /// The collection in use.
        /// </summary>
        public string Collection
        {
            get { return Configuration.LastCollectionUsed; }
        }

        public ValvatroBehaviourModeEnum CurrentBehaviour { get; set; }

        public PlayType PlayType { get; set; }

        public bool IsCurrentUserInTrialMode { get; set; } = true;

        public string[] RoleNames { get; set; }

        public bool IsAdminUser
        {
            get { return RoleNames != null && RoleNames.Contains("Admin"); }
        }

        public bool IsCurrentUserAdminOrTester
        {
            get { return RoleNames != null && (RoleNames.Contains("Admin") || RoleNames.Contains("Tester")); }
        }

        /// <summary>
        /// The server runs in the cloud.
        /// </summary>
        public bool IsRvolutionCloud
        {
            get { return Configuration.ServerRuntimeType == ServerRuntimeType.Cloud; }
        }

        /// <summary>
        /// A parental code is set.
        /// </summary>
        public bool IsParentalControlConfigured
        {
            get { return !string.IsNullOrEmpty(Settings?.ParentalControlCode); }
        }

        /// <summary>
        /// The child mode is on; kept in the configuration, so it outlasts a restart.
        /// </summary>
        public bool IsParentalControlActive
        {
            get { return Configuration.IsParentalControlActive; }
        }

        /// <summary>
        /// The library scan of this client is running.
        /// </summary>
        public bool InternalScan { get; set; }

        public ThemeSettings ThemeSettings { get; set; }

        public void ActiveParentalControl(bool isActive)
        {
            Configuration.IsParentalControlActive = isActive;
            SaveConfiguration();
        }

        public bool CheckParentalCode(string code)
        {
            return code == Settings.ParentalControlCode;
        }

        public void SetParentalCode(string code)
        {
            Settings.ParentalControlCode = code;
        }

        public void SaveConfiguration()
        {
            File.WriteAllText(Path.Combine(BusinessPath.PersistentDataPath, ConfigurationFileName), JsonWriter.Serialize(Configuration));
        }

        /// <summary>
        /// Removes the library folders listed twice (same path).
        /// </summary>
        public void CleanFolderDuplicates()
        {
            Settings.Folders = Settings.Folders.GroupBy(k => k.Path).Select(k => k.First()).ToList();
        }

        /// <summary>
        /// Loads the theme variation ("&lt;theme&gt;_&lt;variation&gt;") from the resources; null when there
        /// is none.
        /// </summary>
        public IEnumerator LoadThemeSettingsResources(string themeVariation, Action<ThemeSettings> onLoaded)
        {
            var settings = string.IsNullOrEmpty(themeVariation) ? null : Resources.Load<ThemeSettings>(ThemeSettingsFolder + themeVariation);
            onLoaded(settings);
            yield break;
        }

        /// <summary>
        /// The variation used when the configured one cannot be loaded.
        /// </summary>
        public string GetDefaultThemeVariation()
        {
            return string.Format("{0}_{1}", Settings.Theme, DefaultVariation);
        }

        /// <summary>
        /// The picture of the hash at the given size, from the cache or downloaded; null when it
        /// cannot be had.
        /// </summary>
        public IEnumerator GetSprite(string hash, PictureTypeEnum pictureType, int width, int height, Action<Sprite> onResult, bool isPriority)
        {
            if (string.IsNullOrEmpty(hash))
            {
                onResult(null);
                yield break;
            }

            var path = BusinessPath.GetPicturePath(hash, pictureType);
            if (!File.Exists(path))
            {
                yield return ValvatroPictureDownloadManager.Instance.AskDownloadPicture(hash, width, height, path, isPriority);
            }

            if (!File.Exists(path))
            {
                // Offline, the poster is kept to be preloaded at the next online start.
                if (Configuration.IsOffline && !Configuration.PostersRequestedOffline.Any(k => k.Hash == hash && k.PictureType == pictureType))
                {
                    Configuration.PostersRequestedOffline.Add(new PosterRequest { Hash = hash, PictureType = pictureType, Width = width, Height = height });
                    SaveConfiguration();
                }

                onResult(null);
                yield break;
            }

            byte[] bytes = null;
            var read = new ThreadedMethod(() => bytes = File.ReadAllBytes(path));
            yield return read.WaitThreadOver();

            var texture = new Texture2D(width, height);
            if (bytes == null || !texture.LoadImage(bytes))
            {
                onResult(null);
                yield break;
            }

            texture.name = hash;
            onResult(Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f)));
        }

        /// <summary>
        /// Starts an application of the device by its package name.
        /// </summary>
        public IEnumerator LaunchApp(string packageName, Action<bool> onResult)
        {
            string answer = null;
            var launch = new ThreadedMethod(() => answer = new ValvatroPluginFirmwareBridge().ExecuteCommand("monkey -p " + packageName + " -c android.intent.category.LAUNCHER 1"));
            yield return launch.WaitThreadOver();

            // The shell prints "No activities found" when the package has nothing to start.
            onResult(launch.Exception == null && answer != null && !answer.Contains("No activities found"));
        }

        /// <summary>
        /// The disc structure of a media folder.
        /// </summary>
        public StructureType GetStructureType(string path)
        {
            if (Directory.Exists(Path.Combine(path, "BDMV")))
            {
                return StructureType.BDMV;
            }

            return StructureType.Simple;
        }

        /// <summary>
        /// Empties the download cache, at start.
        /// </summary>
        public IEnumerator ClearDownloadCacheCoroutine()
        {
            var folder = BusinessPath.DownloadCachePath;
            if (!Directory.Exists(folder))
            {
                yield break;
            }

            foreach (var file in Directory.GetFiles(folder))
            {
                File.Delete(file);
                yield return null;
            }
        }

        private void LoadConfiguration()
        {
            var path = Path.Combine(BusinessPath.PersistentDataPath, ConfigurationFileName);
            try
            {
                Configuration = File.Exists(path) ? JsonReader.Deserialize<Configuration>(File.ReadAllText(path)) : null;
            }
            catch (Exception e)
            {
                Debug.LogWarning("Unreadable configuration, a new one is made: " + e.Message);
                Configuration = null;
            }

            if (Configuration == null)
            {
                Configuration = new Configuration { DbVersion = MigrationRunner.LastVersion };
            }

            MigrationRunner.Run(Configuration);
        }
    }
}
