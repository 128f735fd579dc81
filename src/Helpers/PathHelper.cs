using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Assets.Scripts.Helpers
{
    public static class PathHelper
    {
        /// <summary>
        /// The characters a file name cannot hold on any system the media may sit on.
        /// </summary>
        private static readonly char[] InvalidFileNameChars = "<>:\"/\\|?*".ToCharArray();

        /// <summary>
        /// Turns a media title into a name usable as a file name.
        /// </summary>
        public static string NormalizeAndCleanTitle(string title)
        {
            var normalized = title.Normalize(NormalizationForm.FormC);
            var cleaned = new string(normalized.Select(k => InvalidFileNameChars.Contains(k) || char.IsControl(k) ? ' ' : k).ToArray());
            // Windows drops the dots and spaces that end a name.
            return Regex.Replace(cleaned, @"\s+", " ").Trim().TrimEnd('.', ' ');
        }
    }
}
