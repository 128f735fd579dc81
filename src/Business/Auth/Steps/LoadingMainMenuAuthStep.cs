/*
 * Loads the main menu after fetching each menu's stored sort and filter state. Unless the settings
 * say to keep sort and filters for every menu, each menu's stored sort and disabled filters are
 * cleared, and the cleared state is saved back before the menu loads. From the start of this step
 * the user can no longer cancel the sequence.
 */
using System.Collections;
using Assets.Scripts.Components;
using Assets.Scripts.Components.Menu;
using Assets.Scripts.Helpers;
using Valvatro.Api.Common;
using Valvatro.Api.Common.Results;
using System.Collections.Generic;

namespace Assets.Scripts.Business.Auth.Steps
{
    public class LoadingMainMenuAuthStep : IAuthStep
    {
        public IEnumerator DoWork(AuthSequenceContext context)
        {
            // Failed stays set until the main menu has loaded, so the step reports failure if it
            // stops before its last line.
            context.CurrentConnectError = ConnectErrorEnum.Failed;
            AuthSequence.Instance.PreventCancellationFromUser();
            yield return ValvatroClient.GetMenusSortAndFilters(r => FilteringAndSortingHelper.MenuSortAndFiltersByMenuName = r.Result);
            // The setting is a string, compared against the name of the enum member.
            if (ValvatroBusiness.Instance.Settings.SaveMenusSortAndFilters != SaveMenusSortAndFiltersEnum.ForEveryMenus.ToString())
            {
                // With no stored entries there is nothing to clear.
                if (FilteringAndSortingHelper.MenuSortAndFiltersByMenuName?.Keys != null)
                foreach (var menuName in FilteringAndSortingHelper.MenuSortAndFiltersByMenuName.Keys)
                {
                    MenuSortAndFilters menuSortAndFilters = FilteringAndSortingHelper.MenuSortAndFiltersByMenuName[menuName];
                    menuSortAndFilters.Sort = null;
                    menuSortAndFilters.DisabledFilters = null;
                }
                // The server builds the menus with the stored filters: it gets the cleared ones.
                if (FilteringAndSortingHelper.MenuSortAndFiltersByMenuName?.Count > 0)
                    yield return FilteringAndSortingHelper.SaveMenusSortAndFiltersCoroutine();
            }
            yield return MenuManagerComponent.Instance.LoadMainMenu();
            context.CurrentConnectError = ConnectErrorEnum.None;
        }

        public string GetMessage(AuthSequenceContext context)
        {
            return LocalizationComponent.TranslateText("AuthView.LoadingMainMenu");
        }
    }
}
