// Stand-in for the media server: the collection it keeps, read from and written to a JSON file.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Valvatro.Api.Common;
using Valvatro.Api.Common.Results;

namespace Assets.Scripts.Business
{
    /// <summary>
    /// The media server's collection, kept in collection.json in the folder named by
    /// VALVATRO_SERVER_DATA (default: "ValvatroServer" beside the persistent data folder).
    /// </summary>
    public class ServerStore
    {
        public ServerAccount Account { get; set; } = new ServerAccount();
        public List<CollectionInfo> Collections { get; set; } = new List<CollectionInfo>();
        public Settings Settings { get; set; } = new Settings { InterfaceLanguage = "en-US", Language = "en-US", Theme = "Dark" };
        public List<StoredMedia> Medias { get; set; } = new List<StoredMedia>();
        public List<StoredGroup> Groups { get; set; } = new List<StoredGroup>();
        /// <summary>Ids of the items in the "next" module.</summary>
        public List<Guid> NextModule { get; set; } = new List<Guid>();
        public List<TaskInfo> Tasks { get; set; } = new List<TaskInfo>();
        /// <summary>Identification errors.</summary>
        public List<MediaScas> ScasErrors { get; set; } = new List<MediaScas>();
        public DateTime LastMediasScasErrorUpdate { get; set; }
        public List<Notification> Notifications { get; set; } = new List<Notification>();
        public List<DemoTrailer> DemoTrailers { get; set; } = new List<DemoTrailer>();
        public List<DemoTrailerAssociation> DemoTrailerAssociations { get; set; } = new List<DemoTrailerAssociation>();
        public Dictionary<string, MenuSortAndFilters> MenusSortAndFilters { get; set; } = new Dictionary<string, MenuSortAndFilters>();
        public bool IsCurrentUserInTrialMode { get; set; } = true;
        /// <summary>Ticks (UTC) of the last licence check.</summary>
        public long LastUserLicenceCheckUTC { get; set; }
        public string ServerVersion { get; set; } = "1.0";
        public string AvailableVersion { get; set; } = "1.0";

        private static readonly object Lock = new object();
        private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
        {
            Formatting = Formatting.Indented,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            Converters = { new StringEnumConverter() }
        };

        public static string DataFolder
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("VALVATRO_SERVER_DATA");
                if (!string.IsNullOrEmpty(folder)) return folder;
                string persistent = UnityEngine.Application.persistentDataPath.TrimEnd('/', '\\');
                return Path.Combine(Path.GetDirectoryName(persistent) ?? persistent, "ValvatroServer");
            }
        }

        public static string FilePath
        {
            get { return Path.Combine(DataFolder, "collection.json"); }
        }

        /// <summary>
        /// Reads the collection, runs one call on it and writes it back if the call changed it.
        /// </summary>
        public static T Run<T>(Func<ServerStore, T> call)
        {
            lock (Lock)
            {
                string path = FilePath;
                ServerStore store = File.Exists(path)
                    ? JsonConvert.DeserializeObject<ServerStore>(File.ReadAllText(path), JsonSettings)
                    : new ServerStore();
                string before = JsonConvert.SerializeObject(store, JsonSettings);
                T result = call(store);
                string after = JsonConvert.SerializeObject(store, JsonSettings);
                if (after != before)
                {
                    Directory.CreateDirectory(DataFolder);
                    File.WriteAllText(path, after);
                }
                return result;
            }
        }
    }

    public class ServerAccount
    {
        public string Email { get; set; }
        public Guid Key { get; set; }
        public string[] Products { get; set; } = new string[0];
        public string[] RoleNames { get; set; } = new string[0];
    }

    /// <summary>
    /// A media as the server stores it.
    /// </summary>
    public class StoredMedia : Media
    {
        public string Title { get; set; }
        public string Hash { get; set; }
        /// <summary>"SxE" for an episode.</summary>
        public string Episode { get; set; }
        public int Bookmark { get; set; }
        public string PersonalSoundtrackId { get; set; }
        public bool IsAnimatedBackgroundEnabled { get; set; }
    }

    public class StoredGroup
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public List<Guid> MediaIds { get; set; } = new List<Guid>();
        public Guid PictureMediaId { get; set; }
        public Guid SagaMediaId { get; set; }
    }
}
