using System;
using System.Collections;

namespace Assets.Scripts.Helpers
{
    public static class NasHelper
    {
        /// <summary>
        /// Reports whether the path lies on the vendor's NAS: a share path whose share is the
        /// NAS's "Videos" share ("\\host\Videos\..."), as MoveNasFileHelper reads it.
        /// </summary>
        public static IEnumerator CheckValvatroNASPath(string path, Action<bool> onResult)
        {
            yield return null;
            string[] segments = string.IsNullOrEmpty(path) || !(path.StartsWith(@"\\") || path.StartsWith("//"))
                ? new string[0]
                : path.Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries);
            onResult(segments.Length >= 3 && string.Equals(segments[1], "Videos", StringComparison.OrdinalIgnoreCase));
        }
    }
}
