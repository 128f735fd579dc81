using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Business;
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Components.Search;
using Assets.Scripts.Models.MenuBar;
using Valvatro.Api.Common;
using Valvatro.Api.Common.Enums;
using Valvatro.Api.Common.Results;
using UnityEngine.UI;
using Button = Valvatro.Api.Common.Button;

namespace Assets.Scripts.Components.Menu
{
    /// <summary>
    /// The search menu; data context of the vertical search result lists. The typed text is
    /// searched on the server as it changes, the results shown in one tab a kind of media.
    /// </summary>
    public class SearchMenuComponent : BaseMenuComponent
    {
        const string ResultsPath = "ContextualViews/Search/VerticalSearchResults";

        readonly List<VerticalSearchResultsComponent> _tabs = new List<VerticalSearchResultsComponent>();
        SearchComponent _search;
        string _searchedText = "";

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

        void Update()
        {
            if (_search == null || _search.value == _searchedText) return;

            _searchedText = _search.value;
            StartCoroutine(AskMenuFromServerCoroutine());
        }

        /// <summary>
        /// Opens a result: a media its synopsis.
        /// </summary>
        public void OpenResult(Button button)
        {
            MenuManagerComponent.Instance.OpenButton(button);
        }

        protected override IEnumerator InitMenuCoroutine()
        {
            _search = GetComponent<SearchComponent>();
            // The crossbar opened in the search view (its field or a result) has the view's context.
            gameObject.AddComponent<MenuBarContextHolder>().ContextType = MenuBarContextsEnum.SearchView;
            yield break;
        }

        protected override Selectable GetEntranceSelectable()
        {
            return _search.SearchInput;
        }

        protected override IEnumerator OnMenuRequestFromServer()
        {
            if (string.IsNullOrEmpty(_searchedText))
            {
                MenuModel.Buttons = new Button[0];
                yield break;
            }

            MenuResult result = null;
            yield return ValvatroClient.Search(_searchedText, ValvatroBusiness.Instance.IsParentalControlActive, k => result = k);
            if (result != null && result.ErrorCode == ErrorCode.Ok)
            {
                MenuModel = result.Menu;
            }
        }

        /// <summary>
        /// One tab a kind of media found; with no match, one tab saying so.
        /// </summary>
        protected override IEnumerator OnRefreshMenuCoroutine()
        {
            foreach (var tab in _tabs)
            {
                tab.gameObject.SetActive(false);
                Destroy(tab.gameObject);
            }
            _tabs.Clear();

            CurrentOrdering = MenuModel.Buttons.ToList();
            if (string.IsNullOrEmpty(_searchedText)) yield break;

            var categories = MenuModel.Buttons.GroupBy(k => k.Type)
                .Select(k => new SearchCategorieResult { id = Guid.NewGuid(), Type = SearchType.Media, Buttons = k.ToList() }).ToList();
            if (!categories.Any())
            {
                categories.Add(new SearchCategorieResult { id = Guid.NewGuid(), Type = SearchType.Media, Buttons = new List<Button>() });
            }

            foreach (var category in categories)
            {
                VerticalSearchResultsComponent tab = null;
                yield return Prefabs.Instance.InstanciateAssetBundleView<VerticalSearchResultsComponent>(ResultsPath, gameObject, k => tab = k);
                tab.Init(this);
                tab.SetTitle(category.Buttons.Any() ? LocalizationComponent.TranslateText("Search." + category.Buttons[0].Type) : "");
                tab.Replace(category.Buttons.Select(k => new VerticalSearchResultModel { Name = k.Text, Button = k }).ToList());
                // Down from the field goes straight to the rows.
                tab.GetEntranceListTrigger().GetComponent<Selectable>().navigation = new Navigation { mode = Navigation.Mode.None };
                _tabs.Add(tab);
            }
        }
    }
}
