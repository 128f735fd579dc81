using Assets.Scripts.Business.MenuBarOptions;
using Assets.Scripts.Components.NavigationHelpers;
using Assets.Scripts.Helpers.UpdateHelpers;
using Assets.Scripts.Business;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Applications;
using Assets.Scripts.Models.MenuBar;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Components.MenuBar
{
    /// <summary>
    /// The crossbar view (prefab ContextualViews/Crossbar/CrossBar). The Menu key opens it on the
    /// selected item, with the context of that item's MenuBarContextHolder: one line per entry of
    /// the registry visible in that context. Return runs an entry (a toggle flips and the bar stays
    /// open), Escape or the Menu key closes it.
    /// </summary>
    public class CrossBarComponent : AbstractContextualBarComponent, ICancelHandler
    {
        [SerializeField]
        private Transform _content = null;

        private ViewComponent _view;
        private bool _isOpen;

        private void Start()
        {
            _view = GetComponent<ViewComponent>();
            _content.gameObject.SetActive(false);
        }

        private void Update()
        {
            if (!Input.GetKeyDown(KeyCode.Menu))
            {
                return;
            }

            if (_isOpen)
            {
                Close();
                return;
            }

            GameObject selected = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
            if (selected == null || !selected.activeInHierarchy)
            {
                return;
            }

            // The holder of the selected object, or of the nearest object above it.
            for (Transform t = selected.transform; t != null; t = t.parent)
            {
                MenuBarContextHolder[] holders = t.GetComponents<MenuBarContextHolder>();
                if (holders.Length > 0)
                {
                    Open(holders[0]);
                    return;
                }
            }
        }

        private void Open(MenuBarContextHolder context)
        {
            Context = context;
            foreach (var entry in MenuBarOptionsRegistry.Options)
            {
                if (entry.Value.IsVisible(context.ContextType, entry.Key)())
                {
                    AddItem(entry.Value.GetMenuBarItem(context.ContextType, entry.Key));
                }
            }

            _isOpen = true;
            _content.gameObject.SetActive(true);
            _view.FocusIn();
        }

        private void Close()
        {
            _isOpen = false;
            _content.gameObject.SetActive(false);
            foreach (Transform item in _content)
            {
                Destroy(item.gameObject);
            }

            _view.FocusOut();
        }

        private void AddItem(MenuBarItem item)
        {
            var itemObject = new GameObject(item.Label);
            itemObject.transform.SetParent(_content, false);
            var label = new GameObject("Label");
            label.transform.SetParent(itemObject.transform, false);
            Text text = label.AddComponent<Text>();
            text.text = item.Label.TranslateText();

            switch (item.ItemType)
            {
                case MenuBarItemTypes.Toggle:
                    Toggle toggle = itemObject.AddComponent<Toggle>();
                    toggle.SetIsOnWithoutNotify(item.IsOn);
                    toggle.onValueChanged.AddListener(item.OnToggleValueChange);
                    break;
                case MenuBarItemTypes.ChooseUpdateSourceButton:
                    // The update channel, switched in place to the next one.
                    text.text = ValvatroBusiness.Instance.Configuration.VersionChannel.ToString();
                    itemObject.AddComponent<Button>().onClick.AddListener(() =>
                    {
                        VersionChannel channel = ValvatroBusiness.Instance.Configuration.VersionChannel == VersionChannel.Stable ? VersionChannel.Alpha : VersionChannel.Stable;
                        UpdateHelper.Instance.SetVersionChannel(channel);
                        text.text = channel.ToString();
                    });
                    break;
                case MenuBarItemTypes.Tasks:
                case MenuBarItemTypes.ScrapErrors:
                    // The number of running tasks or of identification errors; the label while there is none.
                    int count = item.ItemType == MenuBarItemTypes.Tasks ? ClientTasksController.Instance.Count + ValvatroController.Instance.CurrentState.TaskCount
                        : ValvatroController.Instance.MediaScasErrorManagerComponent.MediaScasErrorCount;
                    text.text = count > 0 ? count.ToString() : text.text;
                    goto default;
                default:
                    itemObject.AddComponent<Button>().onClick.AddListener(() =>
                    {
                        Close();
                        item.OnClick();
                    });
                    break;
            }
        }

        /// <summary>
        /// Escape closes the bar.
        /// </summary>
        void ICancelHandler.OnCancel(BaseEventData eventData)
        {
            Close();
        }
    }
}
