using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.Components;
using Assets.Scripts.Components.ClientTasks;
using Assets.Scripts.Controllers.Applications;
using Assets.Scripts.Helpers.AnalyseHelpers;
using Assets.Scripts.Helpers.PathHelpers;
using Valvatro.Api.Common;

namespace Assets.Scripts.Business
{
    public partial class ValvatroBusiness
    {
        /// <summary>
        /// Extensions of the files the scan takes as videos.
        /// </summary>
        private static readonly string[] VideoExtensions =
        {
            ".avi", ".divx", ".flv", ".iso", ".m2ts", ".m4v", ".mkv", ".mov", ".mp4", ".mpeg", ".mpg", ".ogm", ".ts", ".vob", ".webm", ".wmv"
        };

        /// <summary>
        /// Walks one library folder for the scan (on a worker thread): new files go to
        /// prescannedMedias, files already known are marked found there, and the trial limits per
        /// folder type apply. prescannedMedias is keyed by hash: a known file is entered under its database hash with a
        /// null value (found, nothing to send), a new file with its container. In trial mode each
        /// file found uses up one of its category's allowance; files past it are left out and the
        /// trial tip is asked for. Identification errors whose file is found again are kept on the
        /// server (taken out of the list to delete) and their file is not sent again, unless the
        /// scan is one of identification errors.
        /// </summary>
        public void ScanOptimized(Dictionary<string, NewMediaContainer> prescannedMedias,
                                  Dictionary<string, string> moviesInDatabase,
                                  Dictionary<string, string> customVideosInDatabase,
                                  Dictionary<string, string> tvShowsInDatabase,
                                  Folder folder, string contextualFolderPath, string prefix,
                                  InternalScanTask scanTask,
                                  out bool isEmpty,
                                  ref int newMediaCount,
                                  List<MediaScas> mediaScasErrors, bool isWantingToScanMediaScasError,
                                  Dictionary<FolderType, int> limitsPerFolderType,
                                  out List<MediaScas> mediaScasErrorsToDelete)
        {
            isEmpty = true;
            mediaScasErrorsToDelete = mediaScasErrors != null ? new List<MediaScas>(mediaScasErrors) : new List<MediaScas>();
            if (!Directory.Exists(contextualFolderPath)) return;

            var databaseDictionaries = folder.Type == FolderType.TvShow
                ? new[] { tvShowsInDatabase }
                : new[] { moviesInDatabase, customVideosInDatabase };
            var rootLength = contextualFolderPath.TrimEnd('/', '\\').Length;
            var databasePrefix = prefix.TrimEnd('/', '\\');
            var uiFolderPath = AbstractPathHelper.GetUiPath(folder.Path);

            foreach (var contextualPath in GetVideosInFolder(contextualFolderPath))
            {
                if (scanTask != null && scanTask.IsCancelled) return;
                isEmpty = false;

                var databasePath = databasePrefix + contextualPath.Substring(rootLength);
                string knownHash = null;
                var isKnown = databaseDictionaries.Any(k => k.TryGetValue(databasePath, out knownHash));
                string hash = null;
                if (!isKnown)
                {
                    hash = ValvatroController.Instance.getHash.GetHash(GetFileToHash(contextualPath));
                    if (hash == null || prescannedMedias.ContainsKey(hash)) continue;

                    var mediaScasError = mediaScasErrorsToDelete.FirstOrDefault(k => k.Path == databasePath || k.Hash == hash);
                    if (mediaScasError != null && !isWantingToScanMediaScasError)
                    {
                        mediaScasErrorsToDelete.Remove(mediaScasError);
                        continue;
                    }
                }

                if (IsCurrentUserInTrialMode && limitsPerFolderType.ContainsKey(folder.Type))
                {
                    if (limitsPerFolderType[folder.Type] <= 0)
                    {
                        ValvatroController.Instance.NeedToDisplayTrialTip = true;
                        continue;
                    }
                    limitsPerFolderType[folder.Type] -= 1;
                }

                if (isKnown)
                {
                    if (!string.IsNullOrEmpty(knownHash) && !prescannedMedias.ContainsKey(knownHash))
                    {
                        prescannedMedias.Add(knownHash, null);
                    }
                    continue;
                }

                prescannedMedias.Add(hash, new NewMediaContainer
                {
                    NewMedia = new NewMedia { Path = databasePath, Hash = hash },
                    ContextualPath = contextualPath
                });
                newMediaCount += 1;

                if (scanTask != null && scanTask.TaskItemModel != null)
                {
                    scanTask.TaskItemModel.Info = string.Format(LocalizationComponent.TranslateText("ScanTask.ScanFolder").Replace(@"\n", "\n"), uiFolderPath, newMediaCount);
                }
            }
        }

        /// <summary>
        /// A disc structure is hashed through its largest file.
        /// </summary>
        private static string GetFileToHash(string contextualPath)
        {
            if (!Directory.Exists(contextualPath)) return contextualPath;
            var path = AbstractPathHelper.GetFilepathInStructureIso(contextualPath);
            string pathToPlay;
            return Directory.Exists(path) ? AnalyseHelper.GetBestFileInStructure(path, out pathToPlay) : path;
        }

        /// <summary>
        /// The video files under the folder, in name order; a disc structure (a folder holding BDMV
        /// or VIDEO_TS) counts as one video, the folder itself.
        /// </summary>
        private static IEnumerable<string> GetVideosInFolder(string folderPath)
        {
            string[] files, folders;
            try
            {
                files = Directory.GetFiles(folderPath).OrderBy(k => k, StringComparer.Ordinal).ToArray();
                folders = Directory.GetDirectories(folderPath).OrderBy(k => k, StringComparer.Ordinal).ToArray();
            }
            catch (Exception)
            {
                yield break;
            }

            foreach (var file in files.Where(k => VideoExtensions.Contains(Path.GetExtension(k).ToLowerInvariant())))
            {
                yield return file;
            }

            foreach (var subFolder in folders)
            {
                if (AnalyseHelper.GetMediaFileTypeFromFolder(subFolder) == MediaFileType.StructureBluray
                    || Directory.Exists(Path.Combine(subFolder, "VIDEO_TS")))
                {
                    yield return subFolder;
                    continue;
                }

                foreach (var video in GetVideosInFolder(subFolder))
                {
                    yield return video;
                }
            }
        }
    }
}
