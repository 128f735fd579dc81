using System;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Business.Pictures
{
    /// <summary>
    /// Downloads the server's pictures into the local cache, one queue for the whole application.
    /// </summary>
    public class ValvatroPictureDownloadManager : MonoBehaviour
    {
        public static ValvatroPictureDownloadManager Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Drops the pending downloads, e.g. after a collection change or a cache clear.
        /// </summary>
        public void ResetManager()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Downloads the thumbnail of a favourite scene to destinationPath.
        /// </summary>
        public IEnumerator AskDownloadFavouriteSceneThumbnail(string hash, string destinationPath, bool isPriority)
        {
            throw new NotImplementedException();
        }
    }
}
