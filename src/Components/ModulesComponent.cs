/*
 * Builds and keeps the home row of module buttons. LoadModulesCoroutine fetches the modules and
 * replaces the row under the modules section. It pairs each UI button with its module in _modules,
 * which every query here reads. The add, disable, move, reset and showcase coroutines ask the user
 * through the selection or category helpers and send the change. ApplyCoroutine then selects the
 * affected module once the menus are reloaded. ShowcaseMenuComponent links the row to its content
 * through GetModuleSelectable and SetDownSelectable.
 */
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
        /// <summary>
        /// Set in Awake; the last component to wake is the one used.
        /// </summary>
        public static ModulesComponent Instance { get; private set; }

        /// <summary>
        /// Pairs of UI button and module in display order, left to right. MoveModuleCoroutine uses
        /// an index in this list as the target position.
        /// </summary>
        readonly List<KeyValuePair<UnityEngine.UI.Button, Button>> _modules = new List<KeyValuePair<UnityEngine.UI.Button, Button>>();
        /// <summary>
        /// Created under the modules section on the first successful load and reused afterwards.
        /// </summary>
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
            // False when no module is selected or when the selected module is a Group.
            return module != null && module.Type != ButtonType.Group;
        }

        public Button GetCurrentlySelectedButton()
        {
            // With no EventSystem, nothing counts as selected and the result is null.
            GameObject selected = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
            // On no match, FirstOrDefault gives the default pair, whose Value is null, so nothing
            // throws.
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
            // When no module matches the id, this returns the first button; it returns null only
            // when the row is empty.
            return _modules.Where(k => k.Value.Id == moduleId).Select(k => k.Key).FirstOrDefault() ?? _modules.Select(k => k.Key).FirstOrDefault();
        }

        /// <summary>
        /// Where down goes from the modules.
        /// </summary>
        public void SetDownSelectable(Selectable selectable)
        {
            foreach (var module in _modules)
            {
                // Navigation is a struct, so it is copied, changed and assigned back.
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
            // On a failure the current row stays as it is.
            if (result == null || result.ErrorCode != ErrorCode.Ok) yield break;

            if (_container == null)
            {
                _container = new GameObject("Modules");
                _container.transform.SetParent(ValvatroController.Instance.ModulesSection.transform, false);
            }

            foreach (var module in _modules)
            {
                // The old button is deactivated at once, since Destroy only takes effect at the
                // end of the frame.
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
                // The context holder lets the crossbar open on a module with the ModuleButton
                // context and the module as its source.
                var contextHolder = moduleObject.AddComponent<MenuBarContextHolder>();
                contextHolder.Source = module;
                contextHolder.ContextType = MenuBarContextsEnum.ModuleButton;
                // Copy of the loop variable, so each button opens its own module.
                var target = module;
                uiButton.onClick.AddListener(() => MenuManagerComponent.Instance.OpenButton(target));
                _modules.Add(new KeyValuePair<UnityEngine.UI.Button, Button>(uiButton, module));
            }

            // Explicit links: left and right only, with null at the ends, so there is no wrap. For
            // three modules, 0 goes right to 1, 1 goes left to 0 and right to 2, and 2 goes left
            // to 1. Assigning a new Navigation also clears selectOnDown, so SetDownSelectable must
            // be called after each load, as the showcase menu's refresh does.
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

        /// <summary>
        /// A disabled module, group or category chosen by the user goes on the home.
        /// </summary>
        public IEnumerator AddModuleCoroutine()
        {
            MenuResult available = null;
            yield return ValvatroClient.GetAvailableModules(k => available = k);
            // Stops when the list of available modules cannot be fetched.
            if (available == null || available.ErrorCode != ErrorCode.Ok) yield break;

            Button chosen = null;
            yield return ValvatroController.Instance.MultipleSelectionHelper.ChooseCoroutine("Modules.Add", available.Menu.Buttons, k => chosen = k);
            if (chosen == null) yield break;
            // The new module's id is passed on, so it takes the selection after the reload.
            yield return ApplyCoroutine(k => ValvatroClient.AddModule(chosen.Id, k), chosen.Id);
        }

        public IEnumerator DisableModuleCoroutine(Button module)
        {
            // Passes no id, so the first module takes the selection once the disabled one is gone.
            yield return ApplyCoroutine(k => ValvatroClient.DisableModule(module.Id, k), null);
        }

        /// <summary>
        /// The module takes the place of the one chosen among the modules.
        /// </summary>
        public IEnumerator MoveModuleCoroutine(Button module)
        {
            var modules = _modules.Select(k => k.Value).ToList();
            Button target = null;
            yield return ValvatroController.Instance.MultipleSelectionHelper.ChooseCoroutine("Modules.MoveModule", modules, k => target = k);
            if (target == null) yield break;
            // The position is the target's index in the row as it was when the list was taken;
            // choosing the third module, for example, sends 2.
            yield return ApplyCoroutine(k => ValvatroClient.MoveModule(module.Id, modules.IndexOf(target), k), module.Id);
        }

        public IEnumerator ResetModulesCoroutine()
        {
            bool confirmed = false;
            // confirmed changes only through the confirmation callback; any other way out leaves
            // it false and stops here.
            yield return ValvatroController.Instance.CategoryHelper.ConfirmCoroutine("Modules.ResetModules", "Modules.ResetModulesDisclaimer", () => confirmed = true);
            if (!confirmed) yield break;
            // The ResetModules method group fits the call delegate directly.
            yield return ApplyCoroutine(ValvatroClient.ResetModules, null);
        }

        /// <summary>
        /// The home showcase shows the content of the module chosen.
        /// </summary>
        public IEnumerator SelectShowcasedModuleCoroutine()
        {
            Button chosen = null;
            yield return ValvatroController.Instance.MultipleSelectionHelper.ChooseCoroutine("Modules.SelectShowcasedModule", _modules.Select(k => k.Value).ToList(), k => chosen = k);
            if (chosen == null) yield break;
            yield return ApplyCoroutine(k => ValvatroClient.SetShowcasedModule(chosen.Id, k), chosen.Id);
        }

        /// <summary>
        /// Runs the change and reloads the menus; the row is drawn anew, so the selection goes to
        /// the module (or the first one).
        /// </summary>
        IEnumerator ApplyCoroutine(Func<Action<ErrorCodeResult>, IEnumerator> call, Guid? moduleId)
        {
            yield return ValvatroController.Instance.CategoryHelper.ApplyCoroutine(call);
            // The reload draws new UI buttons, so the selectable is looked up again only after the
            // helper's call.
            var module = GetModuleSelectable(moduleId);
            // Null only when the reloaded row is empty.
            if (module != null)
            {
                module.Select();
            }
        }
    }
}
