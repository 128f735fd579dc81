/*
 * A popup that lists the available video themes and lets the user pick one. Start fills the scroll
 * list, and the list rows call back into this component. A focused row calls ChangeThemePreview to
 * update the selected name and preview. A clicked row calls Validate, which reports the chosen
 * theme name to NeoOptionsView and then closes the popup.
 */
using System.Linq;
using Assets.Scripts.Theme;
using Ionic.Zip;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Helpers;
using Assets.Scripts.Components.Popups;
using Assets.Scripts.Components.SetPicture;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using Assets.Scripts.Controllers.Applications;
using Assets.Scripts.Controllers;
using TMPro;

namespace Assets.Scripts.Components.Settings.Theme
{
    public class ThemeSelectorComponent : MonoBehaviour
    {
        [SerializeField]
        #region Fields

        private GameObject _closeButton = null;
        [SerializeField]
        private GameObject _themeEntryPrefab = null;
        [SerializeField]
        private Text _themeSelectedName = null;
        [SerializeField]
        private Image _themeSelectedPreview = null;
        [SerializeField]
        private ScrollListThemeSelector _scrollList = null;

        #endregion

        #region Methods

        private void Start()
        {
            // The list is initialised with the entry prefab as its template and this component as
            // the context that the rows call back into. The themes are sorted by ThemeName, but
            // each element's Name is taken from k.name, so the text shown and the sort key can
            // differ.
            _scrollList.Init(_themeEntryPrefab, this);
            //Ajout des thèmes vidéos
            var themes =
                ValvatroVideoThemeManager
                .GetAvailableThemes()
                .OrderBy(k => k.ThemeName)
                .Select(k=> new ThemeElement() {
                    Name = k.name,
                    Preview = k.Preview
                } )
                .ToArray();
            _scrollList.Add(themes);
            // The template object stays in the scene and is hidden only after the list has been
            // filled.
            _themeEntryPrefab.SetActive(false);
        }

        public void ChangeThemePreview(string name, Sprite preview)
        {
            _themeSelectedName.text = name;
            _themeSelectedPreview.sprite = preview;
        }

        public void Validate(ThemeElement themeElement)
        {
            NeoOptionsView.ThemeChanged(themeElement.Name);

            Close();
        }

        public void Close()
        {
            // Closing hides the close button and then destroys this popup's whole GameObject,
            // including this component.
            _closeButton.SetActive(false);
            Destroy(gameObject);
        }
        #endregion
    }
}
