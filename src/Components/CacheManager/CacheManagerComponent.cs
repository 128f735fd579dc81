/*
 * Shows how much the local persistent-data folder holds, in total size and file count, and offers
 * a button that starts clearing it. Update rescans the folder at most once a second, so the
 * figures follow a clear that is already running. The view closes from its close button or on
 * Escape.
 */
using System.IO;
using System.Linq;
using Assets.Scripts.Business;
using Assets.Scripts.Components.Settings;
using Assets.Scripts.Controllers.Applications;
using Assets.Scripts.Components.Popups;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Components.CacheManager
{
    /// <summary>
    /// View of the local cache: its size, and a button that clears it.
    /// </summary>
    public class CacheManagerComponent : MonoBehaviour, ICancelHandler
    {
        /// <summary>
        /// 1024 × 1024 bytes.
        /// </summary>
        private const double MegaByte = 1024d * 1024d;
        private const float RefreshDelay = 1f;

        [SerializeField]
        private Text _cacheSize = null;
        [SerializeField]
        private Button _clearButton = null;
        [SerializeField]
        private Button _closeButton = null;

        private float _nextRefresh;

        private void Start()
        {
            PopupControls.AddText(_closeButton.transform, "Label", "Button.Close".TranslateText());
            PopupControls.AddText(_clearButton.transform, "Label", "CacheManager.Clear".TranslateText());
            _clearButton.onClick.AddListener(ValvatroController.Instance.ClearCache);
            _closeButton.onClick.AddListener(() => Destroy(gameObject));
            SettingsComponent.Link(_clearButton, _closeButton);
            _clearButton.Select();
        }

        /// <summary>
        /// The size is read again every second, so it follows a clear running on its thread.
        /// </summary>
        private void Update()
        {
            if (Time.time < _nextRefresh)
            {
                return;
            }
            // Scans run at most once every RefreshDelay seconds, not on every frame.
            _nextRefresh = Time.time + RefreshDelay;

            // A missing folder counts as zero files of zero bytes, not as an error.
            var files = Directory.Exists(BusinessPath.PersistentDataPath)
                ? new DirectoryInfo(BusinessPath.PersistentDataPath).GetFiles("*", SearchOption.AllDirectories)
                : new FileInfo[0];
            // For example, three files totalling 5,242,880 bytes show the translated label
            // followed by "5.0 MB (3)"; the double constant keeps the division from truncating.
            _cacheSize.text = string.Format("{0} {1:0.0} MB ({2})", "CacheManager.Size".TranslateText(), files.Sum(k => k.Length) / MegaByte, files.Length);
        }

        /// <summary>
        /// Escape closes the view.
        /// </summary>
        void ICancelHandler.OnCancel(BaseEventData eventData)
        {
            Destroy(gameObject);
        }
    }
}
