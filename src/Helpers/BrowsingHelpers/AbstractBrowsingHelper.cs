using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.Helpers.PathHelpers;
using Valvatro.Api.Common;
using Valvatro.Api.Common.Results;
using UnityEngine;

namespace Assets.Scripts.Helpers.BrowsingHelpers
{
    /// <summary>
    /// Base of the per-platform folder browsers: devices, shares and folders to pick library
    /// folders from.
    /// </summary>
    public abstract class AbstractBrowsingHelper : MonoBehaviour
    {
        public static AbstractBrowsingHelper Instance { get; private set; }

        protected List<FolderInfo> _devicesFound = new List<FolderInfo>();
        protected int _lastSubnetDigitTested;

        protected string User { get; set; }
        protected string CryptedPassword { get; set; }

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Name of the file, in a library folder of a removable drive, that holds the folder's
        /// storage id: the drive letter changes from one plug to the next, the id stays.
        /// </summary>
        public const string StorageIdFileName = ".storageid";

        /// <summary>
        /// The storage id of the removable folder at path; with createIfMissing a folder that has
        /// none gets one. Guid.Empty when there is none.
        /// </summary>
        public Guid GetStorageId(string path, bool createIfMissing)
        {
            string idFile = Path.Combine(path, StorageIdFileName);
            Guid storageId;
            if (File.Exists(idFile) && Guid.TryParse(File.ReadAllText(idFile).Trim(), out storageId))
            {
                return storageId;
            }

            if (!createIfMissing || !Directory.Exists(path))
            {
                return Guid.Empty;
            }

            storageId = Guid.NewGuid();
            File.WriteAllText(idFile, storageId.ToString());
            return storageId;
        }

        /// <summary>
        /// The library folder that the browsed path (device, share, sub-folders) stands for: a
        /// network folder when the path went through a device, else a local one. A local folder on
        /// a removable drive is kept by its storage id and its path on the drive; any other local
        /// folder by its path, which needs no mount.
        /// </summary>
        public Folder GetFolderFromCurrentPath(List<FolderInfo> pathList)
        {
            FolderInfo current = pathList.Last();
            FolderInfo device = pathList.LastOrDefault(k => k.FolderInfoType == FolderInfoType.RadioGroup);
            if (device != null || current.Path.StartsWith(@"\\"))
            {
                return GetNetworkFolderInfo(current.Path, FolderType.Movie, device ?? current);
            }

            string label = GetLabelIfAny(current.Path) ?? current.ToString();
            if (new DriveInfo(Path.GetPathRoot(current.Path)).DriveType == DriveType.Removable)
            {
                return new Folder
                {
                    Path = AbstractPathHelper.ConvertAmoviblePathToDatabasePath(current.Path),
                    StorageId = GetStorageId(current.Path, true),
                    VolumeLabel = label,
                    Type = FolderType.Movie
                };
            }

            return new Folder { Path = current.Path, VolumeLabel = label, Type = FolderType.Movie };
        }

        /// <summary>
        /// The visible sub-folders of a local path, by name; none when it cannot be read.
        /// </summary>
        protected FolderInfo[] GetFoldersFromUnity(string path)
        {
            try
            {
                return Directory.GetDirectories(path)
                    .Where(k => !AbstractPathHelper.Instance.IsDirectoryHidden(k))
                    .OrderBy(k => k, StringComparer.OrdinalIgnoreCase)
                    .Select(k => FolderInfo.Create(Path.GetFileName(k), k, FolderInfoType.Folder))
                    .ToArray();
            }
            catch (Exception e)
            {
                BrowsingErrorMessage.PrepareErrorMessageIfNeeded(e);
                return new FolderInfo[] { };
            }
        }

        /// <summary>
        /// The vendor's players among the devices found on the network so far; each one opens on
        /// its shares.
        /// </summary>
        protected IEnumerator GetRvolutionShareDevices(Action<FoldersResult> onCompleted)
        {
            yield return null;
            onCompleted(new FoldersResult
            {
                ErrorCode = ErrorCode.NoError,
                Folders = _devicesFound.Where(k => k.DeviceTypeEnum == DeviceTypeEnum.RvolutionPlayer).ToArray()
            });
        }

        public abstract IEnumerator GetLocalDevices(Action<FoldersResult> onGetDevicesCompleted);

        public abstract IEnumerator GetDevices(Action<FolderInfo[]> onGetDevicesCompleted);

        public abstract IEnumerator GetFolders(List<FolderInfo> pathList, Action<FoldersResult> onRefreshCompleted);

        public abstract IEnumerator GetFiles(List<FolderInfo> pathList, string[] extensions, Action<FilesResult> onRefreshCompleted);

        protected abstract IEnumerator GetSmbShares(FolderInfo folderInfo, string username, string password, string workgroup, Action<FolderInfo[]> onResult);

        public abstract IEnumerator TestCredential(FolderInfo path, string username, string cryptedPassword, Action<bool> onResult);

        public abstract string GetNetbiosName();

        public abstract string GetLabelIfAny(string path);

        public abstract bool IsPlayerSharedFolderAvailable(string playerName);

        public abstract Folder GetNetworkFolderInfo(string path, FolderType type, FolderInfo folderInfoDevice);

        public abstract void ReloadVolumeLabels();
    }
}
