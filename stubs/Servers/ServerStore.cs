// Stand-in for the media server: the collection it keeps, read from and written to a JSON file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Valvatro.Api.Common;
using Valvatro.Api.Common.Results;

namespace Assets.Scripts.Business
{
    /// <summary>
    /// The media server's collection, kept in collection.json in the folder named by
    /// VALVATRO_SERVER_DATA (default: "ValvatroServer" beside the persistent data folder). The
    /// account's and the server's fields (<see cref="Shared"/>) are common to every collection; the
    /// others hold the content of one collection, and Contents that of each other one.
    /// </summary>
    public class ServerStore
    {
        public ServerAccount Account { get; set; } = new ServerAccount();
        public List<CollectionInfo> Collections { get; set; } = new List<CollectionInfo>();
        /// <summary>The collection whose content the fields hold (none: the first of Collections).</summary>
        public string Collection { get; set; }
        /// <summary>The content of each other collection (its fields but the shared ones), by collection id.</summary>
        public JObject Contents { get; set; } = new JObject();
        public Settings Settings { get; set; } = new Settings { InterfaceLanguage = "en-US", Language = "en-US", Theme = "Dark" };
        public List<StoredMedia> Medias { get; set; } = new List<StoredMedia>();
        public List<StoredGroup> Groups { get; set; } = new List<StoredGroup>();
        public List<StoredFavouriteScene> FavouriteScenes { get; set; } = new List<StoredFavouriteScene>();
        /// <summary>Ids of the items in the "next" module.</summary>
        public List<Guid> NextModule { get; set; } = new List<Guid>();
        public List<TaskInfo> Tasks { get; set; } = new List<TaskInfo>();
        /// <summary>Identification errors.</summary>
        public List<MediaScas> ScasErrors { get; set; } = new List<MediaScas>();
        public DateTime LastMediasScasErrorUpdate { get; set; }
        public List<Notification> Notifications { get; set; } = new List<Notification>();
        /// <summary>Notifications already delivered, kept for the notifications center.</summary>
        public List<Notification> DeliveredNotifications { get; set; } = new List<Notification>();
        public List<DemoTrailer> DemoTrailers { get; set; } = new List<DemoTrailer>();
        public List<DemoTrailerAssociation> DemoTrailerAssociations { get; set; } = new List<DemoTrailerAssociation>();
        public Dictionary<string, MenuSortAndFilters> MenusSortAndFilters { get; set; } = new Dictionary<string, MenuSortAndFilters>();
        /// <summary>Modules of the home menu, in display order; a module's id is that of the menu it opens.</summary>
        public List<StoredModule> Modules { get; set; } = StoredModule.Defaults();
        /// <summary>The module whose menu the home showcase shows (empty: the first enabled one).</summary>
        public Guid ShowcasedModuleId { get; set; }
        public List<StoredCategory> Categories { get; set; } = new List<StoredCategory>();
        public bool IsCurrentUserInTrialMode { get; set; } = true;
        /// <summary>Ticks (UTC) of the last licence check.</summary>
        public long LastUserLicenceCheckUTC { get; set; }
        public string ServerVersion { get; set; } = "1.0";
        public string AvailableVersion { get; set; } = "1.0";
        /// <summary>The oldest client version this server works with.</summary>
        public string UnityVersionRequired { get; set; } = "1.0";

        private static readonly string[] Shared = { "Account", "Collections", "Collection", "Contents", "IsCurrentUserInTrialMode",
            "LastUserLicenceCheckUTC", "ServerVersion", "AvailableVersion", "UnityVersionRequired" };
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
        /// Reads the collection, runs one call on it (on the content of the given collection, if
        /// one is given) and writes it back if the call changed it.
        /// </summary>
        public static T Run<T>(Func<ServerStore, T> call, string collection = null)
        {
            lock (Lock)
            {
                string path = FilePath;
                JObject file = File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
                bool opened = Open(file, collection);
                ServerStore store = file.ToObject<ServerStore>(JsonSerializer.Create(JsonSettings));
                string before = JsonConvert.SerializeObject(store, JsonSettings);
                T result = call(store);
                string after = JsonConvert.SerializeObject(store, JsonSettings);
                if (opened || after != before)
                {
                    Directory.CreateDirectory(DataFolder);
                    File.WriteAllText(path, after);
                }
                return result;
            }
        }

        /// <summary>
        /// Puts the content of the collection in the file's fields (a new collection's is empty)
        /// and the content they held under the id of its collection; false when it is there already.
        /// </summary>
        private static bool Open(JObject file, string collection)
        {
            string current = (string)file["Collection"] ?? (string)file.SelectToken("Collections[0].Collection");
            file["Collection"] = current;
            if (collection == null || current == null || collection == current) return false;
            var contents = file["Contents"] as JObject ?? new JObject();
            var content = new JObject(file.Properties().Where(p => !Shared.Contains(p.Name)));
            content.Properties().ToList().ForEach(p => file.Remove(p.Name));
            file.Merge(contents[collection]);
            contents.Remove(collection);
            contents[current] = content;
            file["Contents"] = contents;
            file["Collection"] = collection;
            return true;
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
        public string Hash { get; set; }
        /// <summary>"SxE" for an episode.</summary>
        public string Episode { get; set; }
        public int Bookmark { get; set; }
        public string PersonalSoundtrackId { get; set; }
        public bool IsAnimatedBackgroundEnabled { get; set; }
        /// <summary>The background picture's hash.</summary>
        public string Background { get; set; }
        /// <summary>The posters and backgrounds the server has for the media.</summary>
        public List<PictureResult> Pictures { get; set; } = new List<PictureResult>();
    }

    public class StoredModule
    {
        public static readonly Guid HomeMenuId = new Guid("00000000-0000-0000-0000-000000000100");
        public static readonly Guid MoviesMenuId = new Guid("00000000-0000-0000-0000-000000000101");
        public static readonly Guid TvShowsMenuId = new Guid("00000000-0000-0000-0000-000000000102");
        public static readonly Guid GroupsMenuId = new Guid("00000000-0000-0000-0000-000000000103");
        public static readonly Guid CategoriesMenuId = new Guid("00000000-0000-0000-0000-000000000104");
        public static readonly Guid NextMenuId = new Guid("00000000-0000-0000-0000-000000000105");

        public Guid Id { get; set; }
        public string Name { get; set; }
        /// <summary>One of the built-in modules (a user's module shows a group or a category).</summary>
        public bool IsLegacy { get; set; }
        public bool IsEnabled { get; set; } = true;

        public static List<StoredModule> Defaults()
        {
            return new List<StoredModule>
            {
                new StoredModule { Id = MoviesMenuId, Name = "Modules.Movies", IsLegacy = true },
                new StoredModule { Id = TvShowsMenuId, Name = "Modules.TvShows", IsLegacy = true },
                new StoredModule { Id = GroupsMenuId, Name = "Modules.Groups", IsLegacy = true },
                new StoredModule { Id = CategoriesMenuId, Name = "Modules.Categories", IsLegacy = true },
                new StoredModule { Id = NextMenuId, Name = "Modules.Next", IsLegacy = true }
            };
        }
    }

    public class StoredCategory
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public List<Guid> MediaIds { get; set; } = new List<Guid>();
        /// <summary>Used as a video type rather than as a category.</summary>
        public bool IsVideoType { get; set; }
    }

    /// <summary>
    /// A favourite scene of a media: its name (empty until named) and its time range in seconds.
    /// </summary>
    public class StoredFavouriteScene
    {
        public Guid Id { get; set; }
        public Guid MediaId { get; set; }
        public string Name { get; set; }
        public int StartTimer { get; set; }
        public int EndTimer { get; set; }
        public int MovieDuration { get; set; }
    }

    public class StoredGroup
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public List<Guid> MediaIds { get; set; } = new List<Guid>();
        public Guid PictureMediaId { get; set; }
        public Guid SagaMediaId { get; set; }
        /// <summary>The poster's hash, chosen among the saga media's pictures.</summary>
        public string Poster { get; set; }
    }
}
