using System;
using System.Collections.Generic;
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
        public static Dictionary<string, MenuSortAndFilters> MenuSortAndFiltersByMenuName { get; set; }

        /// <summary>
        /// The buttons of a server menu, sorted and filtered as stored for that menu.
        /// </summary>
        public static List<Button> SortAndFilterButtonsFromServerMenu(Menu menu)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The sort options of a menu: key = sort method, value = label.
        /// </summary>
        public static Dictionary<string, string> GetSortOptionFromMenu(BaseMenuComponent menuComponent)
        {
            throw new NotImplementedException();
        }
    }
}
