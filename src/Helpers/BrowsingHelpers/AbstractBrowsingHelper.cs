using System;
using System.Collections;
using System.Collections.Generic;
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
        /// The storage id of the removable device that holds the path.
        /// </summary>
        public Guid GetStorageId(string path, bool createIfMissing)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The library folder that the browsed path (device, share, sub-folders) stands for.
        /// </summary>
        protected Folder GetFolderFromCurrentPath(List<FolderInfo> pathList)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The sub-folders of a local path.
        /// </summary>
        protected FolderInfo[] GetFoldersFromUnity(string path)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The shares of the vendor's players.
        /// </summary>
        protected IEnumerator GetRvolutionShareDevices(Action<FoldersResult> onCompleted)
        {
            throw new NotImplementedException();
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
