/*
 * A horizontal home menu that works together with ModulesComponent. It loads the module row first,
 * then the showcase, and links up and down navigation between the two. Ordering, filtering and
 * going back when empty are turned off. Selection and containment checks look at the module row as
 * well as this menu's own buttons. Fading in or out shows or hides the modules section.
 */
using System.Collections;
using System.Linq;
using Assets.Scripts.Business;
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Controllers.Applications;
using Valvatro.Api.Common;
using Valvatro.Api.Common.Results;
using UnityEngine;
using UnityEngine.UI;
using Button = Valvatro.Api.Common.Button;

namespace Assets.Scripts.Components.Menu
{
    /// <summary>
    /// The home menu: the row of modules above the content of the showcased module. Up from the
    /// content goes to the modules, down from a module to the content.
    /// </summary>
    public class ShowcaseMenuComponent : BaseMenuComponent
    {
        public override bool CanOrderButtons
        {
            get { return false; }
        }

        public override bool CanFilterButtons
        {
            get { return false; }
        }

        public override bool GoBackIfEmptyIsAllowed
        {
            get { return false; }
        }

        protected override bool IsHorizontal
        {
            get { return true; }
        }

        public override bool Contains(GameObject target)
        {
            return base.Contains(target) || ModulesComponent.Instance.Contains(target);
        }

        public override Button GetCurrentlySelectedButton()
        {
            // A selected module takes precedence over this menu's own button.
            return ModulesComponent.Instance.GetCurrentlySelectedButton() ?? base.GetCurrentlySelectedButton();
        }

        protected override Selectable GetEntranceSelectable()
        {
            // With no content button to enter, entry falls to the module with this menu's Id, or
            // else the first module.
            return base.GetEntranceSelectable() ?? ModulesComponent.Instance.GetModuleSelectable(MenuModel?.Id);
        }

        /// <summary>
        /// The modules, then the showcased module's menu.
        /// </summary>
        protected override IEnumerator OnMenuRequestFromServer()
        {
            // The module row is loaded first, so GetModuleSelectable finds its buttons when the
            // menu is refreshed.
            yield return ModulesComponent.Instance.LoadModulesCoroutine();

            MenuResult result = null;
            yield return ValvatroClient.GetShowcase(ValvatroBusiness.Instance.IsParentalControlActive, k => result = k);
            // On a failure or no result, an empty home menu with no buttons stands in, so the
            // refresh and navigation still work.
            MenuModel = result != null && result.ErrorCode == ErrorCode.Ok
                ? result.Menu
                : new Valvatro.Api.Common.Menu { Code = MenuCode.Synopsis, Name = MenuName.HomeMenu, Buttons = new Button[0] };
            // The server's order is kept as it is, since CanOrderButtons is false.
            CurrentOrdering = MenuModel.Buttons.ToList();
        }

        protected override IEnumerator OnRefreshMenuCoroutine()
        {
            yield return base.OnRefreshMenuCoroutine();

            var module = ModulesComponent.Instance.GetModuleSelectable(MenuModel.Id);
            // The first content button, or null when there is none, becomes the modules' down
            // target. Every content button's up target becomes the showcased module.
            var first = base.GetEntranceSelectable();
            foreach (var view in ButtonViews)
            {
                // Navigation is a struct, so it is copied, changed and assigned back.
                var navigation = view.Key.navigation;
                navigation.selectOnUp = module;
                view.Key.navigation = navigation;
            }
            ModulesComponent.Instance.SetDownSelectable(first);
        }

        protected override IEnumerator OnFadeInCoroutine()
        {
            // The section is shown before the fade in and hidden before the fade out.
            ValvatroController.Instance.ModulesSection.SetActive(true);
            yield return base.OnFadeInCoroutine();
        }

        protected override IEnumerator OnFadeOutCoroutine()
        {
            ValvatroController.Instance.ModulesSection.SetActive(false);
            yield return base.OnFadeOutCoroutine();
        }

        protected override MenuBarContextsEnum GetButtonContext(Button button)
        {
            switch (button.Type)
            {
                case ButtonType.Movie:
                    // Custom videos take the module button context; other movies take the
                    // movie-in-module context.
                    return button.IsCustomVideo ? MenuBarContextsEnum.CustomModuleButton : MenuBarContextsEnum.MovieButtonInModule;
                case ButtonType.TvShowEpisode:
                    return MenuBarContextsEnum.TVShowEpisodeButtonInModule;
                default:
                    return base.GetButtonContext(button);
            }
        }
    }
}
