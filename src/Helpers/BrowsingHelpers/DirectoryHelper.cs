using System.IO;
using System.Linq;

namespace Assets.Scripts.Helpers.BrowsingHelpers
{
    public static class DirectoryHelper
    {
        /// <summary>
        /// The root paths of the local drives that are ready ("C:\", "D:\"; the mount points on
        /// other systems).
        /// </summary>
        public static string[] GetDrives()
        {
            return DriveInfo.GetDrives().Where(k => k.IsReady).Select(k => k.RootDirectory.FullName).ToArray();
        }

        /// <summary>
        /// Whether the folder's entries can be listed.
        /// </summary>
        public static bool CheckReadAccess(string path)
        {
            try
            {
                Directory.GetFileSystemEntries(path).FirstOrDefault();
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (System.UnauthorizedAccessException)
            {
                return false;
            }
        }
    }
}
