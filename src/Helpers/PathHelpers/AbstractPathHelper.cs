/*
 * Maps a stored database media path to the configured Folder it lives under, and to paths the UI
 * and players can use. Stored paths come in three shapes: "<id>rest" for removable storage keyed
 * by the folder's StorageId, "\\host\..." for network shares, and plain local paths. CalcPrefix
 * builds the leading part of each form, GetFolderFromDatabasePath parses it back, and GetFakePath
 * and GetUiPath rewrite the removable form for display. Resolving a usable path runs as Unity
 * coroutines: GetContextualFolderPath and the media-path coroutine hand the folder to platform
 * subclasses, which implement removable-device lookup and Mount. The subclasses report through
 * MountResult objects whose OnDispose action travels with the result.
 */
namespace Assets.Scripts.Helpers.PathHelpers
{
    using Assets.Scripts.Business;
    using Assets.Scripts.Components;
    using Assets.Scripts.Components.Popups;
    using Assets.Scripts.Controllers;
    using Assets.Scripts.Models.Popups;
    using Valvatro.Api.Common;
    using System;
    using System.Collections;
    using System.IO;
    using UnityEngine;
    using System.Linq;
    using Assets.Scripts.Helpers.AnalyseHelpers;

    public abstract class AbstractPathHelper : MonoBehaviour
    {
        /// <summary>
        /// Tries the removable, network and local forms in turn, and returns null when nothing
        /// matches. For "&lt;id&gt;\Films\a.mkv" the split on angle brackets gives ["id",
        /// "\Films\a.mkv"], and the folder whose StorageId text equals "id" is returned.
        /// </summary>
        public Folder      GetFolderFromDatabasePath(string databasePath)
        {
            if (databasePath == null)
                return null;
            if (databasePath.StartsWith("<"))
            {
                var paths = databasePath.Split(new[] { '<', '>' }, StringSplitOptions.RemoveEmptyEntries);
                try
                {
                    foreach (var folder in ValvatroBusiness.Instance.Settings.Folders)
                     if(folder.StorageId.ToString() == paths[0])
                        return folder;
                }
                catch (Exception)
                {
                    // A path such as "<>" leaves no entries, so paths[0] throws and the catch
                    // returns null instead of falling through to the local lookup.
                    return null;
                }
            }
            else if(databasePath.StartsWith(@"\\"))
            {
                // Network paths are matched with a backslash separator whatever the platform. When
                // no folder matches, execution falls through to the local lookup below.
                foreach(var folder in ValvatroBusiness.Instance.Settings.Folders)
                {
                    if(IsFileBelowDirectory(databasePath, folder.Path, @"\"))
                        return folder;
                }
            }

            // Local folders are only those with neither a host nor a storage id, and they are
            // compared using the platform's own separator.
            return ValvatroBusiness.Instance.Settings.Folders.FirstOrDefault(folder => folder.Host == null && folder.StorageId == Guid.Empty && IsFileBelowDirectory(databasePath, folder.Path, Path.DirectorySeparatorChar.ToString()));
        }

        /// <summary>
        /// Determines if the provided file lies at any depth below a directory.
        /// </summary>
        private static bool IsFileBelowDirectory(string filePath, string directoryPath, string separator)
        {
            // Appending the separator stops sibling names from matching: directory "C:\Movie"
            // becomes "C:\Movie\", so "C:\Movies\a.mkv" is not below it. The StartsWith used here
            // is case-sensitive.
            var path = string.Format("{0}{1}", directoryPath,
                directoryPath.EndsWith(separator) ? "" : separator);
            return filePath.StartsWith(path);
        }

        /// <summary>
        /// onCompleted may receive null, both for a null folder and for a folder with no storage
        /// id, host or path, so callers must check the result before reading it.
        /// </summary>
        public IEnumerator GetContextualFolderPath(Folder folder, Action<MountResult> onCompleted)
        {
            if (folder == null)
            {
                if (onCompleted != null)
                    onCompleted(null);
                yield break;
            }

            // Removable folders are looked up directly on the device with no mount step, and a
            // null path becomes FolderNotFound.
            if (folder.StorageId != Guid.Empty)
            {
                var path = LookForRemovableDevice(folder.Path, folder.StorageId);

                if (onCompleted != null)
                    onCompleted(new MountResult
                        {
                            MountedPath = path,
                            MountErrorCode = path == null ? MountErrorCode.FolderNotFound : MountErrorCode.Mounted
                        }
                    );
            }
            else if (folder.Host != null || folder.Path != null)
            {
                // Network or local folders go to the platform Mount, which reports to the same
                // callback.
                yield return Mount(folder, onCompleted);
            }
            else
            {
                if (onCompleted != null)
                    onCompleted(null);
            }
        }

        public static AbstractPathHelper Instance { get; private set; }

        private void Awake()
        {
            // The most recently awakened subclass component becomes the shared instance, and it
            // stays null until some Awake has run.
            Instance = this;
        }

        public abstract IEnumerator GetContextualMediaPathCoroutine(string databasePath, bool retryPopUp, Folder folder, Action<MountResult> action);

        /// <summary>
        /// Resolves the folder from the stored path first, so the abstract overload may receive a
        /// null folder when nothing matches.
        /// </summary>
        public IEnumerator GetContextualMediaPathCoroutine(string databasePath, bool retryPopUp, Action<MountResult> action)
        {
            var folder = GetFolderFromDatabasePath(databasePath);
            yield return GetContextualMediaPathCoroutine(databasePath, retryPopUp, folder, action);
        }

        public abstract string LookForRemovableDevice(string folderPath, Guid storageId);

        /// <summary>
        /// Adapter for callers that only need the error code. The result is disposed right after
        /// the code is passed on, which runs any OnDispose action the Mount implementation
        /// attached.
        /// </summary>
        public IEnumerator Mount(Folder folder, Action<MountErrorCode> mountResult, bool tryAlternative = true)
        {
            yield return Mount(folder, result =>
            {
                using (result)
                {
                    if (mountResult != null)
                        mountResult(result.MountErrorCode);
                }
            }, tryAlternative);
        }

        public abstract IEnumerator Mount(Folder folder, Action<MountResult> mountResult, bool tryAlternative = true);

        [Obsolete("Utiliser Mount à la place")]
        public IEnumerator MountAndGetContextualPath(Folder folder, Action<string> mountResult)
        {
            // Only a successful mount reaches mountResult, and the result is disposed as soon as
            // that callback returns.
            return Mount(folder, result =>
            {
                using (result)
                {
                    if (result != null && result.MountErrorCode == MountErrorCode.Mounted && mountResult != null)
                        mountResult(result.MountedPath);
                }
            });
        }
        
        protected abstract IEnumerator RetryMountWithAlternativeBasicCredentials<T>(Folder folder, Action<T> onCompleted);

        /// <summary>
        /// Strips the platform mount prefix from a removable-drive path and joins the remaining
        /// segments with backslashes, with no leading separator. "E:\Films\a.mkv" drops "E:", and
        /// "/Volumes/Key/Films/a.mkv" drops two segments; both give "Films\a.mkv".
        /// "/mnt/media_rw/X/Films/a.mkv" drops three segments and "/tmp/mnt/storage/X/Films/a.mkv"
        /// drops four. Any other path is returned unchanged.
        /// </summary>
        public static string ConvertAmoviblePathToDatabasePath(string folderPath)
        {
            var splitted = folderPath.Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries);
            // Substring(1) skips the drive letter, so any "X:\" root is recognised.
            if (folderPath.Substring(1).StartsWith(":\\")) return string.Join("\\", splitted.Skip(1).ToArray());
            if (folderPath.StartsWith("/Volumes") || folderPath.StartsWith("/storage")) return string.Join("\\", splitted.Skip(2).ToArray());
            if (folderPath.StartsWith("/mnt/media_rw/")) return string.Join("\\", splitted.Skip(3).ToArray());
            if (folderPath.StartsWith("/tmp/mnt/storage/")) return string.Join("\\", splitted.Skip(4).ToArray());
            return folderPath;
        }

        /// <summary>
        /// Produces the prefix that GetFolderFromDatabasePath recognises: the folder path for local
        /// and network folders, and "&lt;StorageId&gt;" for removable ones.
        /// </summary>
        public static string CalcPrefix(Folder folder)
        {
            if (folder.StorageId == Guid.Empty)
                return folder.Path;
            return string.Format("<{0}>",folder.StorageId);
        }

        /// <summary>
        /// Drops the "&lt;id&gt;" marker, so "&lt;id&gt;\Films\a.mkv" gives "\Films\a.mkv".
        /// Anything that does not split into exactly two parts, such as "&lt;id&gt;" alone, is
        /// returned unchanged.
        /// </summary>
        public static string GetFakePath(string databasePath)
        {
            if (databasePath == null)
                return null;
            if(databasePath.StartsWith("<"))
            {
                var splitedData = databasePath.Split(new[] { '<', '>' }, StringSplitOptions.RemoveEmptyEntries);
                if (splitedData.Length == 2)
                    return splitedData[1];
            }
            return databasePath;
        }

        /// <summary>
        /// Parses the same way as GetFakePath, but keeps the angle brackets and puts the translated
        /// removable-storage label in place of the id.
        /// </summary>
        public static string GetUiPath(string databasePath)
        {
            if (databasePath == null)
                return null;
            if (databasePath.StartsWith("<"))
            {
                var splitedData = databasePath.Split(new[] {'<', '>'}, StringSplitOptions.RemoveEmptyEntries);
                if (splitedData.Length == 2)
                    return string.Format("<{0}>{1}", LocalizationComponent.TranslateText("FolderSelect.Amovible"),
                        splitedData[1]);
            }
            return databasePath;
        }

        /// <summary>
        /// For a Blu-ray ISO or folder structure, returns the largest file found at any depth;
        /// other media types return the input unchanged. Ties keep the first file listed, because
        /// the comparison is strict. If enumeration or a size read throws, the error is logged and
        /// the largest path seen so far is returned, or the input if none was seen.
        /// </summary>
        public static string GetFilepathInStructureIso(string filenameToCompute)
        {
            var fileType = AnalyseHelper.GetMediaFileTypeFromFolder(filenameToCompute);
            var pathToReturn = filenameToCompute;
            try
            {
                // Starting at -1 lets even an empty file replace the initial value.
                var maxLength = -1L;

                if (fileType == MediaFileType.IsoBluray || fileType == MediaFileType.StructureBluray)
                    foreach (var f in Directory.GetFiles(filenameToCompute, "*.*", SearchOption.AllDirectories))
                    {
                        var fi = new FileInfo(f);

                        if (fi.Length > maxLength)
                        {
                            maxLength = fi.Length;
                            pathToReturn = f;
                        }
                    }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }

            return  pathToReturn;
        }

        internal IEnumerator ShowErrorPopUp(string message, string[] additionnalMessage, Action<bool> onCompleted)
        {
            SimpleFlexibleQuestionPopupComponent mountErrorPopUp = null;
            yield return Prefabs.Instance.InstanciatePopupComponentWithGrid<SimpleFlexibleQuestionPopupComponent>(
                "ContextualViews/PopupWindows/OutlinedSimpleFlexibleQuestionPopup",
                result => { mountErrorPopUp = result; });

            // If the popup can't be created, the coroutine ends without ever calling onCompleted.
            if (mountErrorPopUp == null) yield break;

            // Retry reports true and Cancel reports false; onCompleted is only called from one of
            // these two buttons.
            SimpleFlexibleQuestionButtonModel[] buttonModels =
            {
                new SimpleFlexibleQuestionButtonModel
                {
                    AnswerValue = "Button.Retry",
                    DefaultSelected = true,
                    OnSelected = () =>
                    {
                        if (onCompleted != null)
                            onCompleted(true);
                        
                    }
                },
                new SimpleFlexibleQuestionButtonModel
                {
                    AnswerValue = "Button.Cancel",
                    OnSelected = () =>
                    {
                        if (onCompleted != null)
                            onCompleted(false);
                    }
                },
            };

            // The message key is translated first and then used as a format string, with
            // additionnalMessage filling its placeholders. The popup destroys itself on close.
            mountErrorPopUp.Init(buttonModels, "MountErrorPopup.Title", string.Format(LocalizationComponent.TranslateText(message), additionnalMessage), mountErrorPopUp.DestroyThis);

            // Keeps the caller's coroutine waiting until the popup has closed.
            yield return mountErrorPopUp.WaitForClose();
        }
        public bool IsDirectoryHidden(string directorypath)
        {
            try
            {
                // Any failure reading the attributes, such as a missing directory, goes to the
                // catch and is reported as not hidden.
                if ((new DirectoryInfo(directorypath).Attributes & FileAttributes.Hidden) == FileAttributes.Hidden)
                    return true;
                return false;
            }
            catch
            {
                return false;}
        }
    }
    /// <summary>
    /// Outcome of a mount: the error code, the usable path when mounted, and an optional OnDispose
    /// action owned by whoever holds the result.
    /// </summary>
    public class MountResult : IDisposable
    {
        public MountErrorCode MountErrorCode { get; set; }
        public string MountedPath { get; set; }
        public Action OnDispose;

        /// <summary>
        /// Runs OnDispose on every call. The action is not cleared, so disposing twice runs it
        /// twice.
        /// </summary>
        public void Dispose()
        {
            if (OnDispose != null)
                OnDispose();
        }
        /// <summary>
        /// Takes over the source's values and ownership of its OnDispose action. A null source only
        /// sets Failed and leaves the path and action untouched.
        /// </summary>
        public void CopyFrom(MountResult source)
        {
            if (source == null)
            {
                MountErrorCode = MountErrorCode.Failed;
                return;
            }

            MountErrorCode = source.MountErrorCode;
            MountedPath = source.MountedPath;
            OnDispose = source.OnDispose;

            // Clearing the source means only this copy runs the action; disposing the source
            // afterwards no longer triggers it.
            source.OnDispose = null;
        }
    }
}
