using System;
using System.IO;
using System.Linq;

namespace Assets.Scripts.Helpers.AnalyseHelpers
{
    public static class AnalyseHelper
    {
        /// <summary>
        /// An ISO image is taken as a Blu-ray image; a folder holding BDMV is a Blu-ray structure.
        /// </summary>
        public static MediaFileType GetMediaFileTypeFromFolder(string path)
        {
            if (path.EndsWith(".iso", StringComparison.OrdinalIgnoreCase)) return MediaFileType.IsoBluray;
            if (Directory.Exists(Path.Combine(path, "BDMV"))) return MediaFileType.StructureBluray;
            return MediaFileType.Other;
        }

        /// <summary>
        /// The main file of a disc structure; pathToPlay is the path to hand to the player.
        /// For a Blu-ray structure: the clip info of the largest stream (the player maps it back to
        /// the stream) and the structure folder to play; else the largest file, played as it is.
        /// </summary>
        public static string GetBestFileInStructure(string folder, out string pathToPlay)
        {
            pathToPlay = folder;
            if (GetMediaFileTypeFromFolder(folder) == MediaFileType.StructureBluray)
            {
                var streamFolder = Path.Combine(folder, "BDMV", "STREAM");
                var largestStream = Directory.Exists(streamFolder) ? Largest(Directory.GetFiles(streamFolder, "*.m2ts")) : null;
                if (largestStream == null) return null;
                return Path.Combine(folder, "BDMV", "CLIPINF", Path.GetFileNameWithoutExtension(largestStream) + ".clpi");
            }

            var largest = Largest(Directory.GetFiles(folder, "*.*", SearchOption.AllDirectories));
            pathToPlay = largest;
            return largest;
        }

        private static string Largest(string[] files)
        {
            return files.OrderByDescending(f => new FileInfo(f).Length).FirstOrDefault();
        }
    }
}
