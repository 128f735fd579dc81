/*
 * Edits the overscan ratio kept in the configuration. Awake loads and shows the ratio. Decrease,
 * increase and reset each change it, show it, store it, save the configuration and tell the root
 * controller to refresh overscan. The ratio moves by 0.01 per press, reset puts back 1, and the
 * value is shown as a whole percentage. Navigation runs decrease, increase, reset, close, and
 * decrease is focused first.
 */
using Assets.Scripts.Business;
using Assets.Scripts.Controllers;
using Assets.Scripts.Components.Popups;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Components.Settings
{
    /// <summary>
    /// View setting the overscan ratio of the screen.
    /// </summary>
    public class OverscanConfigurationComponent : MonoBehaviour, ICancelHandler
    {
        /// <summary>
        /// One press changes the ratio by one percent of screen; for example, from 1 two decrease
        /// presses give 0.98.
        /// </summary>
        private const float Step = 0.01f;
        private const float DefaultRatio = 1f;

        [SerializeField]
        private Text _ratioText = null;
        [SerializeField]
        private Button _decreaseButton = null;
        [SerializeField]
        private Button _increaseButton = null;
        [SerializeField]
        private Button _resetButton = null;
        [SerializeField]
        private Button _closeButton = null;

        private float _ratio;

        private void Awake()
        {
            // Loaded in Awake, before Start wires the buttons, so the first press starts from the
            // stored value.
            _ratio = ValvatroBusiness.Instance.Configuration.OverscanRatio;
            ShowRatio();
        }

        private void Start()
        {
            PopupControls.AddText(_closeButton.transform, "Label", "Button.Close".TranslateText());
            PopupControls.AddText(_decreaseButton.transform, "Label", "-".TranslateText());
            PopupControls.AddText(_increaseButton.transform, "Label", "+".TranslateText());
            PopupControls.AddText(_resetButton.transform, "Label", "Button.Reset".TranslateText());
            // Each press saves at once, so closing the view needs no separate save.
            _decreaseButton.onClick.AddListener(() => { SetRatio(_ratio - Step); SaveOverscanConfiguration(); });
            _increaseButton.onClick.AddListener(() => { SetRatio(_ratio + Step); SaveOverscanConfiguration(); });
            _resetButton.onClick.AddListener(() => { ResetRatio(); SaveOverscanConfiguration(); });
            _closeButton.onClick.AddListener(() => Destroy(gameObject));
            SettingsComponent.Link(_decreaseButton, _increaseButton);
            SettingsComponent.Link(_increaseButton, _resetButton);
            SettingsComponent.Link(_resetButton, _closeButton);
            _decreaseButton.Select();
        }

        public void SetRatio(float ratio)
        {
            _ratio = ratio;
            ShowRatio();
        }

        public void ResetRatio()
        {
            SetRatio(DefaultRatio);
        }

        /// <summary>
        /// Stores the ratio in the configuration and tells the views to apply it.
        /// </summary>
        public void SaveOverscanConfiguration()
        {
            ValvatroBusiness.Instance.Configuration.OverscanRatio = _ratio;
            ValvatroBusiness.Instance.SaveConfiguration();
            RootController.Instance.TriggerRefreshOverscan();
        }

        private void ShowRatio()
        {
            // For example, a ratio of 0.97 shows the translated label then 97%; fractions of a
            // percent are rounded in the text only, not in the ratio.
            _ratioText.text = string.Format("{0} {1:0}%", "Overscan.Ratio".TranslateText(), _ratio * 100);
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
