// Stand-in for the server API library: the user settings kept by the server.
using System.Collections.Generic;

namespace Valvatro.Api.Common
{
    public class Settings
    {
        public string Email { get; set; }
        public string Language { get; set; }
        public string InterfaceLanguage { get; set; }
        public string Theme { get; set; }
        public List<string> PurchaseList { get; set; } = new List<string>();
        public List<Folder> Folders { get; set; } = new List<Folder>();
        public bool ScanAtLauch { get; set; }
        public bool RenameFileOnNasWhenScan { get; set; }
        public bool UseIntegratedPlayer { get; set; }
        public bool SeenStateAuto { get; set; }
        public bool SoundtrackTos { get; set; }
        public int SoundtrackVolume { get; set; } = 50;
        public bool IsGroupPlaylistRandom { get; set; }
        public bool IsGroupPlaylistLooping { get; set; }
        /// <summary>An UpdatePreviousEpisodeEnum name.</summary>
        public string MarkPreviousEpisodes { get; set; }
        /// <summary>A SaveMenusSortAndFiltersEnum name.</summary>
        public string SaveMenusSortAndFilters { get; set; }
        /// <summary>A ScrollSensivityEnum name.</summary>
        public string ScrollSensivity { get; set; }
        public string ParentalControlCode { get; set; }
    }
}
