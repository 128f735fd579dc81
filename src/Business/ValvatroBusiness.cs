using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.Business.Migration;
using Assets.Scripts.Business.Pictures;
using Assets.Scripts.Components.ClientTasks;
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
        }

        /// <summary>
        /// Identifies this device to the cloud.
        /// </summary>
        public static string GetDeviceId()
        {
            throw new NotImplementedException();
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
        /// The child mode is on.
        /// </summary>
        public bool IsParentalControlActive { get; private set; }

        /// <summary>
        /// The library scan of this client is running.
        /// </summary>
        public bool InternalScan { get; set; }

        public ThemeSettings ThemeSettings { get; set; }

        public void ActiveParentalControl(bool isActive)
        {
            IsParentalControlActive = isActive;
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
            throw new NotImplementedException();
        }

        /// <summary>
        /// The variation used when the configured one cannot be loaded.
        /// </summary>
        public string GetDefaultThemeVariation()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The picture of the hash at the given size, from the cache or downloaded; null when it
        /// cannot be had.
        /// </summary>
        public IEnumerator GetSprite(string hash, PictureTypeEnum pictureType, int width, int height, Action<Sprite> onResult, bool isPriority)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Walks one library folder for the scan (on a worker thread): new files go to
        /// prescannedMedias, files already known are taken out of the three database lists, and
        /// the trial limits per folder type apply.
        /// </summary>
        public void ScanOptimized(Dictionary<string, NewMediaContainer> prescannedMedias,
                                  Dictionary<string, string> moviesInDatabase,
                                  Dictionary<string, string> customVideosInDatabase,
                                  Dictionary<string, string> tvShowsInDatabase,
                                  Folder folder, string contextualFolderPath, string prefix,
                                  InternalScanTask scanTask,
                                  out bool isEmpty,
                                  ref int newMediaCount,
                                  List<MediaScas> mediaScasErrors, bool isWantingToScanMediaScasError,
                                  Dictionary<FolderType, int> limitsPerFolderType,
                                  out List<MediaScas> mediaScasErrorsToDelete)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Starts an application of the device by its package name.
        /// </summary>
        public IEnumerator LaunchApp(string packageName, Action<bool> onResult)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The disc structure of a media folder.
        /// </summary>
        public StructureType GetStructureType(string path)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Empties the download cache, at start.
        /// </summary>
        public IEnumerator ClearDownloadCacheCoroutine()
        {
            throw new NotImplementedException();
        }

        private void LoadConfiguration()
        {
            var path = Path.Combine(BusinessPath.PersistentDataPath, ConfigurationFileName);
            Configuration = File.Exists(path) ? JsonReader.Deserialize<Configuration>(File.ReadAllText(path)) : new Configuration();
            MigrationRunner.Run(Configuration);
        }
    }
}
