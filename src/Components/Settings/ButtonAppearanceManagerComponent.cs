/*
 * Lists the variations of the current theme. Each ThemeSettings resource under ThemeSettings whose
 * name starts with the theme name and an underscore is shown, plus the stored variation when no
 * resource matches it, all sorted by name. Each variation becomes a toggle, on for the stored one.
 * Turning another toggle on stores that variation, saves the configuration and rebuilds the
 * application controller. The toggles and the close button are chained for navigation, and the
 * first of them gets the focus.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Business;
using Assets.Scripts.Controllers;
using Assets.Scripts.Theme;
using Assets.Scripts.Components.Popups;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Components.Settings
{
    /// <summary>
    /// View that sets how the video buttons look: one toggle per variation of the current theme;
    /// the chosen one is stored in the configuration and the controller is rebuilt with it.
    /// </summary>
    public class ButtonAppearanceManagerComponent : MonoBehaviour, ICancelHandler
    {
        private const string ThemeSettingsFolder = "ThemeSettings";

        [SerializeField]
        private Transform _content = null;
        [SerializeField]
        private Button _closeButton = null;

        private void Start()
        {
            PopupControls.AddText(_closeButton.transform, "Label", "Button.Close".TranslateText());
            _closeButton.onClick.AddListener(() => Destroy(gameObject));

            string current = ValvatroBusiness.Instance.Configuration.ThemeVariation;
            var variations = Resources.LoadAll<ThemeSettings>(ThemeSettingsFolder)
                .Select(k => k.name)
                .Where(k => k.StartsWith(ValvatroBusiness.Instance.Settings.Theme + "_"))
                .ToList();
            // A stored variation stays listed even when no resource carries its name; an empty
            // stored value adds nothing.
            if (!string.IsNullOrEmpty(current) && !variations.Contains(current))
            {
                variations.Add(current);
            }

            var toggles = new List<Selectable>();
            foreach (var variation in variations.OrderBy(k => k))
            {
                var row = Instantiate(Resources.Load<GameObject>(ResourcesList.Prefabs.SettingElementToggle), _content);
                row.GetComponentInChildren<Text>().text = variation;
                var toggle = row.GetComponent<Toggle>();
                // Set without notification so the initial state does not run the listener and call
                // Choose.
                toggle.SetIsOnWithoutNotify(variation == current);
                string chosen = variation;
                toggle.onValueChanged.AddListener(isOn =>
                {
                    // Turning a toggle off, or on for the variation already stored, does nothing.
                    // Only a real change costs a save and a controller rebuild.
                    if (isOn && chosen != ValvatroBusiness.Instance.Configuration.ThemeVariation)
                    {
                        Choose(chosen);
                    }
                });
                toggles.Add(toggle);
            }
            toggles.Add(_closeButton);
            for (int i = 1; i < toggles.Count; i++)
            {
                SettingsComponent.Link(toggles[i - 1], toggles[i]);
            }
            // The list always holds at least the close button, so index 0 exists; with no
            // variation the close button gets the focus.
            toggles[0].Select();
        }

        private static void Choose(string variation)
        {
            ValvatroBusiness.Instance.Configuration.ThemeVariation = variation;
            ValvatroBusiness.Instance.SaveConfiguration();
            RootController.Instance.ReinstanciateValvatroController();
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
