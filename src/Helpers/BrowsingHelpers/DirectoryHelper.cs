using System;

namespace Assets.Scripts.Helpers.BrowsingHelpers
{
    public static class DirectoryHelper
    {
        /// <summary>
        /// The root paths of the local drives.
        /// </summary>
        public static string[] GetDrives()
        {
            throw new NotImplementedException();
        }

        public static bool CheckReadAccess(string path)
        {
            throw new NotImplementedException();
        }
    }
}
