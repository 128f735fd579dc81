using System;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Components.MediaInfo
{
    /// <summary>
    /// Analyses media files and reports their technical information.
    /// </summary>
    public class MediaInfoWorkerComponent : MonoBehaviour
    {
        public static MediaInfoWorkerComponent Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Analyses a local file; the result is null when the analysis fails.
        /// </summary>
        public IEnumerator AnalyseFile(string path, bool mountIso, Action<MediaInfoAnalyseResult> onResult)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Mounts the database path, then analyses the file.
        /// </summary>
        public IEnumerator MountAndAnalyse(string databasePath, bool retryPopUp, Action<MediaInfoAnalyseResult> onResult, Guid mediaId)
        {
            throw new NotImplementedException();
        }
    }
}
