/*
 * SetSourceButton starts the whole flow. The server gives the media's stored path, then a
 * SubtitlesScraper searches on a worker thread, in the collection's last chosen subtitle language
 * and the interface language. Each result becomes a button titled with its file id. Picking one
 * records its language for the collection, mounts the path's folder, downloads on a worker thread,
 * shows a notice and closes the view. A failed path lookup or an empty search closes the view with
 * a notice, and _isDownloading blocks a second download and Escape while one runs.
 */
using System.Collections;
using System.Globalization;
using System.Linq;
using Assets.Scripts.Business;
using Assets.Scripts.Components.Popups;
using Assets.Scripts.Helpers;
using Assets.Scripts.Helpers.PathHelpers;
using Valvatro.Api.Common;
using Valvatro.Api.Common.Results;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Components.Subtitles
{
    /// <summary>
    /// The subtitle search and download view: the subtitles the subtitle service finds for the
    /// media, in the interface language and the one last chosen; the chosen one is saved beside
    /// the media file.
    /// </summary>
    public class DownloadSubtitleComponent : MonoBehaviour, ICancelHandler
    {
        private bool _isDownloading;

        public void SetSourceButton(Button source)
        {
            StartCoroutine(SearchCoroutine(source));
        }

        /// <summary>
        /// Escape closes the view.
        /// </summary>
        public void OnCancel(BaseEventData eventData)
        {
            // Escape is ignored during a download, since destroying the object would also stop the
            // running coroutine.
            if (!_isDownloading) Destroy(gameObject);
        }

        private IEnumerator SearchCoroutine(Button source)
        {
            PathHashMediaResult pathResult = null;
            yield return ValvatroClient.GetPathMedia(source.Id, source.Type, k => pathResult = k);
            if (pathResult == null || pathResult.ErrorCode != ErrorCode.OK)
            {
                NotificatorComponent.Instance.Show("Messages.SubtitleNotFound", NotificationType.Information);
                Destroy(gameObject);
                yield break;
            }

            string databasePath = pathResult.MediaPathHash.Path;
            CollectionDate collectionDate = ValvatroBusiness.Instance.Configuration.GetCollectionDate(ValvatroBusiness.Instance.Collection);
            // The stored language comes first; empty entries are dropped and duplicates removed.
            // For example, a stored fr with a French interface gives just fr.
            string[] languages = new[] { collectionDate.SubtitleLanguage, new CultureInfo(ValvatroBusiness.Instance.Settings.Language).TwoLetterISOLanguageName }
                .Where(k => !string.IsNullOrEmpty(k)).Distinct().ToArray();

            SubtitlesInfo[] subtitlesInfos = null;
            var scraper = new SubtitlesScraper();
            // The search runs off the main thread; the coroutine waits for it, then reads the
            // array the lambda assigned.
            var search = new ThreadedMethod(() => subtitlesInfos = scraper.SearchSubtitles(databasePath, languages));
            yield return search.WaitThreadOver();

            if (subtitlesInfos == null || subtitlesInfos.Length == 0)
            {
                NotificatorComponent.Instance.Show("Messages.SubtitleNotFound", NotificationType.Information);
                Destroy(gameObject);
                yield break;
            }

            PopupControls.AddText(transform, "Header", LocalizationComponent.TranslateText("DownloadSubtitle.Title") + " " + source.Text);
            UnityEngine.UI.Button first = null;
            foreach (SubtitlesInfo subtitlesInfo in subtitlesInfos)
            {
                // The id is captured per button, and the full array is passed so the download can
                // find the matching info again.
                string selectedKey = subtitlesInfo.IDSubtitleFile;
                UnityEngine.UI.Button button = PopupControls.AddButton(transform, subtitlesInfo.IDSubtitleFile, () =>
                {
                    if (!_isDownloading) StartCoroutine(DownloadCoroutine(source, subtitlesInfos, collectionDate, databasePath, selectedKey));
                });
                // Keeps the first button so it can take the focus.
                first = first ?? button;
            }

            PopupControls.Select(first);
        }

        /// <summary>
        /// Keeps the chosen language for the next search, mounts the media's folder and saves the
        /// subtitle beside the file.
        /// </summary>
        private IEnumerator DownloadCoroutine(Button button, SubtitlesInfo[] subtitlesInfos, CollectionDate collectionDate, string databasePath, string selectedKey)
        {
            _isDownloading = true;
            // The key came from this same array, so First always finds a match.
            var subtitlesInfo = subtitlesInfos.First(k => k.IDSubtitleFile == selectedKey);
            collectionDate.SubtitleLanguage = subtitlesInfo.SubLanguageID;
            // Saved before mounting, so the language is kept even when the mount or the download
            // fails.
            ValvatroBusiness.Instance.SaveConfiguration();

            // The mount result is disposed on leaving the block, including the early exit when
            // nothing was mounted.
            using (var mountResult = new MountResult())
            {
                yield return AbstractPathHelper.Instance.GetContextualMediaPathCoroutine(databasePath, true, cmp => mountResult.CopyFrom(cmp));
                if (mountResult.MountedPath == null)
                {
                    NotificatorComponent.Instance.Show(string.Format(LocalizationComponent.TranslateText("Messages.PathNotFound"), databasePath), NotificationType.Error);
                    // The view stays open on this path, so the flag is cleared to let another
                    // subtitle be picked.
                    _isDownloading = false;
                    yield break;
                }

                var downloaded = false;
                var scraper = new SubtitlesScraper();
                var download = new ThreadedMethod(() => downloaded = scraper.ObsoleteDownloadSub(selectedKey, mountResult.MountedPath, subtitlesInfo.SubLanguageID));
                yield return download.WaitThreadOver();

                NotificatorComponent.Instance.Show(
                    string.Format(LocalizationComponent.TranslateText(downloaded ? "Messages.SubtitleDownloaded" : "Messages.SubtitleNotDownloaded"), button.Text),
                    downloaded ? NotificationType.Information : NotificationType.Error);
            }

            // The view closes after every download attempt, whether it succeeded or failed.
            Destroy(gameObject);
        }
    }
}
