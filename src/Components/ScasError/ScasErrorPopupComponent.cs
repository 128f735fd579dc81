/*
 * Lists, as buttons, the media the server failed to identify, ten at a time. Choosing one closes
 * the popup and passes that media to the controller's rescrap action. Start adds the header and
 * loads page 0. Each page load fetches its slice from the server and replaces the previous page's
 * objects. It then adds previous and next buttons as needed, plus a page number, and selects the
 * first entry. A failed call, or an empty first page, closes the popup with a notification
 * instead.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.Business;
using Assets.Scripts.Components.Popups;
using Assets.Scripts.Controllers.Applications;
using Valvatro.Api.Common;
using Valvatro.Api.Common.Results;
using UnityEngine;
using UnityEngine.EventSystems;
using Button = Valvatro.Api.Common.Button;

namespace Assets.Scripts.Components.ScasError
{
    /// <summary>
    /// The popup that lists the media whose identification failed, a page at a time; choosing
    /// one opens the rescrap view for it.
    /// </summary>
    public class ScasErrorPopupComponent : MonoBehaviour, ICancelHandler
    {
        public const int PageSize = 10;

        /// <summary>
        /// Every object added for the current page, so that the next load destroys exactly these
        /// while the header stays.
        /// </summary>
        private readonly List<GameObject> _pageObjects = new List<GameObject>();
        /// <summary>
        /// The page on screen, read by the previous and next buttons when they are pressed.
        /// </summary>
        private int _page;

        private IEnumerator Start()
        {
            PopupControls.AddText(transform, "Header", LocalizationComponent.TranslateText("ScasError.Title"));
            yield return ShowPageCoroutine(0);
        }

        /// <summary>
        /// Escape closes the popup.
        /// </summary>
        public void OnCancel(BaseEventData eventData)
        {
            Destroy(gameObject);
        }

        /// <summary>
        /// Asks the server for one more error than a page holds, to know whether a next page
        /// exists.
        /// </summary>
        private IEnumerator ShowPageCoroutine(int page)
        {
            ScasMediaErrorListResult result = null;
            // Page 2 asks for offset 20 and 11 items; an 11th item means page 3 exists, and that
            // item is not drawn.
            yield return ValvatroClient.GetScasMediaErrorList(page * PageSize, PageSize + 1, k => result = k);
            if (result == null || result.ErrorCode != ErrorCode.OK)
            {
                NotificatorComponent.Instance.Show("Messages.ScasErrorListFailed", NotificationType.Error);
                Destroy(gameObject);
                yield break;
            }

            List<MediaScas> errors = result.MediaScasErrors ?? new List<MediaScas>();
            // An empty later page is still drawn, with only the previous button and the page
            // number.
            if (errors.Count == 0 && page == 0)
            {
                NotificatorComponent.Instance.Show("ScasError.NoError", NotificationType.Information);
                Destroy(gameObject);
                yield break;
            }

            _page = page;
            foreach (GameObject pageObject in _pageObjects)
            {
                Destroy(pageObject);
            }
            _pageObjects.Clear();

            UnityEngine.UI.Button first = null;
            foreach (MediaScas error in errors.Take(PageSize))
            {
                MediaScas chosen = error;
                // Each lambda captures its own chosen item, so a button always rescraps the media
                // it shows.
                UnityEngine.UI.Button button = PopupControls.AddButton(transform, TitleOf(error), () => Rescrap(chosen));
                _pageObjects.Add(button.gameObject);
                first = first ?? button;
            }

            if (page > 0)
            {
                _pageObjects.Add(PopupControls.AddButton(transform, LocalizationComponent.TranslateText("ScasError.PreviousPage"), () => StartCoroutine(ShowPageCoroutine(_page - 1))).gameObject);
            }

            if (errors.Count > PageSize)
            {
                _pageObjects.Add(PopupControls.AddButton(transform, LocalizationComponent.TranslateText("ScasError.NextPage"), () => StartCoroutine(ShowPageCoroutine(_page + 1))).gameObject);
            }

            // The translated format receives a one-based number, so page 0 shows 1.
            _pageObjects.Add(PopupControls.AddText(transform, "Page", string.Format(LocalizationComponent.TranslateText("ScasError.Page"), page + 1)).gameObject);
            PopupControls.Select(first);
        }

        private void Rescrap(MediaScas error)
        {
            Destroy(gameObject);
            ValvatroController.Instance.ReScrapSelected(new Button { Id = error.Id, Type = ButtonType.MediaScas, Text = TitleOf(error) });
        }

        private static string TitleOf(MediaScas error)
        {
            // Without a title, the file name is shown: a\b\movie.mkv becomes movie. Backslashes
            // are turned into slashes first so the name splits out on any platform.
            return string.IsNullOrEmpty(error.Title) ? Path.GetFileNameWithoutExtension(error.Path.Replace('\\', '/')) : error.Title;
        }
    }
}
