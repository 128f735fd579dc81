using System.Collections;
using Assets.Scripts.Business;
using Assets.Scripts.Components.Popups;
using Assets.Scripts.Controllers.Applications;
using Valvatro.Api.Common;
using Valvatro.Api.Common.Results;
using UnityEngine;
using UnityEngine.EventSystems;
using Button = Valvatro.Api.Common.Button;

namespace Assets.Scripts.Components.SetPicture
{
    /// <summary>
    /// View choosing the picture of a button: the list of the pictures the server has for the
    /// item (for a group, those of its saga); the chosen one becomes its poster or background.
    /// </summary>
    public class SetPictureComponent : MonoBehaviour, ICancelHandler
    {
        public Button SelectedButton { get; set; }

        [SerializeField]
        private GameObject _pictureEntryPrefab = null;
        [SerializeField]
        private ScrollListSetPictureComponent _scrollList = null;

        private bool _isSending;

        /// <summary>
        /// The controller sets SelectedButton once the view is made; the list is loaded for it.
        /// </summary>
        private IEnumerator Start()
        {
            while (SelectedButton == null)
            {
                yield return null;
            }

            PicturesResult result = null;
            yield return ValvatroClient.GetPictures(SelectedButton.Id, SelectedButton.Type, k => result = k);
            if (result == null || result.ErrorCode != ErrorCode.OK || result.Pictures == null || result.Pictures.Length == 0)
            {
                NotificatorComponent.Instance.Show("Messages.NoPictureAvailable", NotificationType.Information);
                Destroy(gameObject);
                yield break;
            }

            PopupControls.AddText(transform, "Header", LocalizationComponent.TranslateText("SetPicture.Title")).transform.SetAsFirstSibling();
            _scrollList.Init(_pictureEntryPrefab, this);
            _scrollList.Add(result.Pictures);
            _pictureEntryPrefab.SetActive(false);
            PopupControls.Select(_scrollList.GetComponentsInChildren<UnityEngine.UI.Button>()[0]);
        }

        /// <summary>
        /// Makes the picture the item's poster or background, then closes the view.
        /// </summary>
        public void Validate(PictureResult picture)
        {
            if (!_isSending) StartCoroutine(ValidateCoroutine(picture));
        }

        /// <summary>
        /// Escape closes the view without a change.
        /// </summary>
        public void OnCancel(BaseEventData eventData)
        {
            if (!_isSending) Destroy(gameObject);
        }

        private IEnumerator ValidateCoroutine(PictureResult picture)
        {
            _isSending = true;
            SetPictureResult result = null;
            yield return ValvatroClient.SetPicture(SelectedButton.Id, SelectedButton.Type, picture, k => result = k);
            if (result == null || result.ErrorCode != ErrorCode.OK)
            {
                NotificatorComponent.Instance.Show("Messages.SetPictureFailed", NotificationType.Error);
                _isSending = false;
                yield break;
            }

            NotificatorComponent.Instance.Show("Messages.SetPictureSucceed", NotificationType.Information);
            Destroy(gameObject);
            ValvatroController.Instance.StartCoroutine(ValvatroController.Instance.ApplyButtonRefresh(result.ButtonsToRefresh));
        }
    }
}
