/*
 * Runs a client-side library scan as a coroutine task and brings the server's media list in line
 * with the configured folders. ProtectedRun drives the sequence: it checks that no conflicting
 * server task is running and loads or clears scan errors. It then fills three path-to-hash
 * dictionaries from the server and scans every reachable folder on a worker thread. Paths that
 * were known but not found are checked and deactivated, and new media are uploaded in batches. The
 * dictionaries and the trial limits are instance state shared by these steps, so they only hold
 * correct values when called in this order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.Business;
using Assets.Scripts.Components;
using Assets.Scripts.Components.MediaInfo;
using Assets.Scripts.Controllers.Applications;
using Assets.Scripts.Framework;
using Assets.Scripts.Helpers;
using Assets.Scripts.Helpers.PathHelpers;
using Assets.Scripts.Models;
using Valvatro.Api.Common;
using Valvatro.Api.Common.Results;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components.ClientTasks
{
    public class InternalScanTask : ClientTask
    {
        /// <summary>
        /// Set from the prescanned media just before SendFilesToAdd, which reads it; null until
        /// then.
        /// </summary>
        private List<NewMedia> _filesToAdd;
        /// <summary>
        /// Maps a stored media path to its hash; filled by GetPathHash and later narrowed by
        /// ExcludeFileFromFolder before deciding what to deactivate.
        /// </summary>
        private Dictionary<string, string> _moviesInDatabase;
        private Dictionary<string, string> _customVideosInDatabase;
        private Dictionary<string, string> _tvShowsInDatabase;

        /// <summary>
        /// Per-type allowance used in trial mode: ExcludeFiles decrements it, and it is also handed
        /// to ScanOptimized, so the values left after one folder carry over to the next.
        /// </summary>
        private Dictionary<FolderType, int> _currentLimitsPerFolderType = new Dictionary<FolderType, int>
        {
            {FolderType.Movie, 5},
            {FolderType.CustomVideo, 5},
            {FolderType.TvShow, 40}
        };

        private Dictionary<string, string> _mediaPathHashInDatabase;
        public bool IsSilentScan { get; set; }
        /// <summary>
        /// When true, ProtectedRun clears the server's error list instead of loading it, and the
        /// flag is forwarded to ScanOptimized.
        /// </summary>
        public bool IsWantingToScanMediaScasError { get; set; }

        /// <summary>
        /// The cancel button wires straight to Cancel below, so the InternalScan flag is reset as
        /// well as the base task.
        /// </summary>
        protected override TaskItemModel InitTaskItemModel()
        {
            return new TaskItemModel
            {
                Id = "InternalScan",
                Info = LocalizationComponent.TranslateText("Task.InternalScanDisclaimer"),
                ValueActuel = 0,
                ValueMax = 0,
                UiElement = new Elements.UiElement
                {
                    Type = Elements.UiElementTypes.Button,
                    Caption = LocalizationComponent.TranslateText("Button.Cancel"),
                    OnClickAction = Cancel
                }
            };
        }

        /// <summary>
        /// Clears the business-level InternalScan flag before delegating, so a cancelled run
        /// doesn't leave the scan marked as running.
        /// </summary>
        public void Cancel()
        {
            ValvatroBusiness.Instance.InternalScan = false;
            base.Cancel();
        }

        /// <summary>
        /// Reports true when the scan must not proceed: the list can't be read, an identification
        /// task (SCAS or Rescrap) runs, or a migration task is present. The callback gets false
        /// only when none of these hold.
        /// </summary>
        private IEnumerator IsAlreadyServerTask(Action<bool> onResult)
        {
            TaskListResult result = null;
            yield return ValvatroClient.GetTaskList(k => result = k);

            // Si une erreur lors du check on part du principe qu'une tâche serveur et bloque en meme temps le scan
            if (result == null || (result.ErrorCode != ErrorCode.None))
            {
                if (onResult != null) onResult(true);
                yield break;
            }

            if (result.TaskArrays != null)
            {
                if (result.TaskArrays.Any(k => k.Id == "SCAS" || k.Id == "Rescrap"))
                {
                    NotificatorComponent.Instance.Show("Messages.AnotherIdentificationRunning",
                                                       NotificationType.Information);
                    if (onResult != null) onResult(true);
                    yield break;
                }

                // The migration message is suppressed for silent scans, but the scan is blocked
                // either way.
                if (result.TaskArrays.Any(k => k.Id == "MigrationActivate"))
                {
                    // Uniquement si on a le message de migration, on vérifie que ce n'est pas un scan silencieux
                    if (!IsSilentScan)
                    {
                        NotificatorComponent.Instance.Show("Messages.IdentificationMigrationActivate",
                                                           NotificationType.Information);
                    }

                    if (onResult != null) onResult(true);
                    yield break;
                }
            }

            if (onResult != null) onResult(false);
        }

        /// <summary>
        /// Both the movie and TV requests must succeed; on either failure the callback is never
        /// invoked, so the caller's flag keeps its initial false and the run stops.
        /// </summary>
        private IEnumerator GetPathHash(Action<bool> onResult)
        {
            GetAllPathHashMoviesResult moviesPathHashResult = null;
            yield return ValvatroClient.GetAllMoviesHashPath(result => moviesPathHashResult = result);
            if (moviesPathHashResult == null || moviesPathHashResult.ErrorCode != ErrorCode.None)
            {
                yield break;
            }

            GetAllPathHashTvShowsEpisodeResult tvShowsPathHashResult = null;
            yield return
                ValvatroClient.GetAllTvShowsHashPath(result => tvShowsPathHashResult = result);
            if (tvShowsPathHashResult == null || tvShowsPathHashResult.ErrorCode != ErrorCode.None)
            {
                yield break;
            }

            // The target dictionaries must already exist; ProtectedRun creates them before calling
            // this.
            OrderMediaPathHashInDictionnary(moviesPathHashResult.MoviesPathHash);
            OrderMediaPathHashInDictionnary(tvShowsPathHashResult.TvShowsPathHash);

            if (onResult != null) onResult(true);
        }

        /// <summary>
        /// Routes each server entry to the dictionary for its media type; entries of any other type
        /// are ignored.
        /// </summary>
        private void OrderMediaPathHashInDictionnary(MediaPathHash[] mediaPathHashs)
        {
            if (mediaPathHashs == null) return;
            foreach (var mediaPathHash in mediaPathHashs)
            {
                switch (mediaPathHash.mediaType)
                {
                    case MediaType.CustomVideo:
                        AddMediaPathHashToDictionnary(_customVideosInDatabase, mediaPathHash);
                        break;
                    case MediaType.Tvshow:
                        AddMediaPathHashToDictionnary(_tvShowsInDatabase, mediaPathHash);
                        break;
                    case MediaType.Movie:
                        AddMediaPathHashToDictionnary(_moviesInDatabase, mediaPathHash);
                        break;
                    default:
                        continue;
                }
            }
        }
        private static void AddMediaPathHashToDictionnary(Dictionary<string, string> dictionary, MediaPathHash mediaPathHash)
        {
            // For duplicate paths the first hash received is kept, and entries with no path are
            // dropped so they are never considered for deactivation.
            if (string.IsNullOrEmpty(mediaPathHash.Path) || dictionary.ContainsKey(mediaPathHash.Path)) return;
            dictionary.Add(mediaPathHash.Path, mediaPathHash.Hash);
        }

        /// <summary>
        /// For each configured non-file folder, resolves a usable local path, runs the optimized
        /// scan off the main thread, then fetches technical info for new media missing it. Folders
        /// that can't be reached, or are empty and not removable, have their stored entries removed
        /// from the deactivation candidates.
        /// </summary>
        private IEnumerator ScanFilesInFolderAndOptimize(Dictionary<string, NewMediaContainer> prescannedMedias, List<MediaScas> mediaScasErrors)
        {
            ValvatroController.Instance.NeedToDisplayTrialTip = false;
            if (ValvatroController.Instance.getHash == null)
            {
                // The hash component is created on demand here and destroyed at the end of this
                // method, so it only lives for the duration of the folder loop.
                ValvatroController.Instance.getHash = ValvatroController.Instance.gameObject.AddComponent<GetHashComponent>();
            }
            var newMediaCount = 0;

            // Starts as a copy of the loaded errors so the caller's list is not modified; each
            // folder's scan replaces it with the list returned through the out parameter.
            List<MediaScas> totalMediaScasErrorToDelete;
            if (mediaScasErrors != null)
            {
                totalMediaScasErrorToDelete = new List<MediaScas>(mediaScasErrors);
            }
            else
            {
                totalMediaScasErrorToDelete = new List<MediaScas>();
            }

            foreach (var folder in ValvatroBusiness.Instance.Settings.Folders)
            {
                if (folder.Type == FolderType.File) continue;
                TaskItemModel.Info = string.Format(LocalizationComponent.TranslateText("ScanTask.ScanFolder").Replace(@"\n", "\n"), AbstractPathHelper.GetUiPath(folder.Path), 0);
                // The prefix is what ExcludeFiles matches stored paths against, so it must be
                // computed the same way the stored paths were written.
                var prefix = AbstractPathHelper.CalcPrefix(folder);
                string contextualFolderPath = null;
                using (var mountResult = new MountResult())
                {
                    // Folders with a storage id are looked up as removable devices; all others are
                    // mounted, and a null resulting path means the folder is unavailable.
                    if (folder.StorageId != Guid.Empty)
                    {
                        contextualFolderPath = AbstractPathHelper.Instance.LookForRemovableDevice(folder.Path, folder.StorageId);
                    }
                    else
                    {
                        yield return AbstractPathHelper.Instance.Mount(folder, result =>
                        {
                            mountResult.CopyFrom(result);
                            if (result != null)
                            {
                                contextualFolderPath = result.MountedPath;
                            }
                        }, true);
                    }
                    if (contextualFolderPath == null)
                    {
                        // An unreachable folder must not cause its media to be deactivated, so its
                        // stored paths are taken out of the candidate lists.
                        ExcludeFileFromFolder(folder, prefix);
                    }
                    else
                    {
                        bool isEmpty = true;

                        List<MediaScas> mediaScasErrorsToDelete = new List<MediaScas>();

                        // ScanOptimized runs on a worker thread and the coroutine waits for it;
                        // isEmpty, newMediaCount and the error list are written by that thread and
                        // only read after the wait.
                        yield return new ThreadedMethod(() =>
                                                            {
                                                                ValvatroBusiness.Instance.ScanOptimized(prescannedMedias, _moviesInDatabase, _customVideosInDatabase, _tvShowsInDatabase,
                                                                                                         folder, contextualFolderPath, prefix, this,
                                                                                                         out isEmpty,
                                                                                                         ref newMediaCount,
                                                                                                         totalMediaScasErrorToDelete, IsWantingToScanMediaScasError, _currentLimitsPerFolderType, out mediaScasErrorsToDelete);

                                                                totalMediaScasErrorToDelete = mediaScasErrorsToDelete;
                                                            }).WaitThreadOver();

                        // A removable device reporting empty still counts as scanned, so its
                        // missing files remain candidates for deactivation.
                        if (isEmpty && folder.StorageId == Guid.Empty)
                        {
                            ExcludeFileFromFolder(folder, prefix);
                        }
                        else
                        {
                            if (prescannedMedias != null)
                            {
                                TaskItemModel.Id = "MediaInfo";
                                TaskItemModel.ValueActuel = 0;
                                // The dictionary is shared across all folders, so this counts
                                // every prescanned media still lacking technical info, not only
                                // those from the current folder.
                                TaskItemModel.ValueMax = prescannedMedias.Count(k => k.Value != null && k.Value.NewMedia.TechnicalInfo == null);
                                foreach (var mediaToAnalyze in prescannedMedias.Where(k => k.Value != null && k.Value.NewMedia.TechnicalInfo == null))
                                {
                                    TaskItemModel.Info = AbstractPathHelper.GetUiPath(folder.Path) + " : \n " +
                                                         mediaToAnalyze.Value.NewMedia.Path
                                                             ?.Split(new[] {'/', '\\'})?.Last();
                                    // Analysis uses the contextual (mounted) path; a null result
                                    // leaves TechnicalInfo null.
                                    yield return MediaInfoWorkerComponent.Instance.AnalyseFile(mediaToAnalyze.Value.ContextualPath, false, info =>
                                    {
                                        mediaToAnalyze.Value.NewMedia.TechnicalInfo = info?.TechnicalInfo;
                                    });
                                    TaskItemModel.ValueActuel += 1;
                                }
                                // Restores the task display to its scanning state once analysis is
                                // done.
                                TaskItemModel.ValueActuel = 0;
                                TaskItemModel.ValueMax = 0;
                                TaskItemModel.Id = "InternalScan";
                            }
                            yield return null;
                        }
                    }
                }
            }

            // Errors are removed only after all folders are processed, using whatever list the
            // last folder scan returned.
            yield return ValvatroController.Instance.MediaScasErrorManagerComponent.RemoveListOfMediaScasError(totalMediaScasErrorToDelete);

            UnityEngine.Object.Destroy(ValvatroController.Instance.getHash);
        }


        /// <summary>
        /// Movie and custom-video folders clear both of those dictionaries, since either kind of
        /// media can sit under such a folder; TV folders only touch the TV dictionary.
        /// </summary>
        private void ExcludeFileFromFolder(Folder folder, string prefix)
        {
            switch (folder.Type)
            {
                case FolderType.Movie:
                case FolderType.CustomVideo:
                    _moviesInDatabase = ExcludeFiles(FolderType.Movie, prefix, _moviesInDatabase);
                    _customVideosInDatabase = ExcludeFiles(FolderType.CustomVideo, prefix, _customVideosInDatabase);
                    break;
                case FolderType.TvShow:
                    _tvShowsInDatabase = ExcludeFiles(FolderType.TvShow, prefix, _tvShowsInDatabase);
                    break;
            }
        }

        /// <summary>
        /// Returns the stored entries whose path does not start with the prefix. In trial mode,
        /// prefixed entries beyond the remaining allowance are added back. Example: allowance 5 and
        /// 8 matching paths drop the first 5, keep 3, and leave the allowance at 0.
        /// </summary>
        private Dictionary<string, string> ExcludeFiles(FolderType folderType, string prefix, Dictionary<string, string> databaseDictionnary)
        {
            var result = databaseDictionnary.Where(k => !k.Key.StartsWith(prefix)).ToDictionary(k => k.Key, k => k.Value);

            if (!ValvatroBusiness.Instance.IsCurrentUserInTrialMode) return result;

            int currentLimit = _currentLimitsPerFolderType[folderType];

            var filesToExcludeDictionnary = databaseDictionnary.Where(k => k.Key.StartsWith(prefix)).ToDictionary(k => k.Key, k => k.Value);

            // Clamped at zero so a later folder never gets a negative Skip count.
            _currentLimitsPerFolderType[folderType] = Math.Max(0, currentLimit - filesToExcludeDictionnary.Count());

            foreach (var item in filesToExcludeDictionnary.Skip(currentLimit).ToDictionary(k => k.Key, k => k.Value))
            {
                result.Add(item.Key, item.Value);
            }
            return result;
        }

        /// <summary>
        /// Returns the subset of paths to deactivate. In trial mode every candidate path is
        /// returned unchanged. Otherwise a path is kept if no configured folder contains it, or if
        /// its resolved location exists neither as a file nor as a directory.
        /// </summary>
        private IEnumerator CheckFilesToDisable(List<string> pathsList, Action<List<string>> onResult)
        {
            if (ValvatroBusiness.Instance.IsCurrentUserInTrialMode)
            {
                onResult?.Invoke(pathsList);
                yield break;
            }

            var toDisable = new List<string>();
            foreach (var pathToCheck in pathsList)
            {
                // Si le fichier n'est pas dans un répertoire connecté
                if (!ValvatroBusiness.Instance.Settings.Folders.Any(k => pathToCheck.StartsWith(k.Path)))
                {
                    toDisable.Add(pathToCheck);
                    continue;
                }

                MountResult mountResult = new MountResult();
                yield return AbstractPathHelper.Instance.GetContextualMediaPathCoroutine(pathToCheck, false, result => mountResult.CopyFrom(result));
                // A path that can't be resolved is left alone rather than deactivated, because its
                // storage may simply be offline.
                if (mountResult.MountedPath == null) continue;

                // Any exception from the existence check is swallowed, so that path is kept
                // active.
                try
                {
                    // Si le chemin contextuel ne renvoie pas de fichier
                    if (!File.Exists(mountResult.MountedPath) && !Directory.Exists(mountResult.MountedPath))
                        toDisable.Add(pathToCheck);
                }
                catch {}
            }
            onResult?.Invoke(toDisable);
        }

        private IEnumerator DeactivateItemsFromDatabase(List<string> toDisable)
        {
            // Skips the server call entirely when nothing needs deactivating.
            if (toDisable == null || toDisable.Count == 0) yield break;

            yield return ValvatroClient.RemoveMedias(toDisable.ToArray(), NotifyItemDeactivation);
        }

        /// <summary>
        /// On success the server returns buttons whose display must be refreshed; on error nothing
        /// is refreshed.
        /// </summary>
        private void NotifyItemDeactivation(RemoveMediasResult removeMediasResult)
        {
            if (removeMediasResult.ErrorCode != ErrorCode.None)
                return;

            ValvatroController.Instance.StartCoroutine(ValvatroController.Instance.ApplyButtonRefresh(removeMediasResult.ButtonsToRefresh));
        }

        /// <summary>
        /// Uploads new media in batches of 100, passing the total each time. Example: 250 items are
        /// sent as 100, 100 and 50 at offsets 0, 100 and 200. With nothing to send, the user is
        /// told the task is over.
        /// </summary>
        private IEnumerator SendFilesToAdd()
        {
            var prescannedMediasArray = _filesToAdd.ToArray();
            Debug.Log(@"prescannedMediasArray.Length : " + prescannedMediasArray.Length);
            if (prescannedMediasArray.Length != 0)
            {
                for (int i = 0; i < prescannedMediasArray.Length; i += 100)
                {
                    var mediaToSend = _filesToAdd.GetRange(i, Math.Min(100, prescannedMediasArray.Length - i)).ToArray();

                    yield return ValvatroClient.ScanMedias(mediaToSend, prescannedMediasArray.Length, TestResultScanMedias);
                }
            }
            else
            {
                NotificatorComponent.Instance.Show("Messages.TaskOver", NotificationType.Information);
            }
        }

        /// <summary>
        /// Shows one error notification for each batch the server rejects.
        /// </summary>
        private void TestResultScanMedias(ScanMediasResult result)
        {
            if (result.ErrorCode == ErrorCode.None) return;

            NotificatorComponent.Instance.Show("Messages.ServerScanError", NotificationType.Error);
        }

        /// <summary>
        /// The steps are ordered so that each reads state the previous one filled. The finally
        /// block resets the InternalScan flag on every exit from the iterator, including the early
        /// yield breaks.
        /// </summary>
        protected override IEnumerator ProtectedRun()
        {
            try
            {
                bool isAlreadyServerTask = false;
                yield return IsAlreadyServerTask(k => isAlreadyServerTask = k);
                // Stopping here leaves the server task undisturbed; no dictionaries are created
                // yet.
                if (isAlreadyServerTask) yield break;

                // Notification pour indiquer le début du scan
                NotificatorComponent.Instance.Show("Messages.StartScan", NotificationType.Information);
                // DemoTrailers
                var demoTrailerScanner = new DemoTrailerScanManager();
                yield return demoTrailerScanner.ScanDemoTrailerFoldersCoroutine();

                // DataBase
                _tvShowsInDatabase = new Dictionary<string, string>();
                // The dictionaries are recreated on every run so entries from a previous run can't
                // leak into this one.
                _moviesInDatabase = new Dictionary<string, string>();
                _customVideosInDatabase = new Dictionary<string, string>();

                var mediaScasErrors = new List<MediaScas>();
                if (IsWantingToScanMediaScasError)
                {
                    ErrorCodeResult clearMediaScasErrorResult = null;
                    yield return ValvatroClient.ClearMediaScasError(k => clearMediaScasErrorResult = k);
                    // Only a missing response stops the run; an error code in the result does not.
                    if (clearMediaScasErrorResult == null) yield break;
                }
                else
                {
                    yield return GetAllMediaScasError(errors => mediaScasErrors.AddRange(errors));
                }

                var success = false;
                yield return GetPathHash(k => success = k);
                // Without the stored path hashes the deactivation step would see no known media,
                // so the run stops.
                if (!success) yield break;

                var prescannedMedias = new Dictionary<string, NewMediaContainer>();
                yield return ScanFilesInFolderAndOptimize(prescannedMedias, mediaScasErrors);

                // Le serveur peut avoir démarré une tache serveur pendant le scan
                isAlreadyServerTask = false;
                yield return IsAlreadyServerTask(k => isAlreadyServerTask = k);
                // Rechecked because a server task may have started during the long folder scan; if
                // so, nothing is deactivated or sent.
                if (isAlreadyServerTask) yield break;

                List<string> filesToDisable = new List<string>();

                var dictionariesFromDb = new List<Dictionary<string, string>>
                {
                    _moviesInDatabase,
                    _customVideosInDatabase,
                    _tvShowsInDatabase
                };
                // Built after the scan, so the dictionaries already exclude folders that were
                // unreachable or empty.
                var pathsList = GetPathsToCheck(dictionariesFromDb, prescannedMedias);

                yield return CheckFilesToDisable(pathsList, k => filesToDisable.AddRange(k));

                yield return DeactivateItemsFromDatabase(filesToDisable);

                // On rempli la liste des nouveaux a ajouter a la base de données
                _filesToAdd =
                    prescannedMedias.Where(k => k.Value != null)
                                    .Select(k => k.Value.NewMedia).ToList();
                yield return SendFilesToAdd();
                // Cool down for SCAS
                yield return new WaitForSeconds(2);
                // NeedToDisplayTrialTip is reset at the start of the folder scan, so only a value
                // set during this run shows the tip.
                if (ValvatroController.Instance.NeedToDisplayTrialTip)
                {
                    ValvatroController.Instance.StartTrialTipWithDelay(0);
                }
            }
            finally
            {
                ValvatroBusiness.Instance.InternalScan = false;
            }
        }

        /// <summary>
        /// Fetches the server's count first and stops at once if the count can't be read or is
        /// zero, leaving the caller's list empty. A failed page logs an error and returns without
        /// invoking the callback, discarding the pages already loaded.
        /// </summary>
        private IEnumerator GetAllMediaScasError(Action<List<MediaScas>> onResult)
        {
            CountMediaScasErrorResult count = null;
            yield return ValvatroClient.CountScasMediaError(result => count = result);
            if (count == null || !count.ErrorCode.Equals(ErrorCode.None) || count.CountMedias == 0) yield break;

            var errorList = new ScasMediaErrorListResult();
            errorList.MediaScasErrors = new List<MediaScas>();

            int loaded = 0;
            // Pages of 100 are requested from the current offset. The offset is the number
            // received so far; an empty page ends the list, fewer errors being left than counted.
            while (loaded < count.CountMedias)
            {
                ScasMediaErrorListResult listResult = null;
                yield return ValvatroClient.GetScasMediaErrorList(loaded, 100, result => listResult = result);

                if (listResult == null || !listResult.ErrorCode.Equals(ErrorCode.None))
                {
                    Debug.LogError("Impossible de récupérer la liste des MediaScasError");
                    yield break;
                }
                if (listResult.MediaScasErrors == null || listResult.MediaScasErrors.Count == 0)
                {
                    break;
                }
                errorList.MediaScasErrors.AddRange(listResult.MediaScasErrors);
                loaded = errorList.MediaScasErrors.Count;
            }
            onResult?.Invoke(errorList.MediaScasErrors);
        }

        // Filtre les paths dans la base de données n'ayant pas été trouvés par le scan
        private List<string> GetPathsToCheck(List<Dictionary<string, string>> dictionariesFromDb, Dictionary<string, NewMediaContainer> mediasFound)
        {
            // A stored path becomes a candidate when its hash is not a key of the scanned media;
            // entries with an empty hash are never candidates.
            var pathsToCheck = new List<string>();
            foreach (var dictionary in dictionariesFromDb)
            {
                foreach (var pathFromDb in dictionary)
                {
                    if (string.IsNullOrEmpty(pathFromDb.Value) || mediasFound.ContainsKey(pathFromDb.Value))
                    {
                        continue;
                    }
                    pathsToCheck.Add(pathFromDb.Key);
                }
            }
            return pathsToCheck;
        }
    }
}
