using System;

namespace Assets.Scripts.Business
{
    /// <summary>
    /// Dates and choices stored locally for one collection.
    /// </summary>
    public class CollectionDate
    {
        /// <summary>
        /// Ticks of the last synchronisation of the local cache; 0 for never.
        /// </summary>
        public long DateLastSynchro { get; set; }

        /// <summary>
        /// Server date of the identification-error count last loaded.
        /// </summary>
        public DateTime DateLastUpdateMediaScasErrorCount { get; set; }

        /// <summary>
        /// Subtitle language last chosen.
        /// </summary>
        public string SubtitleLanguage { get; set; }
    }
}
