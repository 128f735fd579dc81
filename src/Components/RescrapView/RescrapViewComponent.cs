using System;
using System.Collections;
using Assets.Scripts.Business;
using Assets.Scripts.Components.MediaInfo;
using Assets.Scripts.Components.Popups;
using Assets.Scripts.Controllers.Applications;
using Assets.Scripts.Helpers.NasHelpers;
using Valvatro.Api.Common;
using Valvatro.Api.Common.Results;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Components.RescrapView
{
    /// <summary>
    /// View identifying a media again by hand: the user types the title the server stores it
    /// under.
    /// </summary>
    public class RescrapViewComponent : MonoBehaviour, ICancelHandler
    {
        public MediaScas Media { get; set; }
        public bool NeedTechnicalInformation { get; set; }
        public bool MoveFileBeforeRescrap { get; set; }
        /// <summary>
        /// Season and episode of the selected episode ("SxE"), that name its moved file.
        /// </summary>
        public string Episode { get; set; }

        private InputField _title;
        private bool _isSending;

        /// <summary>
        /// The controller sets Media once the view is made; the view is drawn from it.
        /// </summary>
        private IEnumerator Start()
        {
            while (Media == null)
            {
                yield return null;
            }

            PopupControls.AddText(transform, "Header", LocalizationComponent.TranslateText("Rescrap.Title"));
            PopupControls.AddText(transform, "Path", Media.Path);
            var fieldObject = new GameObject("Title");
            fieldObject.transform.SetParent(transform);
            _title = fieldObject.AddComponent<InputField>();
            _title.text = Media.Title ?? string.Empty;
            PopupControls.AddButton(transform, LocalizationComponent.TranslateText("Rescrap.Validate"), () =>
            {
                if (!_isSending) StartCoroutine(RescrapCoroutine());
            });
            PopupControls.Select(_title);
        }

        /// <summary>
        /// Escape leaves without identifying.
        /// </summary>
        public void OnCancel(BaseEventData eventData)
        {
            if (!_isSending) Destroy(gameObject);
        }

        /// <summary>
        /// An empty title is refused. The file is moved first where the controller asked it (a
        /// NAS file whose kind changed), then the server stores the media under the title.
        /// </summary>
        private IEnumerator RescrapCoroutine()
        {
            string title = _title.text != null ? _title.text.Trim() : string.Empty;
            if (title.Length == 0)
            {
                NotificatorComponent.Instance.Show("Rescrap.EmptyTitle", NotificationType.Warning);
                yield break;
            }

            _isSending = true;
            string path = Media.Path;
            if (MoveFileBeforeRescrap)
            {
                string movedPath = null;
                ErrorCode moveError = ErrorCode.Failed;
                // The helper moves a movie, or a show's file as a season.
                ItemType moveType = Media.Type == ItemType.TvShow ? ItemType.Season : Media.Type;
                yield return new MoveNasFileHelper(Media.Id, moveType, Media.Path, title, Episode ?? string.Empty).Execute((k, error, refresh) =>
                {
                    movedPath = k;
                    moveError = error;
                });
                if (moveError != ErrorCode.NoError)
                {
                    NotificatorComponent.Instance.Show("Messages.NasFileMoveError", NotificationType.Error);
                    _isSending = false;
                    yield break;
                }

                path = movedPath ?? path;
            }

            RescrapResult result = null;
            yield return ValvatroClient.RescrapItem(path, Media.Hash, Media.Type, title, k => result = k);
            if (result == null || result.ErrorCode != ErrorCode.OK)
            {
                NotificatorComponent.Instance.Show("Messages.ScrapRequestError", NotificationType.Error);
                _isSending = false;
                yield break;
            }

            if (NeedTechnicalInformation)
            {
                TechnicalInfo technicalInfo = null;
                yield return MediaInfoWorkerComponent.Instance.MountAndAnalyse(path, true, k => technicalInfo = k != null ? k.TechnicalInfo : null, default(Guid));
                if (technicalInfo != null)
                {
                    yield return ValvatroClient.OverrideTechnicalInformationWithMediaInfo(result.ButtonToRefresh[0].Button.Id, technicalInfo, k => { });
                }
            }

            NotificatorComponent.Instance.Show(string.Format(LocalizationComponent.TranslateText("Messages.ScrapDone"), title), NotificationType.Information);
            Destroy(gameObject);
            ValvatroController controller = ValvatroController.Instance;
            controller.StartCoroutine(controller.ApplyButtonRefresh(result.ButtonToRefresh));
            if (controller.MediaScasErrorManagerComponent != null)
            {
                controller.StartCoroutine(controller.MediaScasErrorManagerComponent.UpdateMediaScasErrorCount(null));
            }
        }
    }
}
