/*
 * Builds the options tab from a flat list of SettingsModel objects: the fixed theme and overscan
 * rows first, then the rows of each settings section, here only the user section. Each model
 * becomes one prefab row under _content, kept in _rows with its model and its selectable; headers,
 * labels and spaces have no selectable. The user section gets callbacks to rebuild every row,
 * append rows and remove one button row, and each of these relinks navigation through the parent.
 * Init must run first, since it sets the parent and the sections the other members read.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Business;
using Assets.Scripts.Components.Settings.Models;
using Assets.Scripts.Components.Settings.Theme;
using Assets.Scripts.Controllers.Applications;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components.Settings
{
    /// <summary>
    /// The options view: the theme row and the rows of the settings sections, one row object per
    /// settings model.
    /// </summary>
    public class NeoOptionsView : ViewSettings
    {
        [SerializeField]
        private Transform _content = null;

        /// <summary>
        /// One entry per shown row, in display order; navigation follows this order.
        /// </summary>
        private readonly List<SettingsRow> _rows = new List<SettingsRow>();
        private List<ISettingsSection> _sections;
        private SettingsComponent _parent;

        /// <summary>
        /// Applies the theme chosen in the theme selector: the settings are saved on the server and
        /// the controller is rebuilt with the new theme.
        /// </summary>
        public static void ThemeChanged(string themeName)
        {
            ValvatroBusiness.Instance.Settings.Theme = themeName;
            ValvatroController.Instance.SaveSettings(true);
        }

        public override void Init(SettingsComponent parent)
        {
            _parent = parent;
            // The first callback ignores its argument and rebuilds the whole view like the second.
            // AddRows appends after the existing rows, and RemoveRow drops a single button row.
            var userSection = new UserSettingsSection(k => RefreshSection(), RefreshSection, AddRows, RemoveRow);
            _sections = new List<ISettingsSection> { userSection };
            RefreshSection();
            // Runs as a coroutine of this view, so it stops if the view's object is destroyed or
            // deactivated.
            StartCoroutine(userSection.GetTokenRequest());
        }

        public override void Save()
        {
            ValvatroController.Instance.SaveSettings(false);
        }

        public override void InitNavigation()
        {
            Selectable[] selectables = Selectables();
            // Links each selectable to the one after it; with fewer than two selectables nothing
            // is linked.
            for (int i = 1; i < selectables.Length; i++)
            {
                SettingsComponent.Link(selectables[i - 1], selectables[i]);
            }
        }

        public override Selectable GetFirstElement()
        {
            // Null when no row is selectable; the same holds for GetLastElement.
            return Selectables().FirstOrDefault();
        }

        public override Selectable GetLastElement()
        {
            return Selectables().LastOrDefault();
        }

        /// <summary>
        /// Rows of the view: the theme, the overscan, then every section's rows.
        /// </summary>
        private List<SettingsModel> GetItems()
        {
            var result = new List<SettingsModel>
            {
                new SettingsTitleModel("SettingsTabOptions.Theme"),
                new SettingsButtonModel(ValvatroBusiness.Instance.Settings.Theme, ShowThemeSelector),
                new SettingsSpaceModel(),
                new SettingsTitleModel("SettingsTabOptions.Overscan"),
                new SettingsButtonModel("SettingsTabOptions.ConfigureOverscan", ValvatroController.Instance.ShowOverscanConfigurator),
                new SettingsSpaceModel()
            };
            foreach (var section in _sections)
            {
                result.AddRange(section.GetItems());
            }
            return result;
        }

        private void ShowThemeSelector()
        {
            StartCoroutine(Prefabs.Instance.InstanciatePopupComponentWithGrid<ThemeSelectorComponent>(ResourcesList.Prefabs.ThemeSelectorView, null));
        }

        /// <summary>
        /// Builds every row again.
        /// </summary>
        private void RefreshSection()
        {
            foreach (var row in _rows)
            {
                Destroy(row.Row);
            }
            _rows.Clear();
            // Rows are rebuilt from scratch, so any state not kept in the models is lost.
            AddRows(GetItems().ToArray());
        }

        private void AddRows(SettingsModel[] models)
        {
            foreach (var model in models)
            {
                _rows.Add(CreateRow(model));
            }
            // Navigation is relinked once per batch, not once per row.
            RefreshNavigation();
        }

        private void RemoveRow(SettingsButtonModel model)
        {
            // Found with == against the stored models; a model that is not shown is ignored.
            var row = _rows.FirstOrDefault(k => k.Model == model);
            if (row == null)
            {
                return;
            }
            _rows.Remove(row);
            Destroy(row.Row);
            RefreshNavigation();
        }

        private void RefreshNavigation()
        {
            if (_parent != null)
            {
                _parent.InitNavigation();
            }
        }

        private SettingsRow CreateRow(SettingsModel model)
        {
            GameObject row;
            Selectable selectable = null;
            // Any model not of the four handled kinds, such as the space model, becomes an empty
            // object with no selectable.
            if (model is SettingsTitleModel)
            {
                row = Instantiate(Resources.Load<GameObject>(ResourcesList.Prefabs.SettingElementHeader), _content);
                row.GetComponentInChildren<Text>().text = ((SettingsTitleModel)model).Title.TranslateText();
            }
            else if (model is SettingsSimpleTextModel)
            {
                row = Instantiate(Resources.Load<GameObject>(ResourcesList.Prefabs.SettingElementLabel), _content);
                // Simple labels are shown as given, untranslated, unlike titles, buttons and
                // toggles.
                row.GetComponentInChildren<Text>().text = ((SettingsSimpleTextModel)model).Label;
            }
            else if (model is SettingsButtonModel)
            {
                var buttonModel = (SettingsButtonModel)model;
                row = Instantiate(Resources.Load<GameObject>(ResourcesList.Prefabs.SettingsElementButton), _content);
                row.GetComponentInChildren<Text>().text = buttonModel.Label.TranslateText();
                // The action is read at click time: token rows get theirs after construction.
                var button = row.GetComponent<Button>();
                button.onClick.AddListener(() => buttonModel.OnClick?.Invoke());
                selectable = button;
            }
            else if (model is SettingsToggleModel)
            {
                var toggleModel = (SettingsToggleModel)model;
                row = Instantiate(Resources.Load<GameObject>(ResourcesList.Prefabs.SettingElementToggle), _content);
                row.GetComponentInChildren<Text>().text = toggleModel.Label.TranslateText();
                var toggle = row.GetComponent<Toggle>();
                toggle.SetIsOnWithoutNotify(toggleModel.IsEnabled);
                // The toggle passes its new state to the model's action.
                toggle.onValueChanged.AddListener(k => toggleModel.OnClick?.Invoke(k));
                selectable = toggle;
            }
            else
            {
                row = new GameObject("Space");
                // Passing false keeps the object's local layout values instead of its world
                // position.
                row.transform.SetParent(_content, false);
            }
            return new SettingsRow { Model = model, Row = row, Selectable = selectable };
        }

        private Selectable[] Selectables()
        {
            return _rows.Where(k => k.Selectable != null).Select(k => k.Selectable).ToArray();
        }

        private class SettingsRow
        {
            public SettingsModel Model;
            public GameObject Row;
            public Selectable Selectable;
        }
    }
}
