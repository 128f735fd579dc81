/*
 * Moves a movie or season file or folder on a NAS into its Movies or TvShows folder and works out
 * the path the database should then use. Execute is a coroutine: it validates host and item type,
 * mounts the host's Videos share as guest, avoids existing names with a numeric suffix, moves the
 * source, then looks for a configured folder on the same host that matches the NAS default. If
 * none matches, the media is deleted from the database and menus are reloaded. The caller gets one
 * callback with the new database path or null and an error code.
 */
using Assets.Scripts.Business;
using Assets.Scripts.Components.Menu;
using Assets.Scripts.Framework;
using Assets.Scripts.Helpers.BrowsingHelpers;
using Assets.Scripts.Helpers.PathHelpers;
using Valvatro.Api.Common;
using Valvatro.Api.Common.Results;
using System;
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Helpers.NasHelpers
{
    public class MoveNasFileHelper
    {
        private ItemType _itemTypeWanted;
        private string _sourceVideoDatabasePath;
        private int _numberToAvoidDuplicate;

        /// <summary>
        /// Movie example: "Title" with ".mkv" and counter 2 gives "Title (2).mkv"; for a season,
        /// commas in the season and episode text become spaces, so "1,2" gives "Title 1 2.mkv".
        /// Counter 0 adds no suffix.
        /// </summary>
        private string _targetFileName
        {
            get
            {
                string numDuplicate = _numberToAvoidDuplicate == 0 ? "" : $" ({_numberToAvoidDuplicate})";
                if (_itemTypeWanted == ItemType.Movie)
                    return _mediaName + numDuplicate + _fileExtension;
                return _mediaName + " " + _seasonAndEpisodeNumber.Replace(",", " ") + numDuplicate + _fileExtension;
            }
        }
        private string _seasonAndEpisodeNumber;
        private string _mediaName;
        private string _fileExtension; //for example .mp4
        private string _hostname; //nas hostname
        private Guid _mediaId;
        private string _sourceSubMediaPath;

        public MoveNasFileHelper(Guid mediaId, ItemType itemType, string videoDatabasePath, string mediaName, string seasonAndEpisodeNumber)
        {
            _itemTypeWanted = itemType;
            _mediaName = PathHelper.NormalizeAndCleanTitle(mediaName);
            _sourceVideoDatabasePath = videoDatabasePath;
            _seasonAndEpisodeNumber = seasonAndEpisodeNumber;
            _fileExtension = Path.GetExtension(videoDatabasePath);
            // Example: "\\NAS\Videos\Downloads\a.mkv" splits into NAS, Videos, Downloads, a.mkv,
            // giving host NAS and a source path of Downloads and a.mkv relative to the mounted
            // Videos share; without a Videos segment everything after the host is kept. Under
            // three segments the constructor stops early, leaving host and media id unset, and
            // Execute then reports NasInvalidHostname.
            string[] splittedpath = videoDatabasePath.Split(new char[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries);
            if (splittedpath.Length < 3)
                return;
            if (splittedpath[1] == "Videos")
                _sourceSubMediaPath = Path.Combine(splittedpath.Skip(2).ToArray());
            else
                _sourceSubMediaPath = Path.Combine(splittedpath.Skip(1).ToArray());

            _hostname = splittedpath[0];
            _mediaId = mediaId;
        }

        public IEnumerator Execute(Action<string, ErrorCode, ButtonRefresh[]> onResult)
        {
            string destinationPath = null;
            // Stays as the reported code when the inner catch swallows an exception, such as a
            // missing source path.
            ErrorCode errorCode = ErrorCode.NasFileMoveBasicError;
            DeleteItemResult deleteItemResult = null;

            try
            {
                if (string.IsNullOrWhiteSpace(_hostname))
                {
                    errorCode = ErrorCode.NasInvalidHostname;
                    yield break;
                }

                if (_itemTypeWanted != ItemType.Movie && _itemTypeWanted != ItemType.Season)
                {
                    errorCode = ErrorCode.NasItemNotSupported;
                    yield break;
                }
                MountResult mountResult = new MountResult();

                //  Mount the default local "Media" folder
                yield return MountNasVideoFolder(result => mountResult = result);
                if (mountResult == null || mountResult.MountErrorCode != MountErrorCode.Mounted)
                {
                    errorCode = ErrorCode.NasDiskNotFoundOrAccessDenied;
                    yield break;
                }

                //  Get Movies or Season/TvShowName folder
                try
                {
                    string sourceVideoContextualPath = Path.Combine(mountResult.MountedPath, _sourceSubMediaPath);
                    FileAttributes attr = File.GetAttributes(sourceVideoContextualPath);
                    bool isSourceADirectory = attr.HasFlag(FileAttributes.Directory);

                    // Must run before the move and before GetDestinationDatabasePath: it fixes the
                    // duplicate counter that both the moved name and the database name use.
                    string destinationFileContextualPath = GetDestinationFileContextualPath(mountResult.MountedPath, isSourceADirectory);

                    if (!MoveVideoToCorrectFolder(sourceVideoContextualPath, destinationFileContextualPath, isSourceADirectory))
                    {
                        errorCode = ErrorCode.NasFileMoveError;
                        yield break;
                    }
                }
                catch
                {
                    yield break;
                }

                // The database path uses backslashes; null means no configured folder on this host
                // matches the NAS default.
                destinationPath = GetDestinationDatabasePath()?.Replace("/", "\\");

                if (destinationPath == null)
                {
                    yield return ValvatroClient.Delete(_mediaId, DeleteType.Database, k => deleteItemResult = k);
                    if (deleteItemResult != null && deleteItemResult.ErrorCode == ErrorCode.NoError)
                        yield return MenuManagerComponent.Instance.ReloadActiveMenusCoroutine();
                }
                // The outcome of the delete does not change the reported code; it is NoError once
                // the move has succeeded.
                errorCode = ErrorCode.NoError;
                mountResult = null;
            }
            finally
            {
                // The finally block runs on every early yield break and on normal completion, so
                // onResult is called exactly once, always with null buttons.
                if (onResult != null)
                    onResult(destinationPath, errorCode, null);
            }
        }

        private string GetDestinationDatabasePath()
        {
            Folder destinationFolder = GetDestinationFolderIfAlreadyInDatabase();
            if (destinationFolder == null)
                return null;

            if (_itemTypeWanted == ItemType.Movie)
                return System.IO.Path.Combine(destinationFolder.Path, _targetFileName);

            return System.IO.Path.Combine(destinationFolder.Path, _mediaName, _targetFileName);
        }

        private bool IsNasDefaultFolder(Folder folder)
        {
            // Separators are stripped before comparing, so "\\NAS\Videos\Movies" and
            // "//nas/Movies" both match host NAS for movies.
            string normalizedPath = folder.Path.Replace("/", "").Replace("\\", "").ToLowerInvariant();

            string folderName = _itemTypeWanted == ItemType.Movie ? "Movies" : "TvShows";

            string defaultFolderPath = (_hostname + "Videos" + folderName).ToLowerInvariant();
            if (normalizedPath == defaultFolderPath || normalizedPath == (_hostname + folderName).ToLowerInvariant())
                return true;
            return false;
        }

        private Folder GetDestinationFolderIfAlreadyInDatabase()
        {
            FolderType folderTypeWanted = _itemTypeWanted == ItemType.Movie ? FolderType.Movies : FolderType.Tv;
            // Only folders of the matching type on the same host, compared without case, are
            // checked; the first one that is a NAS default wins.
            foreach (Folder destinationFolder in ValvatroBusiness.Instance.Settings.Folders.Where(k => k.Type == folderTypeWanted).ToArray())
            {
                if (destinationFolder.Host.ToLowerInvariant() != _hostname.ToLowerInvariant())
                    continue;

                if (IsNasDefaultFolder(destinationFolder))
                {
                    return destinationFolder;
                }
            }
            return null;
        }

        /// <summary>
        /// Reports success only if the destination exists after the move; exceptions are logged and
        /// become false.
        /// </summary>
        private bool MoveVideoToCorrectFolder(string sourceVideoContextualPath, string destinationFileContextualPath, bool isSourceADirectory)
        {
            try
            {
                if (isSourceADirectory)
                {
                    Directory.Move(sourceVideoContextualPath, destinationFileContextualPath);
                    return Directory.Exists(destinationFileContextualPath);
                }

                File.Move(sourceVideoContextualPath, destinationFileContextualPath);
                return File.Exists(destinationFileContextualPath);
            }
            catch (Exception e)
            {
                Debug.LogError("Failed to move file => " + e.Message);
                return false;
            }
        }

        private string GetDestinationFileContextualPath(string videoMountedPath, bool isADirectory)
        {
            // Movies go straight into Movies; episodes go into TvShows/<media name>, which is
            // created if missing.
            string networkMount = _itemTypeWanted == ItemType.Movie ? Path.Combine(videoMountedPath, "Movies") : Path.Combine(videoMountedPath, "TvShows", _mediaName);

            try
            {
                if (_itemTypeWanted == ItemType.Season && !Directory.Exists(networkMount))
                    Directory.CreateDirectory(networkMount);

                if (isADirectory)
                {
                    // Counts up until the name is free: with "Title.mkv" and "Title (1).mkv"
                    // already taken, the counter stops at 2.
                    while (Directory.Exists(Path.Combine(networkMount, _targetFileName)))
                        _numberToAvoidDuplicate++;
                }
                else
                {
                    while (File.Exists(Path.Combine(networkMount, _targetFileName)))
                        _numberToAvoidDuplicate++;
                }
            }
            catch (Exception e)
            {
                // On error the combined path is still returned with the counter reached so far.
                Debug.LogError("error getdestinationFile : " + e.Message);
            }
            return Path.Combine(networkMount, _targetFileName);
        }

        private IEnumerator MountNasVideoFolder(Action<MountResult> onMounted)
        {
            // The Videos share is always opened as guest with an empty password, whatever
            // credentials the configured folders hold.
            Folder videoFolder = new Folder() { Path = @"\\" + Path.Combine(_hostname, "Videos"), Host = _hostname, UserName = "guest", UserCryptedPassword = "" };
            Debug.LogError("Host => " + videoFolder.Host);
            yield return AbstractPathHelper.Instance.GetContextualFolderPath(videoFolder, onMounted);
        }
    }
}
