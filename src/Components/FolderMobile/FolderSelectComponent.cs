using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Components.CollectionChoice;
using Assets.Scripts.Components.Popups;
using Assets.Scripts.Helpers.BrowsingHelpers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Valvatro.Api.Common;
using Button = UnityEngine.UI.Button;
using Valvatro.Api.Common.Results;

namespace Assets.Scripts.Components.FolderMobile
{
    /// <summary>
    /// The folder picker: the entry points (players' shares, local drives) and the machines found
    /// on the network, then their shares and folders; "select" hands back the library folder of
    /// the browsed path. Escape goes up one level, and closes with no folder from the top.
    /// </summary>
    public class FolderSelectComponent : MonoBehaviour, ICancelHandler
    {
        /// <summary>
        /// Display name of the entry that lists the players' shares.
        /// </summary>
        public static string RvolutionShareDrives
        {
            get { return LocalizationComponent.TranslateText("FolderSelect.PlayerShares"); }
        }

        /// <summary>
        /// Display name of the entry that lists the local drives.
        /// </summary>
        public static string LocalDrives
        {
            get { return LocalizationComponent.TranslateText("FolderSelect.LocalDrives"); }
        }

        /// <summary>
        /// The chosen folder once the picker has closed; null when it was closed without one.
        /// </summary>
        public Folder SelectedFolder { get; private set; }

        private readonly List<FolderInfo> _pathList = new List<FolderInfo>();
        private FolderInfo[] _rootEntries = new FolderInfo[0];
        private FolderInfo[] _devices = new FolderInfo[0];
        private bool _isLoading;
        private Coroutine _devicesScan;
        private bool _isNetworkLevel;

        private IEnumerator Start()
        {
            yield return AbstractBrowsingHelper.Instance.GetLocalDevices(result => _rootEntries = result.Folders);
            ShowRoot();
        }

        /// <summary>
        /// The top level: the entry points, and the machines of the network.
        /// </summary>
        private void ShowRoot()
        {
            StopDevicesScan();
            _isNetworkLevel = false;
            Show(_rootEntries);
            PopupControls.AddButton(transform, LocalizationComponent.TranslateText("FolderSelect.Network"), ShowNetwork);
        }

        /// <summary>
        /// The machines found on the network. They come in while the subnet is scanned, which
        /// runs while this level is shown and goes on from where it stopped when it is shown
        /// again (the helper reports the machines known so far from the second call on).
        /// </summary>
        private void ShowNetwork()
        {
            _isNetworkLevel = true;
            Show(_devices);
            if (_devicesScan == null)
            {
                _devicesScan = StartCoroutine(ScanDevices());
            }
        }

        private void StopDevicesScan()
        {
            if (_devicesScan != null)
            {
                StopCoroutine(_devicesScan);
                _devicesScan = null;
            }
        }

        private IEnumerator ScanDevices()
        {
            yield return AbstractBrowsingHelper.Instance.GetDevices(OnDevicesFound);
            _devicesScan = null;
        }

        private void OnDevicesFound(FolderInfo[] devices)
        {
            _devices = devices;
            if (_isNetworkLevel && _pathList.Count == 0 && !_isLoading)
            {
                Show(_devices);
            }
        }

        public IEnumerator WaitForClose()
        {
            while (this != null)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Draws the current level: its path, "select" where the level is a folder, its entries.
        /// </summary>
        private void Show(FolderInfo[] entries)
        {
            foreach (Transform child in transform.Cast<Transform>().ToList())
            {
                child.SetParent(null);
                Destroy(child.gameObject);
            }

            FolderInfo current = _pathList.LastOrDefault();
            PopupControls.AddText(transform, "Title", current == null ? LocalizationComponent.TranslateText("FolderSelect.Title") : string.IsNullOrEmpty(current.Path) ? current.ToString() : current.Path);
            Button first = null;
            if (current != null && current.FolderInfoType != FolderInfoType.Device && current.FolderInfoType != FolderInfoType.RvolutionDrive && current.FolderInfoType != FolderInfoType.RadioGroup)
            {
                first = PopupControls.AddButton(transform, LocalizationComponent.TranslateText("FolderSelect.Select"), Select);
            }

            foreach (FolderInfo entry in entries)
            {
                FolderInfo opened = entry;
                Button button = PopupControls.AddButton(transform, entry.ToString(), () => StartCoroutine(Open(opened)));
                first = first ?? button;
            }

            if (first != null)
            {
                PopupControls.Select(first);
            }
        }

        /// <summary>
        /// Goes into the entry. A machine that refuses the listing asks for credentials, tests them
        /// and lists again with them.
        /// </summary>
        private IEnumerator Open(FolderInfo entry)
        {
            if (_isLoading)
            {
                yield break;
            }
            _isLoading = true;
            StopDevicesScan();
            _pathList.Add(entry);
            FoldersResult result = null;
            yield return AbstractBrowsingHelper.Instance.GetFolders(_pathList, k => result = k);

            if (result != null && result.ErrorCode == ErrorCode.LoginFailed)
            {
                bool isValid = false;
                yield return AskCredentials(entry, k => isValid = k);
                result = null;
                if (isValid)
                {
                    yield return AbstractBrowsingHelper.Instance.GetFolders(_pathList, k => result = k);
                }
            }

            _isLoading = false;
            if (this == null)
            {
                yield break;
            }

            if (result == null || result.ErrorCode != ErrorCode.NoError)
            {
                _pathList.RemoveAt(_pathList.Count - 1);
                NotificatorComponent.Instance.Show(LocalizationComponent.TranslateText("FolderSelect.CannotOpen"), NotificationType.Error);
                yield break;
            }

            Show(result.Folders ?? new FolderInfo[0]);
        }

        private IEnumerator AskCredentials(FolderInfo device, System.Action<bool> onResult)
        {
            string user = null;
            yield return AskText("FolderSelect.User", k => user = k);
            if (user == null)
            {
                onResult(false);
                yield break;
            }

            string password = null;
            yield return AskText("FolderSelect.Password", k => password = k);
            if (password == null)
            {
                onResult(false);
                yield break;
            }

            yield return AbstractBrowsingHelper.Instance.TestCredential(device, user, NetworkShareAccesser.CryptPassword(password), onResult);
        }

        private IEnumerator AskText(string titleKey, System.Action<string> onText)
        {
            PopupInputFieldComponent popup = null;
            yield return Prefabs.Instance.InstanciatePopupComponentWithGrid<PopupInputFieldComponent>(
                "ContextualViews/FoldersManager/OutlinedAskFolderCredentialsPopup", k => popup = k);
            popup.Title.text = titleKey;
            popup.OnSubmit.AddListener(() => onText(popup.TargetField.text));
            while (popup != null)
            {
                yield return null;
            }
        }

        private void Select()
        {
            SelectedFolder = AbstractBrowsingHelper.Instance.GetFolderFromCurrentPath(_pathList);
            Destroy(gameObject);
        }

        /// <summary>
        /// Escape goes up one level; from the top it closes with no folder.
        /// </summary>
        public void OnCancel(BaseEventData eventData)
        {
            if (_isLoading)
            {
                return;
            }
            if (_pathList.Count == 0)
            {
                if (_isNetworkLevel)
                {
                    ShowRoot();
                    return;
                }
                Destroy(gameObject);
                return;
            }

            _pathList.RemoveAt(_pathList.Count - 1);
            if (_pathList.Count == 0)
            {
                if (_isNetworkLevel)
                {
                    ShowNetwork();
                    return;
                }
                ShowRoot();
                return;
            }

            // The parent level is listed again.
            FolderInfo parent = _pathList[_pathList.Count - 1];
            _pathList.RemoveAt(_pathList.Count - 1);
            StartCoroutine(Open(parent));
        }
    }
}
