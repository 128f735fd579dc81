using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Assets.Scripts.Business.Pictures
{
    /// <summary>
    /// Downloads the server's pictures into the local cache, one queue for the whole application.
    /// </summary>
    public class ValvatroPictureDownloadManager : MonoBehaviour
    {
        public static ValvatroPictureDownloadManager Instance { get; private set; }

        /// <summary>
        /// One picture to fetch; IsOver once it is written or dropped.
        /// </summary>
        private class PictureRequest
        {
            public string Hash;
            public int Width;
            public int Height;
            public string DestinationPath;
            public bool IsOver;
        }

        private readonly List<PictureRequest> _queue = new List<PictureRequest>();
        private PictureRequest _current;

        private void Awake()
        {
            Instance = this;
        }

        private void Update()
        {
            if (_current != null || _queue.Count == 0)
            {
                return;
            }

            _current = _queue[0];
            _queue.RemoveAt(0);
            StartCoroutine(Download(_current));
        }

        /// <summary>
        /// Drops the pending downloads, e.g. after a collection change or a cache clear.
        /// </summary>
        public void ResetManager()
        {
            foreach (var request in _queue)
            {
                request.IsOver = true;
            }

            _queue.Clear();
        }

        /// <summary>
        /// Downloads the thumbnail of a favourite scene to destinationPath.
        /// </summary>
        public IEnumerator AskDownloadFavouriteSceneThumbnail(string hash, string destinationPath, bool isPriority)
        {
            return AskDownloadPicture(hash, 0, 0, destinationPath, isPriority);
        }

        /// <summary>
        /// Queues the picture of the hash at the given size (0 for the original) and waits until it
        /// is written to destinationPath, or could not be had, or was dropped. A priority request
        /// goes before the others.
        /// </summary>
        public IEnumerator AskDownloadPicture(string hash, int width, int height, string destinationPath, bool isPriority)
        {
            var request = new PictureRequest { Hash = hash, Width = width, Height = height, DestinationPath = destinationPath };
            if (isPriority)
            {
                _queue.Insert(0, request);
            }
            else
            {
                _queue.Add(request);
            }

            while (!request.IsOver)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Fetches the picture into the download cache, then moves it to its place, so an
        /// interrupted download never leaves a broken picture in the cache.
        /// </summary>
        private IEnumerator Download(PictureRequest request)
        {
            byte[] bytes = null;
            yield return ValvatroClient.GetPicture(request.Hash, request.Width, request.Height, k => bytes = k);

            try
            {
                if (bytes != null && !request.IsOver)
                {
                    Directory.CreateDirectory(BusinessPath.DownloadCachePath);
                    var temporaryPath = Path.Combine(BusinessPath.DownloadCachePath, request.Hash);
                    File.WriteAllBytes(temporaryPath, bytes);
                    Directory.CreateDirectory(Path.GetDirectoryName(request.DestinationPath));
                    File.Move(temporaryPath, request.DestinationPath, true);
                }
            }
            catch (IOException e)
            {
                Debug.LogError("Unable to cache the picture " + request.Hash + ": " + e.Message);
            }
            finally
            {
                request.IsOver = true;
                _current = null;
            }
        }
    }
}
