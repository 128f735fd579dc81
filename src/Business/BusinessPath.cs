using System.IO;
using UnityEngine;

namespace Assets.Scripts.Business
{
    /// <summary>
    /// Where the local data lives, under the persistent data path.
    /// </summary>
    public static class BusinessPath
    {
        public static string PersistentDataPath
        {
            get { return Application.persistentDataPath; }
        }

        /// <summary>
        /// The personal soundtracks downloaded from the server.
        /// </summary>
        public static string SoundtrackPath
        {
            get { return Path.Combine(PersistentDataPath, "Soundtracks"); }
        }

        /// <summary>
        /// Downloads in progress; what is left there at start is dropped.
        /// </summary>
        public static string DownloadCachePath
        {
            get { return Path.Combine(PersistentDataPath, "DownloadCache"); }
        }

        /// <summary>
        /// Cached answers of server requests.
        /// </summary>
        public static string RequestCachePath
        {
            get { return Path.Combine(PersistentDataPath, "RequestCache"); }
        }

        /// <summary>
        /// Cached menus.
        /// </summary>
        public static string MediaMenuRequestCachePath
        {
            get { return Path.Combine(PersistentDataPath, "MediaMenuRequestCache"); }
        }

        /// <summary>
        /// The folder of one account; it holds a folder per collection. None before the first sign-in (no key).
        /// </summary>
        public static string GetUserPath(string authKey)
        {
            return authKey == null ? null : Path.Combine(PersistentDataPath, authKey);
        }

        /// <summary>
        /// The folder of one kind of cached file (pictures by type, thumbnails...).
        /// </summary>
        public static string GetContextualPath(string subFolder)
        {
            return Path.Combine(PersistentDataPath, subFolder);
        }

        /// <summary>
        /// The cached picture of a hash and type.
        /// </summary>
        public static string GetPicturePath(string hash, Pictures.PictureTypeEnum pictureType)
        {
            return Path.Combine(GetContextualPath(pictureType.ToString()), hash + ".jpg");
        }

        public static void DeleteAllFilesInsideFolder(string folder)
        {
            if (!Directory.Exists(folder))
            {
                return;
            }

            foreach (var file in Directory.GetFiles(folder))
            {
                File.Delete(file);
            }
        }
    }
}
