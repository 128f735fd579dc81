/*
 * Lists each configured library folder with the free and total space of the drive that holds it.
 * The list is built once, in Start, and is never refreshed. Start first sets up the close button,
 * then adds one text line per folder under the content transform. When no folder is configured, it
 * adds a single translated line instead. DiskSpace turns a folder path into its drive root and
 * formats both sizes in units of 1024³ bytes. It falls back to a translated unreachable text when
 * the folder is missing or the drive query throws.
 */
using System;
using System.IO;
using Assets.Scripts.Business;
using Assets.Scripts.Components.Popups;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Components.NasStats
{
    /// <summary>
    /// Statistics of the NAS: the free and total space of the disk of each library folder.
    /// </summary>
    public class NasStatsComponent : MonoBehaviour, ICancelHandler
    {
        /// <summary>
        /// Bytes per displayed GB: 1024³ = 1073741824, so 536870912000 free bytes print as 500.0.
        /// </summary>
        private const double GigaByte = 1024d * 1024d * 1024d;

        [SerializeField]
        private Transform _content = null;
        [SerializeField]
        private Button _closeButton = null;

        private void Start()
        {
            PopupControls.AddText(_closeButton.transform, "Label", "Button.Close".TranslateText());
            _closeButton.onClick.AddListener(() => Destroy(gameObject));
            _closeButton.Select();

            var folders = ValvatroBusiness.Instance.Settings.Folders;
            if (folders.Count == 0)
            {
                AddLine("NasStats.NoFolder".TranslateText());
            }
            foreach (var folder in folders)
            {
                AddLine(string.Format("{0}: {1}", folder.Path, DiskSpace(folder.Path)));
            }
        }

        private static string DiskSpace(string path)
        {
            if (!Directory.Exists(path))
            {
                return "NasStats.Unreachable".TranslateText();
            }

            try
            {
                // The path is made absolute first, so a relative folder still yields a root for
                // DriveInfo.
                var drive = new DriveInfo(Path.GetPathRoot(Path.GetFullPath(path)));
                return string.Format("{0:0.0} / {1:0.0} GB {2}", drive.AvailableFreeSpace / GigaByte, drive.TotalSize / GigaByte, "NasStats.Free".TranslateText());
            }
            catch (Exception)
            {
                return "NasStats.Unreachable".TranslateText();
            }
        }

        private void AddLine(string text)
        {
            var line = new GameObject("Line");
            line.transform.SetParent(_content, false);
            line.AddComponent<Text>().text = text;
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
