using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Components.NavigationHelpers;
using Assets.Scripts.Components.Popups;
using Assets.Scripts.Components.UI;
using Assets.Scripts.Controllers;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components.Auth
{
    /// <summary>
    /// Base of the drop-downs of the connect screen: a DropDown that opens a Popup of choices.
    /// </summary>
    public abstract class ConnectAbstractDropBox : MonoBehaviour
    {
        public DropDown DropDown;

        /// <summary>
        /// Set by the connect screen that holds the drop-down.
        /// </summary>
        [System.NonSerialized]
        public ConnectComponent ConnectComponent;

        public Popup Popup { get; protected set; }

        private Text _caption;

        /// <summary>
        /// The choice of the selected key, or null.
        /// </summary>
        public object SelectedItem
        {
            get
            {
                object item = null;
                if (Popup.SelectedKey != null)
                {
                    Popup.Items.TryGetValue(Popup.SelectedKey, out item);
                }

                return item;
            }
        }

        public virtual void Init()
        {
            Popup = new Popup();
            _caption = DropDown.Button.GetComponentInChildren<Text>();
            DropDown.Button.onClick.AddListener(() => StartCoroutine(ShowPopup()));
        }

        /// <summary>
        /// The list opens on the selected choice; closed without a choice, the selection stays. A
        /// view that a tab's action opened (the delete confirmation) keeps the focus.
        /// </summary>
        private IEnumerator ShowPopup()
        {
            string selectedKey = Popup.SelectedKey;
            Popup.SetSelectedKey(selectedKey, true);
            Popup.Show(true);
            yield return Popup.WaitForClose();
            if (Popup.SelectedKey == null)
            {
                Popup.SetSelectedKey(selectedKey);
            }

            ViewComponent view = NavigationController.Instance.CurrentActiveView;
            if (view == null || view.Contains(ConnectComponent.gameObject))
            {
                ConnectComponent.SetDefaultSelectedElement();
            }
        }

        /// <summary>
        /// Fills the popup with the choices.
        /// </summary>
        public abstract IEnumerator Fill();

        /// <summary>
        /// Called by the subclass each frame: the drop-down shows the selected choice.
        /// </summary>
        protected void BaseUpdate()
        {
            var item = SelectedItem;
            string caption = item != null ? item.ToString() : string.Empty;
            if (_caption.text != caption)
            {
                _caption.text = caption;
            }
        }

        /// <summary>
        /// Shows the popup's choices again after they changed.
        /// </summary>
        protected void ReloadPopup()
        {
            string selectedKey = Popup.SelectedKey;
            Popup.Fill(new Dictionary<string, object>(Popup.Items));
            Popup.SetSelectedKey(selectedKey);
        }
    }
}
