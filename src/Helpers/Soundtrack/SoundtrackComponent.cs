using System;
using System.Collections;
using System.IO;
using Assets.Scripts.Business;
using Assets.Scripts.Components;
using Assets.Scripts.Components.Popups;
using Assets.Scripts.Controllers.Applications;
using Valvatro.Api.Common;
using Valvatro.Api.Common.Results;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Button = Valvatro.Api.Common.Button;

namespace Assets.Scripts.Helpers.Soundtrack
{
    /// <summary>
    /// The soundtrack window of an item: the path of a sound file, which becomes the item's
    /// personal soundtrack (copied under BusinessPath.SoundtrackPath and named on the server).
    /// </summary>
    public class SoundtrackComponent : MonoBehaviour, ICancelHandler
    {
        private Button _source;
        private InputField _path;
        private bool _isSending;

        public void AddButtonSource(Button source)
        {
            _source = source;
            PopupControls.AddText(transform, "Header", LocalizationComponent.TranslateText("Soundtrack.Title") + " " + source.Text);
            PopupControls.AddText(transform, "PathLabel", LocalizationComponent.TranslateText("Soundtrack.FilePath"));
            var fieldObject = new GameObject("Path");
            fieldObject.transform.SetParent(transform);
            _path = fieldObject.AddComponent<InputField>();
            PopupControls.AddButton(transform, LocalizationComponent.TranslateText("Soundtrack.Add"), () =>
            {
                if (!_isSending) StartCoroutine(AddCoroutine());
            });
            PopupControls.Select(_path);
        }

        /// <summary>
        /// Escape closes the window.
        /// </summary>
        public void OnCancel(BaseEventData eventData)
        {
            if (!_isSending) Destroy(gameObject);
        }

        /// <summary>
        /// Copies the file under a new id, then gives the item that soundtrack on the server; the
        /// copy is removed again if the server refuses.
        /// </summary>
        private IEnumerator AddCoroutine()
        {
            string file = _path.text != null ? _path.text.Trim() : string.Empty;
            if (!File.Exists(file))
            {
                NotificatorComponent.Instance.Show("Soundtrack.FileNotFound", NotificationType.Error);
                yield break;
            }

            _isSending = true;
            string soundtrackId = Guid.NewGuid().ToString("N") + Path.GetExtension(file);
            string localCopy = Path.Combine(BusinessPath.SoundtrackPath, soundtrackId);
            Directory.CreateDirectory(BusinessPath.SoundtrackPath);
            File.Copy(file, localCopy);

            AddPersonalSoundtrackResult result = null;
            yield return ValvatroClient.AddPersonalSoundtrack(_source.Id, soundtrackId, k => result = k);
            if (result == null || result.ErrorCode != ErrorCode.OK)
            {
                File.Delete(localCopy);
                NotificatorComponent.Instance.Show("Soundtrack.FailedToAdd", NotificationType.Error);
                _isSending = false;
                yield break;
            }

            NotificatorComponent.Instance.Show("Soundtrack.AddDone", NotificationType.Information);
            Destroy(gameObject);
            ValvatroController.Instance.StartCoroutine(RefreshAndPlayCoroutine(result.ButtonsToRefresh));
        }

        /// <summary>
        /// Runs on the controller, as the window is gone: the item's buttons get the soundtrack,
        /// which plays if the item is selected.
        /// </summary>
        private static IEnumerator RefreshAndPlayCoroutine(ButtonRefresh[] buttonsToRefresh)
        {
            ValvatroController controller = ValvatroController.Instance;
            yield return controller.ApplyButtonRefresh(buttonsToRefresh);
            controller.SoundtrackHelper.FindIdAndLaunchSoundtrack();
        }
    }
}
