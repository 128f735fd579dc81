using Assets.Scripts.Components.Popups;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Components.Settings
{
    /// <summary>
    /// The settings popup holding the settings views.
    /// </summary>
    public class SettingsComponent : MonoBehaviour, ICancelHandler
    {
        [SerializeField]
        private NeoOptionsView _optionsView = null;
        [SerializeField]
        private Button _closeButton = null;

        private void Start()
        {
            PopupControls.AddText(_closeButton.transform, "Label", "Button.Close".TranslateText());
            _optionsView.Init(this);
            _closeButton.onClick.AddListener(Close);
            InitNavigation();
            Selectable first = _optionsView.GetFirstElement();
            (first != null ? first : _closeButton).Select();
        }

        /// <summary>
        /// Links the close button after the last element of the view and before its first one.
        /// </summary>
        public void InitNavigation()
        {
            _optionsView.InitNavigation();
            Selectable first = _optionsView.GetFirstElement();
            Selectable last = _optionsView.GetLastElement();
            if (first == null)
            {
                return;
            }

            Link(last, _closeButton);
            Link(_closeButton, first);
        }

        /// <summary>
        /// Saves the views and closes the popup.
        /// </summary>
        public void Close()
        {
            _optionsView.Save();
            Destroy(gameObject);
        }

        /// <summary>
        /// Makes down the element below up, and up the element above down.
        /// </summary>
        public static void Link(Selectable up, Selectable down)
        {
            Navigation upNavigation = up.navigation;
            upNavigation.mode = Navigation.Mode.Explicit;
            upNavigation.selectOnDown = down;
            up.navigation = upNavigation;

            Navigation downNavigation = down.navigation;
            downNavigation.mode = Navigation.Mode.Explicit;
            downNavigation.selectOnUp = up;
            down.navigation = downNavigation;
        }

        /// <summary>
        /// Escape closes the view.
        /// </summary>
        void ICancelHandler.OnCancel(BaseEventData eventData)
        {
            Close();
        }
    }
}
