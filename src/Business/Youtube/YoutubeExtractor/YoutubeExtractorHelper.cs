using System;
using System.Collections;

namespace Assets.Scripts.Business.Youtube.YoutubeExtractor
{
    /// <summary>
    /// Finds the direct stream address of an online video's watch page.
    /// </summary>
    public static class YoutubeExtractorHelper
    {
        public static IEnumerator Init()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Blocking: returns the stream address of the watch page at watchUrl.
        /// </summary>
        public static string GetDownloadUrl(string watchUrl)
        {
            throw new NotImplementedException();
        }
    }
}
