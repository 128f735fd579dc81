using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Business;
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Components.Menu;
using Assets.Scripts.Controllers.Applications;
using Assets.Scripts.Models.MenuBar;
using Valvatro.Api.Common;
using Valvatro.Api.Common.Results;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Button = Valvatro.Api.Common.Button;

namespace Assets.Scripts.Components
{
    /// <summary>
    /// The row of modules on the home menu; Return on a module opens its menu.
    /// </summary>
    public class ModulesComponent : MonoBehaviour
    {
        public static ModulesComponent Instance { get; private set; }

        readonly List<KeyValuePair<UnityEngine.UI.Button, Button>> _modules = new List<KeyValuePair<UnityEngine.UI.Button, Button>>();
        GameObject _container;

        void Awake()
        {
            Instance = this;
        }

        public bool IsCurrentlyFocused()
        {
            return GetCurrentlySelectedButton() != null;
        }

        /// <summary>
        /// True when the selected module is one the user added (built-in modules are groups).
        /// </summary>
        public bool IsCurrentModuleSelectedNotLegacy()
        {
            var module = GetCurrentlySelectedButton();
            return module != null && module.Type != ButtonType.Group;
        }

        public Button GetCurrentlySelectedButton()
        {
            GameObject selected = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
            return _modules.FirstOrDefault(k => selected != null && k.Key != null && k.Key.gameObject == selected).Value;
        }

        public bool Contains(GameObject target)
        {
            return _modules.Any(k => k.Key != null && k.Key.gameObject == target);
        }

        /// <summary>
        /// The UI button of a module, or the first one.
        /// </summary>
        public Selectable GetModuleSelectable(Guid? moduleId)
        {
            return _modules.Where(k => k.Value.Id == moduleId).Select(k => k.Key).FirstOrDefault() ?? _modules.Select(k => k.Key).FirstOrDefault();
        }

        /// <summary>
        /// Where down goes from the modules.
        /// </summary>
        public void SetDownSelectable(Selectable selectable)
        {
            foreach (var module in _modules)
            {
                var navigation = module.Key.navigation;
                navigation.selectOnDown = selectable;
                module.Key.navigation = navigation;
            }
        }

        /// <summary>
        /// Draws the server's modules in a row in the modules section.
        /// </summary>
        public IEnumerator LoadModulesCoroutine()
        {
            MenuResult result = null;
            yield return ValvatroClient.GetModules(k => result = k);
            if (result == null || result.ErrorCode != ErrorCode.Ok) yield break;

            if (_container == null)
            {
                _container = new GameObject("Modules");
                _container.transform.SetParent(ValvatroController.Instance.ModulesSection.transform, false);
            }

            foreach (var module in _modules)
            {
                module.Key.gameObject.SetActive(false);
                Destroy(module.Key.gameObject);
            }
            _modules.Clear();

            foreach (var module in result.Menu.Buttons)
            {
                var moduleObject = new GameObject(module.Id.ToString());
                moduleObject.transform.SetParent(_container.transform, false);
                var uiButton = moduleObject.AddComponent<UnityEngine.UI.Button>();
                moduleObject.AddComponent<Text>().text = LocalizationComponent.TranslateText(module.Text);
                var contextHolder = moduleObject.AddComponent<MenuBarContextHolder>();
                contextHolder.Source = module;
                contextHolder.ContextType = MenuBarContextsEnum.CustomModuleButton;
                var target = module;
                uiButton.onClick.AddListener(() => MenuManagerComponent.Instance.OpenButton(target));
                _modules.Add(new KeyValuePair<UnityEngine.UI.Button, Button>(uiButton, module));
            }

            for (int i = 0; i < _modules.Count; i++)
            {
                _modules[i].Key.navigation = new Navigation
                {
                    mode = Navigation.Mode.Explicit,
                    selectOnLeft = i > 0 ? _modules[i - 1].Key : null,
                    selectOnRight = i < _modules.Count - 1 ? _modules[i + 1].Key : null
                };
            }
        }
    }
}
