using System;

namespace Assets.Scripts.Helpers.AnalyseHelpers
{
    public static class AnalyseHelper
    {
        public static MediaFileType GetMediaFileTypeFromFolder(string path)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The main file of a disc structure; pathToPlay is the path to hand to the player.
        /// </summary>
        public static string GetBestFileInStructure(string folder, out string pathToPlay)
        {
            throw new NotImplementedException();
        }
    }
}
