using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Components.Elements;
using Assets.Scripts.Components.FoldersManager;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components.Popups
{
    /// <summary>
    /// A list of choices (key and shown value) opened over the application; SelectedKey holds the
    /// choice once it closes.
    /// </summary>
    public class Popup
    {
        public string Title { get; set; }

        public MultiActionTab[] MultiActionTabs { get; set; }

        /// <summary>
        /// The choices, by key.
        /// </summary>
        public Dictionary<string, object> Items { get; private set; } = new Dictionary<string, object>();

        public string SelectedKey { get; private set; }

        /// <summary>
        /// Called when the user cancels the popup.
        /// </summary>
        public Action OnCancel { get; set; }

        /// <summary>
        /// Replaces the choices; a title, when given, replaces the title.
        /// </summary>
        public void Fill<T>(IDictionary<string, T> items, string title = null)
        {
            Items = new Dictionary<string, object>();
            foreach (var item in items)
            {
                Items.Add(item.Key, item.Value);
            }

            if (title != null)
            {
                Title = title;
            }
        }

        public void Clear()
        {
            Items.Clear();
        }

        private OutlinedChoicesPopupComponent _view;
        private string _defaultKey;
        private bool _isChosen;
        private MultiActionTab _currentTab;

        /// <summary>
        /// A default key is the one selected each time the popup is shown.
        /// </summary>
        public void SetSelectedKey(string key, bool isDefault = false)
        {
            SelectedKey = key;
            if (isDefault)
            {
                _defaultKey = key;
            }
        }

        public void Show(bool canCancel)
        {
            _isChosen = false;
            var keys = new Dictionary<string, string>();
            var choices = new List<string>();
            foreach (var item in Items)
            {
                string value = item.Value?.ToString() ?? item.Key;
                keys[value] = item.Key;
                choices.Add(value);
            }

            object selected = null;
            if (_defaultKey != null)
            {
                Items.TryGetValue(_defaultKey, out selected);
            }

            Prefabs.Instance.StartCoroutine(Prefabs.Instance.InstanciatePopupComponentWithGrid<OutlinedChoicesPopupComponent>(
                "ContextualViews/FoldersManager/OutlinedChoicesPopup", component => _view = component));
            _view.CanCancel = canCancel;
            _view.Init(Title, choices, selected?.ToString());
            _view.OnConfirm += value =>
            {
                // On a tab with its own action, the choice goes to that action.
                if (_currentTab != null && _currentTab.OnSelectChoiceAction != null)
                {
                    _currentTab.OnSelectChoiceAction(keys[value]);
                    return;
                }

                _isChosen = true;
                SelectedKey = keys[value];
            };

            if (MultiActionTabs != null)
            {
                ShowTabs();
            }
        }

        /// <summary>
        /// One toggle per tab (the default tab on); the current tab shows its choices when
        /// IsChoicesVisible and its visible action elements.
        /// </summary>
        private void ShowTabs()
        {
            Button[] choiceButtons = _view.GetComponentsInChildren<Button>();
            var tabToggles = new List<Toggle>();
            var actionButtons = new List<GameObject>();
            Action<MultiActionTab> selectTab = tab =>
            {
                _currentTab = tab;
                for (int i = 0; i < MultiActionTabs.Length; i++)
                {
                    tabToggles[i].SetIsOnWithoutNotify(MultiActionTabs[i] == tab);
                }

                foreach (Button button in choiceButtons)
                {
                    button.gameObject.SetActive(tab.IsChoicesVisible);
                }

                foreach (GameObject actionButton in actionButtons)
                {
                    UnityEngine.Object.Destroy(actionButton);
                }

                actionButtons.Clear();
                foreach (UiElement element in tab.ActionElements ?? new UiElement[0])
                {
                    if (element.IsVisible == null || element.IsVisible())
                    {
                        Action onClick = element.OnClickAction;
                        actionButtons.Add(PopupControls.AddButton(_view.transform, LocalizationComponent.TranslateText(element.Caption), () => onClick?.Invoke()).gameObject);
                    }
                }
            };

            foreach (MultiActionTab tab in MultiActionTabs)
            {
                var tabObject = new GameObject(tab.Header);
                tabObject.transform.SetParent(_view.transform);
                Toggle toggle = tabObject.AddComponent<Toggle>();
                PopupControls.AddText(tabObject.transform, "Label", LocalizationComponent.TranslateText(tab.Header));
                toggle.onValueChanged.AddListener(isOn => selectTab(tab));
                tabToggles.Add(toggle);
            }

            MultiActionTab defaultTab = MultiActionTabs[0];
            foreach (MultiActionTab tab in MultiActionTabs)
            {
                if (tab.IsDefaultTab)
                {
                    defaultTab = tab;
                }
            }

            selectTab(defaultTab);
        }

        public void Close()
        {
            if (_view != null)
            {
                UnityEngine.Object.Destroy(_view.gameObject);
            }
        }

        /// <summary>
        /// Ends when the popup is closed; closed with no choice, it holds no key and calls OnCancel.
        /// </summary>
        public IEnumerator WaitForClose()
        {
            while (_view != null)
            {
                yield return null;
            }

            if (!_isChosen)
            {
                SelectedKey = null;
                OnCancel?.Invoke();
            }
        }
    }
}
