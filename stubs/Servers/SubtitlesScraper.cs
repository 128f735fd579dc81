// Stand-in for the online subtitle service: its catalogue is the folder Subtitles/<language>/ in the server stand-in's data folder; nothing is sent off the machine.
using System;
using System.IO;
using System.Linq;
using Valvatro.Api.Common;

namespace Assets.Scripts.Business
{
    public class SubtitlesScraper
    {
        private static string CatalogueFolder
        {
            get { return Path.Combine(ServerStore.DataFolder, "Subtitles"); }
        }

        /// <summary>The subtitles of the catalogue whose file name starts with the media's file name, in the languages asked.</summary>
        public SubtitlesInfo[] SearchSubtitles(string mediaPath, string[] languages)
        {
            string name = Path.GetFileNameWithoutExtension(mediaPath);
            return languages.Where(l => Directory.Exists(Path.Combine(CatalogueFolder, l)))
                .SelectMany(l => Directory.GetFiles(Path.Combine(CatalogueFolder, l))
                    .Where(f => Path.GetFileName(f).StartsWith(name, StringComparison.OrdinalIgnoreCase))
                    .OrderBy(f => f)
                    .Select(f => new SubtitlesInfo { IDSubtitleFile = l + "/" + Path.GetFileName(f), SubLanguageID = l }))
                .ToArray();
        }

        /// <summary>Saves the subtitle beside the media file as &lt;media name&gt;.&lt;language&gt;&lt;extension&gt;.</summary>
        public bool ObsoleteDownloadSub(string subtitleId, string mediaPath, string language)
        {
            string source = Path.Combine(CatalogueFolder, subtitleId);
            if (!File.Exists(source) || !File.Exists(mediaPath))
            {
                return false;
            }

            string target = Path.Combine(Path.GetDirectoryName(mediaPath), Path.GetFileNameWithoutExtension(mediaPath) + "." + language + Path.GetExtension(source));
            File.Copy(source, target, true);
            return true;
        }
    }
}
