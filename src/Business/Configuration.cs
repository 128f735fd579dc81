using System.Collections.Generic;
using Assets.Scripts.Helpers.UpdateHelpers;
using Valvatro.Api.Common.UdpMessage;

namespace Assets.Scripts.Business
{
    /// <summary>
    /// The local configuration of this device, kept between runs (configuration.dat).
    /// </summary>
    public class Configuration
    {
        /// <summary>
        /// Version of the local data, raised by the migrations.
        /// </summary>
        public int DbVersion { get; set; }

        public bool IsOffline { get; set; }

        /// <summary>
        /// Goes to the server choice on the next start instead of the last server.
        /// </summary>
        public bool ForceSelectServer { get; set; }

        /// <summary>
        /// The child mode is on; only the parental code ends it.
        /// </summary>
        public bool IsParentalControlActive { get; set; }

        public string LastCultureUsed { get; set; }

        public string Email { get; set; }

        public string AuthKey { get; set; }

        /// <summary>
        /// Known accounts: e-mail address to the stored key.
        /// </summary>
        public Dictionary<string, string> KnowedUsers { get; set; } = new Dictionary<string, string>();

        public string ServerName { get; set; }

        public string Ip { get; set; }

        public int Port { get; set; }

        /// <summary>
        /// Port of this device's request API.
        /// </summary>
        public int ServicePort { get; set; } = 8990;

        public ServerRuntimeType ServerRuntimeType { get; set; }

        public string LastCollectionUsed { get; set; }

        public string LastCollectionUsedAlias { get; set; }

        /// <summary>
        /// Collection and key the offline cache was made for.
        /// </summary>
        public string CacheCollection { get; set; }

        public string CacheAuthKey { get; set; }

        public string ThemeVariation { get; set; }

        public VersionChannel VersionChannel { get; set; }

        /// <summary>
        /// Address of the update feed that lists the client versions (none: no update check).
        /// </summary>
        public string UpdateFeedUrl { get; set; }

        public bool AutoUseFourCC { get; set; }

        public bool UseTradeshowScreenSaver { get; set; }

        public int LastGlobalAlertIndex { get; set; }

        public float OverscanRatio { get; set; } = 1;

        /// <summary>
        /// Posters asked for while offline and not in cache, preloaded at the next online start.
        /// </summary>
        public List<PosterRequest> PostersRequestedOffline { get; set; } = new List<PosterRequest>();

        /// <summary>
        /// Share logins by path.
        /// </summary>
        public Dictionary<string, Credential> Credentials { get; set; } = new Dictionary<string, Credential>();

        /// <summary>
        /// Per-collection dates, by collection.
        /// </summary>
        public Dictionary<string, CollectionDate> CollectionDates { get; set; } = new Dictionary<string, CollectionDate>();

        /// <summary>
        /// Tooltip sequences already shown, by name.
        /// </summary>
        public Dictionary<string, bool> SequencesState { get; set; } = new Dictionary<string, bool>();

        /// <summary>
        /// The dates of the collection, made empty on first use.
        /// </summary>
        public CollectionDate GetCollectionDate(string collection)
        {
            if (!CollectionDates.ContainsKey(collection))
            {
                CollectionDates[collection] = new CollectionDate();
            }

            return CollectionDates[collection];
        }

        public bool IsSequenceDone(string sequence)
        {
            return SequencesState.ContainsKey(sequence) && SequencesState[sequence];
        }

        public void UpdateSequenceState(string sequence, bool isDone)
        {
            SequencesState[sequence] = isDone;
        }

        /// <summary>
        /// Forgets the offline cache.
        /// </summary>
        public void ResetOfflineCache()
        {
            CacheCollection = null;
            CacheAuthKey = null;
        }
    }
}
