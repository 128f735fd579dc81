using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Business;
using Assets.Scripts.Components;
using Assets.Scripts.Components.Menu;
using Valvatro.Api.Common;
using Valvatro.Api.Common.Results;

namespace Assets.Scripts.Helpers
{
    /// <summary>
    /// Holds the sorts and filters stored per menu and applies them to server menus.
    /// </summary>
    public static class FilteringAndSortingHelper
    {
        public const string SeenFilter = "Seen";
        public const string UnseenFilter = "Unseen";
        public const string OngoingFilter = "Ongoing";
        /// <summary>Applied by the server when it builds the menu.</summary>
        public const string CustomVideoFilter = "CustomVideo";

        public const string ByPosition = "ByPosition";
        public const string Alphabetical = "Alphabetical";
        public const string AlphabeticalDescending = "AlphabeticalDescending";

        public static Dictionary<string, MenuSortAndFilters> MenuSortAndFiltersByMenuName { get; set; }

        /// <summary>
        /// The stored sort and filters of a menu name, created empty the first time.
        /// </summary>
        public static MenuSortAndFilters GetMenuSortAndFilters(MenuName menuName)
        {
            if (MenuSortAndFiltersByMenuName == null)
            {
                MenuSortAndFiltersByMenuName = new Dictionary<string, MenuSortAndFilters>();
            }

            MenuSortAndFilters sortAndFilters;
            if (!MenuSortAndFiltersByMenuName.TryGetValue(menuName.ToString(), out sortAndFilters) || sortAndFilters == null)
            {
                sortAndFilters = new MenuSortAndFilters();
                MenuSortAndFiltersByMenuName[menuName.ToString()] = sortAndFilters;
            }

            return sortAndFilters;
        }

        /// <summary>
        /// Sends every stored sort and filter to the server, which builds the menus with them.
        /// </summary>
        public static IEnumerator SaveMenusSortAndFiltersCoroutine()
        {
            yield return ValvatroClient.SaveMenusSortAndFilters(MenuSortAndFiltersByMenuName, null);
        }

        /// <summary>
        /// The buttons of a server menu, sorted and filtered as stored for that menu.
        /// </summary>
        public static List<Button> SortAndFilterButtonsFromServerMenu(Menu menu)
        {
            var sortAndFilters = GetMenuSortAndFilters(menu.Name);
            var disabled = sortAndFilters.DisabledFilters ?? new string[0];
            IEnumerable<Button> buttons = (menu.Buttons ?? new Button[0]).Where(button =>
                !(disabled.Contains(SeenFilter) && (button.SeenState == SeenState.Seen || button.SeenState == SeenState.SeenOutsideValvatro)) &&
                !(disabled.Contains(UnseenFilter) && button.SeenState == SeenState.Unseen) &&
                !(disabled.Contains(OngoingFilter) && button.SeenState == SeenState.Partial));

            switch (sortAndFilters.Sort)
            {
                case Alphabetical:
                    buttons = buttons.OrderBy(button => button.Text, StringComparer.CurrentCultureIgnoreCase);
                    break;
                case AlphabeticalDescending:
                    buttons = buttons.OrderByDescending(button => button.Text, StringComparer.CurrentCultureIgnoreCase);
                    break;
            }

            return buttons.ToList();
        }

        /// <summary>
        /// The sort options of a menu: key = sort method, value = label.
        /// </summary>
        public static Dictionary<string, string> GetSortOptionFromMenu(BaseMenuComponent menuComponent)
        {
            var options = new Dictionary<string, string>();
            if (menuComponent == null || !menuComponent.CanOrderButtons)
            {
                return options;
            }

            foreach (var sortMethod in new[] { ByPosition, Alphabetical, AlphabeticalDescending })
            {
                options.Add(sortMethod, LocalizationComponent.TranslateText("Sort." + sortMethod));
            }

            return options;
        }
    }
}
