using System;

namespace Assets.Scripts.Helpers
{
    public static class PathHelper
    {
        /// <summary>
        /// Turns a media title into a name usable as a file name.
        /// </summary>
        public static string NormalizeAndCleanTitle(string title)
        {
            throw new NotImplementedException();
        }
    }
}
