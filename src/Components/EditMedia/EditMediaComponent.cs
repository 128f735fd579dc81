/*
 * Builds an editor for one media at run time. SetMedia must come first: it adds the title and year
 * fields, the read-only duration and technical lines, and the save button.
 * SetDemoTrailersAllAndAssociated may then add one toggle per trailer and moves save back to the
 * end. Saving writes the title and year onto the same media object and sends it. For a movie it
 * also sends the ids of the toggled trailers, then reloads the open menus, refreshes a synopsis
 * showing this media, and closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Business;
using Assets.Scripts.Components.Menu;
using Assets.Scripts.Components.Popups;
using Valvatro.Api.Common;
using Valvatro.Api.Common.Results;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

namespace Assets.Scripts.Components.EditMedia
{
    /// <summary>
    /// View editing a media's information and its demo trailers.
    /// </summary>
    public class EditMediaComponent : MonoBehaviour, ICancelHandler
    {
        private Media _media;
        private InputField _title;
        private InputField _year;
        /// <summary>
        /// Toggles keyed by trailer id; on save, the ids of the ones switched on are sent.
        /// </summary>
        private readonly Dictionary<Guid, Toggle> _demoTrailers = new Dictionary<Guid, Toggle>();
        private Button _save;

        /// <summary>
        /// Shows the media's title and release year to edit, its duration and technical
        /// information, and the save button.
        /// </summary>
        public void SetMedia(Media media)
        {
            _media = media;
            PopupControls.AddText(transform, "Header", LocalizationComponent.TranslateText("EditMedia.Title"));
            _title = AddField("Title", "EditMedia.MediaTitle", media.Title);
            // ReleaseDate holds ticks, with 0 meaning no date, which shows as an empty field.
            _year = AddField("Year", "EditMedia.Year", media.ReleaseDate == 0 ? string.Empty : new DateTime(media.ReleaseDate).Year.ToString());
            int runtime = media.TechnicalInfo != null ? media.TechnicalInfo.Runtime : 0;
            // Runtime is in seconds; for example 5400 shows as "1:30". A media without technical
            // information shows 0:00.
            PopupControls.AddText(transform, "Duration", LocalizationComponent.TranslateText("EditMedia.Duration") + " " + TimeSpan.FromSeconds(runtime).ToString(@"h\:mm"));
            // Empty parts are skipped, so a media with only a container and a resolution shows
            // those two separated by one space.
            PopupControls.AddText(transform, "TechnicalInfo", LocalizationComponent.TranslateText("EditMedia.TechnicalInfo") + " " + (media.TechnicalInfo != null ? string.Join(" ", new[] { media.TechnicalInfo.Container, media.TechnicalInfo.VideoCodec, media.TechnicalInfo.Resolution, media.TechnicalInfo.AudioCodec }.Where(k => !string.IsNullOrEmpty(k))) : string.Empty));
            // Kept so the trailer toggles can be inserted before it.
            _save = PopupControls.AddButton(transform, LocalizationComponent.TranslateText("Button.Save"), () => StartCoroutine(SaveCoroutine()));
            PopupControls.Select(_title);
        }

        /// <summary>
        /// One toggle per demo trailer, on for those played before this media; the toggles come
        /// before the save button.
        /// </summary>
        public void SetDemoTrailersAllAndAssociated(DemoTrailer[] allDemoTrailers, DemoTrailerAssociation[] associatedDemoTrailers)
        {
            // With no trailers, no heading or toggles are added and the save button stays where it
            // is.
            if (allDemoTrailers == null || allDemoTrailers.Length == 0) return;
            PopupControls.AddText(transform, "DemoTrailers", LocalizationComponent.TranslateText("EditMedia.DemoTrailers"));
            foreach (DemoTrailer demoTrailer in allDemoTrailers)
            {
                var toggleObject = new GameObject(demoTrailer.Name);
                toggleObject.transform.SetParent(transform);
                Toggle toggle = toggleObject.AddComponent<Toggle>();
                PopupControls.AddText(toggleObject.transform, "Label", demoTrailer.Name);
                toggle.isOn = associatedDemoTrailers != null && associatedDemoTrailers.Any(k => k.DemoTrailerId == demoTrailer.Id);
                _demoTrailers.Add(demoTrailer.Id, toggle);
            }

            // The toggles were appended after the save button, so this moves the button back to
            // the end.
            _save.transform.SetAsLastSibling();
        }

        /// <summary>
        /// Escape leaves without saving.
        /// </summary>
        public void OnCancel(BaseEventData eventData)
        {
            Destroy(gameObject);
        }

        /// <summary>
        /// Saves the title and year (a year that is not a number or not changed keeps the old
        /// date), then the demo trailers, and shows the change in the open menus and synopsis.
        /// </summary>
        private IEnumerator SaveCoroutine()
        {
            int year;
            _media.Title = _title.text;
            // For example, "1999" over a 2005 date stores 1 January 1999. Typing the year already
            // stored keeps the original day. Text that is not a number between 1 and 9999 keeps
            // the old date, and only an empty field clears it to 0.
            if (int.TryParse(_year.text, out year) && year > 0 && year < 10000
                && (_media.ReleaseDate == 0 || new DateTime(_media.ReleaseDate).Year != year))
            {
                _media.ReleaseDate = new DateTime(year, 1, 1).Ticks;
            }
            else if (string.IsNullOrEmpty(_year.text))
            {
                _media.ReleaseDate = 0;
            }

            yield return ValvatroClient.SaveEditMedia(_media);
            // Trailer links are sent only for movies; for other media types the toggles are
            // ignored.
            if (_media.Type == MediaType.Movie)
            {
                ErrorCodeResult result = null;
                Guid[] demoTrailerIds = _demoTrailers.Where(k => k.Value.isOn).Select(k => k.Key).ToArray();
                yield return ValvatroClient.SaveDemoTrailersAssociatedToMedia(_media.Id, demoTrailerIds, k => result = k);
            }

            NotificatorComponent.Instance.Show("EditMedia.Saved", NotificationType.Information);
            yield return MenuManagerComponent.Instance.ReloadActiveMenusCoroutine();
            BaseMenuComponent menuComponent = MenuManagerComponent.Instance.LastMenuComponent;
            GlobalSynopsisComponent synopsis = menuComponent != null ? menuComponent.GetComponent<GlobalSynopsisComponent>() : null;
            // The synopsis gets the edited object only when it shows the same media, so other
            // media's pages are left alone.
            if (synopsis != null && synopsis.Media != null && synopsis.Media.Id == _media.Id)
            {
                synopsis.Media = _media;
                synopsis.Refresh();
            }

            // The view closes only after every save and the refresh have finished.
            Destroy(gameObject);
        }

        private InputField AddField(string name, string labelKey, string value)
        {
            // The translated label is added before the field, so the two sit next to each other in
            // the layout.
            PopupControls.AddText(transform, name + "Label", LocalizationComponent.TranslateText(labelKey));
            var fieldObject = new GameObject(name);
            fieldObject.transform.SetParent(transform);
            InputField field = fieldObject.AddComponent<InputField>();
            // A null value shows as an empty field.
            field.text = value ?? string.Empty;
            return field;
        }
    }
}
