using System;
using System.Globalization;
using System.IO;
using Assets.Scripts.Components.MediaInfo;
using Valvatro.Api.Common;
using UnityEngine;

namespace Assets.Scripts.Helpers.AnalyseHelpers.MediaInfoHelpers
{
    /// <summary>
    /// Base of the per-platform media analysis helpers.
    /// </summary>
    public abstract class AbstractMediaInfoHelper : MonoBehaviour
    {
        public static AbstractMediaInfoHelper Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Unmounts every ISO that an analysis mounted.
        /// </summary>
        public abstract void UMountAllIsos();

        /// <summary>
        /// Analyses a local file, disc structure or (with mountIso) ISO image; null when it cannot be
        /// read. Runs on a worker thread.
        /// </summary>
        public abstract MediaInfoAnalyseResult Analyse(string contextualPath, bool mountIso);

        /// <summary>
        /// The technical info of one file as the MediaInfo library reads it: the container (or the
        /// given one for a disc), the runtime in seconds, the first video and audio codecs and the
        /// video's resolution.
        /// </summary>
        protected static MediaInfoAnalyseResult ReadTechnicalInfo(string file, string container)
        {
            if (file == null || !File.Exists(file)) return null;

            TechnicalInfo technicalInfo = null;
            MediaInfoLibrary.Read(file, get =>
            {
                var format = get(MediaInfoLibrary.StreamGeneral, "Format");
                if (string.IsNullOrEmpty(format)) return;

                double duration;
                double.TryParse(get(MediaInfoLibrary.StreamGeneral, "Duration"), NumberStyles.Float, CultureInfo.InvariantCulture, out duration);
                var width = get(MediaInfoLibrary.StreamVideo, "Width");
                technicalInfo = new TechnicalInfo
                {
                    Container = container ?? format,
                    Runtime = (int)Math.Round(duration / 1000),
                    VideoCodec = get(MediaInfoLibrary.StreamVideo, "Format"),
                    AudioCodec = get(MediaInfoLibrary.StreamAudio, "Format"),
                    Resolution = string.IsNullOrEmpty(width) ? null : width + "x" + get(MediaInfoLibrary.StreamVideo, "Height")
                };
            });
            return technicalInfo == null ? null : new MediaInfoAnalyseResult { TechnicalInfo = technicalInfo };
        }
    }
}
