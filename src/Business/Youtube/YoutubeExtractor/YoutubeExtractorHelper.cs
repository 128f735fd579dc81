using System.Collections;
using System.Text.RegularExpressions;

namespace Assets.Scripts.Business.Youtube.YoutubeExtractor
{
    /// <summary>
    /// Finds the direct stream address of an online video's watch page.
    /// </summary>
    public static class YoutubeExtractorHelper
    {
        private static readonly Regex StreamUrl = new Regex("\"streamingData\".*?\"url\":\"(?<url>[^\"]+)\"", RegexOptions.Singleline);

        /// <summary>
        /// The extractor reads the page as it is; nothing needs loading first.
        /// </summary>
        public static IEnumerator Init()
        {
            yield break;
        }

        /// <summary>
        /// Blocking: returns the stream address of the watch page at watchUrl, or null when the page
        /// holds none.
        /// </summary>
        public static string GetDownloadUrl(string watchUrl)
        {
            string page = new WebRequestHelper().GetStringUtf8(watchUrl, null, null, 10000);
            if (page == null)
            {
                return null;
            }

            Match match = StreamUrl.Match(page);
            return match.Success ? Regex.Unescape(match.Groups["url"].Value) : null;
        }
    }
}
