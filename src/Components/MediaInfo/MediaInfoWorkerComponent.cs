/*
 * Runs media analyses off the main thread and hands each result to a callback from a coroutine.
 * MountAndAnalyse first resolves a database path to a mounted local path, then passes that path to
 * AnalyseFile. Awake sets Instance, so the last component to wake is the one used.
 */
using System;
using System.Collections;
using Assets.Scripts.Helpers;
using Assets.Scripts.Helpers.AnalyseHelpers.MediaInfoHelpers;
using Assets.Scripts.Helpers.PathHelpers;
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
            MediaInfoAnalyseResult result = null;
            // The helper runs through a ThreadedMethod; result is written on that thread and read
            // only after WaitThreadOver.
            var analysis = new ThreadedMethod(() => result = AbstractMediaInfoHelper.Instance.Analyse(path, mountIso));
            yield return analysis.WaitThreadOver();
            // On failure the exception is logged and result stays null, so the callback receives
            // null.
            if (analysis.Exception != null)
            {
                Debug.LogError("Analysis of " + path + " failed => " + analysis.Exception.Message);
            }
            if (onResult != null) onResult(result);
        }

        /// <summary>
        /// Mounts the database path, then analyses the file.
        /// </summary>
        public IEnumerator MountAndAnalyse(string databasePath, bool retryPopUp, Action<MediaInfoAnalyseResult> onResult, Guid mediaId)
        {
            var mountResult = new MountResult();
            // mountResult is created beforehand and filled by CopyFrom, so the using block below
            // always has an object to dispose.
            yield return AbstractPathHelper.Instance.GetContextualMediaPathCoroutine(databasePath, retryPopUp, result => mountResult.CopyFrom(result));
            // mountResult is disposed when the block ends, both after the analysis and on the
            // early exit.
            using (mountResult)
            {
                if (mountResult.MountedPath == null)
                {
                    if (onResult != null) onResult(null);
                    yield break;
                }
                // Passes true for mountIso, since the file comes from a mounted path.
                yield return AnalyseFile(mountResult.MountedPath, true, onResult);
            }
        }
    }
}
