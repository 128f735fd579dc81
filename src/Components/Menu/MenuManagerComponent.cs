using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Business;
using Assets.Scripts.Components.NavigationHelpers;
using Assets.Scripts.Components.Menu.SeasonDetails;
using Assets.Scripts.Components.Synopsis;
using Assets.Scripts.Controllers.Applications;
using Assets.Scripts.Theme;
using Valvatro.Api.Common;
using Valvatro.Api.Common.Results;
using UnityEngine;
using Button = Valvatro.Api.Common.Button;

namespace Assets.Scripts.Components.Menu
{
    /// <summary>
    /// The stack of open menus: the last one is on screen, the first one is the home showcase.
    /// </summary>
    public class MenuManagerComponent : MonoBehaviour
    {
        const string GridMenuPath = "ContextualViews/GridMenu/GridMenu";
        const string FavouriteScenesMenuPath = "ContextualViews/FavouriteScenes/FavouriteScenesMenu";

        public static MenuManagerComponent Instance { get; private set; }

        private readonly List<BaseMenuComponent> _menus = new List<BaseMenuComponent>();

        /// <summary>
        /// Menus handed to the one that loaded them (a synopsis' favourite scenes), which destroys them.
        /// </summary>
        private readonly HashSet<BaseMenuComponent> _ownedMenus = new HashSet<BaseMenuComponent>();

        /// <summary>
        /// Open menus, oldest first.
        /// </summary>
        public IEnumerable<BaseMenuComponent> Menus
        {
            get { return _menus; }
        }

        public BaseMenuComponent LastMenuComponent
        {
            get { return _menus.LastOrDefault(); }
        }

        /// <summary>
        /// The menu under the last one, null when fewer than two menus are open.
        /// </summary>
        public BaseMenuComponent PreviousMenuComponent
        {
            get { return _menus.Count > 1 ? _menus[_menus.Count - 2] : null; }
        }

        public BaseMenuComponent MainShowcaseMenuComponent { get; private set; }

        /// <summary>
        /// The most recently opened synopsis, if any.
        /// </summary>
        public SynopsisComponent CurrentSynopsis
        {
            get { return _menus.OfType<SynopsisComponent>().LastOrDefault(); }
        }

        public bool IsCurrentMenuAGroup
        {
            get { return LastMenuComponent?.MenuModel?.Code == MenuCode.GroupMenu; }
        }

        public bool IsCurrentMenuIsMainMenu
        {
            get { return LastMenuComponent != null && LastMenuComponent == MainShowcaseMenuComponent; }
        }

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Builds the home: the modules and the showcased module's content, from the server.
        /// </summary>
        public IEnumerator LoadMainMenu()
        {
            _menus.RemoveAll(k => k == null);
            foreach (var menu in _menus.AsEnumerable().Reverse().ToList())
            {
                Close(menu);
            }

            ShowcaseMenuComponent showcase = null;
            yield return Prefabs.Instance.InstanciateAssetBundleView<ShowcaseMenuComponent>(ResourcesList.Prefabs.ShowcaseMenu,
                ValvatroController.Instance.MenuSection, k => showcase = k);
            MainShowcaseMenuComponent = showcase;
            _menus.Add(showcase);
            yield return showcase.LoadCoroutine();
        }

        public IEnumerator LoadSearchMenu()
        {
            if (LastMenuComponent is SearchMenuComponent) yield break;

            var search = Instantiate(ValvatroVideoThemeManager.GetSearchRootMenu(), ValvatroController.Instance.MenuSection.transform).GetComponent<SearchMenuComponent>();
            search.MenuModel = new Valvatro.Api.Common.Menu { Id = Guid.Empty, Code = MenuCode.Synopsis, Name = MenuName.SearchMenu, Buttons = new Button[0] };
            yield return PushMenuCoroutine(search);
        }

        /// <summary>
        /// Loads the favourite scenes menu of a movie. Handed to onLoaded, it stays hidden until it
        /// shows itself; with no onLoaded it is shown at once.
        /// </summary>
        public IEnumerator LoadFavouriteScenesMenu(Button movieButton, Action<FavouriteScenesMenuComponent> onLoaded)
        {
            FavouriteScenesMenuComponent favouriteScenes = null;
            yield return Prefabs.Instance.InstanciateAssetBundleView<FavouriteScenesMenuComponent>(FavouriteScenesMenuPath,
                ValvatroController.Instance.MenuSection, k => favouriteScenes = k);
            favouriteScenes.MenuModel = new Valvatro.Api.Common.Menu { Id = movieButton.Id, Code = MenuCode.FavouriteScenesMenu, Buttons = new[] { movieButton } };

            if (onLoaded == null)
            {
                yield return ShowMenuCoroutine(favouriteScenes);
                yield break;
            }

            favouriteScenes.gameObject.SetActive(false);
            _ownedMenus.Add(favouriteScenes);
            onLoaded(favouriteScenes);
        }

        /// <summary>
        /// Puts a loaded menu on top of the stack and shows it (the favourite scenes menu's Show).
        /// </summary>
        public IEnumerator ShowMenuCoroutine(BaseMenuComponent menu)
        {
            menu.gameObject.SetActive(true);
            yield return PushMenuCoroutine(menu);
        }

        /// <summary>
        /// Return on a button: a media opens its synopsis, anything else the menu it stands for.
        /// </summary>
        public void OpenButton(Button button)
        {
            switch (button.Type)
            {
                case ButtonType.Movie:
                case ButtonType.TvShowEpisode:
                    StartCoroutine(ShowMediaCoroutine(button, null));
                    break;
                default:
                    StartCoroutine(ShowMenuCoroutine(button));
                    break;
            }
        }

        /// <summary>
        /// Opens the server menu of a button (collection, group, category, TV show, season).
        /// </summary>
        public IEnumerator ShowMenuCoroutine(Button button)
        {
            MenuResult result = null;
            yield return ValvatroClient.GetMenu(button.Id, MenuType.Video, ValvatroBusiness.Instance.IsParentalControlActive, k => result = k);
            if (result == null || result.ErrorCode != ErrorCode.Ok)
            {
                NotificatorComponent.Instance.Show("Messages.MenuNotFound", NotificationType.Error);
                yield break;
            }

            BaseMenuComponent menu = null;
            if (result.Menu.Code == MenuCode.TvShowSeasonsMenu)
            {
                yield return Prefabs.Instance.InstanciateAssetBundleView<SeasonDetailsMenu>(ResourcesList.Prefabs.SeasonDetailsMenu,
                    ValvatroController.Instance.MenuSection, k => menu = k);
            }
            else
            {
                yield return Prefabs.Instance.InstanciateAssetBundleView<GridMenuComponent>(GridMenuPath,
                    ValvatroController.Instance.MenuSection, k => menu = k);
            }

            menu.MenuModel = result.Menu;
            ((GridMenuComponent)menu).Title = LocalizationComponent.TranslateText(button.Text);
            yield return PushMenuCoroutine(menu);
        }

        /// <summary>
        /// Opens the synopsis of a media, browsing the ordering of the menu it is opened from.
        /// </summary>
        public IEnumerator ShowMediaCoroutine(Button mediaButton, string animationDirection)
        {
            var from = LastMenuComponent;
            var synopsis = Instantiate(ValvatroVideoThemeManager.GetMovieSynopsis(), ValvatroController.Instance.MenuSection.transform).GetComponent<SynopsisComponent>();
            synopsis.MenuModel = new Valvatro.Api.Common.Menu { Id = mediaButton.Id, Code = MenuCode.DetailSynopsis, Buttons = new[] { mediaButton } };
            synopsis.CurrentOrdering = from?.CurrentOrdering?.ToList() ?? new List<Button> { mediaButton };
            synopsis.SynopsisAnimationDirection = animationDirection;
            synopsis.Media = new Media { Id = mediaButton.Id };
            yield return PushMenuCoroutine(synopsis);
        }

        public IEnumerator RefreshMenu(Guid menuId)
        {
            foreach (var menu in GetMenusFromId(menuId))
            {
                yield return menu.AskToRefreshMenuCoroutine();
            }
        }

        public IEnumerator ReloadCurrentMenu()
        {
            if (LastMenuComponent == null) yield break;
            yield return LastMenuComponent.AskMenuFromServerCoroutine();
        }

        /// <summary>
        /// Reloads every open menu from the server, the oldest first.
        /// </summary>
        public IEnumerator ReloadActiveMenusCoroutine()
        {
            foreach (var menu in _menus.ToList())
            {
                if (menu == null) continue;
                yield return menu.AskMenuFromServerCoroutine();
            }
        }

        /// <summary>
        /// Every open menu showing the server menu with this id.
        /// </summary>
        public IEnumerable<BaseMenuComponent> GetMenusFromId(Guid menuId)
        {
            return _menus.Where(menu => menu.MenuModel != null && menu.MenuModel.Id == menuId).ToList();
        }

        /// <summary>
        /// The letter menu of the menu on screen, if it has one.
        /// </summary>
        public BaseMenuComponent GetLetterMenu()
        {
            return (LastMenuComponent as GridMenuComponent)?.LetterMenu;
        }

        public bool IsPreviousMenuASynopsis()
        {
            return PreviousMenuComponent is SynopsisComponent;
        }

        /// <summary>
        /// True when the menu on screen shows the "next" module.
        /// </summary>
        public bool IsCurrentMenuContainsNextShowcase()
        {
            return LastMenuComponent?.MenuModel?.Name == MenuName.NextMenu;
        }

        /// <summary>
        /// Removes a synopsis from the stack; the menu under it comes back when it was on screen.
        /// </summary>
        public void CloseSynopsis(SynopsisComponent synopsis)
        {
            bool wasLast = synopsis == LastMenuComponent;
            Close(synopsis);
            if (wasLast && LastMenuComponent != null)
            {
                StartCoroutine(LastMenuComponent.FadeInCoroutine());
            }
        }

        public void GoToPreviousMenu()
        {
            if (_menus.Count < 2) return;

            Close(LastMenuComponent);
            StartCoroutine(LastMenuComponent.FadeInCoroutine());
        }

        public void GoToHomeMenu()
        {
            if (_menus.Count < 2) return;

            foreach (var menu in _menus.Skip(1).Reverse().ToList())
            {
                Close(menu);
            }
            StartCoroutine(LastMenuComponent.FadeInCoroutine());
        }

        /// <summary>
        /// Takes a menu off the stack, giving the focus back to the view it was taken from; a menu
        /// owned by another is only hidden.
        /// </summary>
        void Close(BaseMenuComponent menu)
        {
            _menus.Remove(menu);
            menu.GetComponent<ViewComponent>().FocusOut();
            if (_ownedMenus.Contains(menu))
            {
                menu.gameObject.SetActive(false);
                return;
            }
            Destroy(menu.gameObject);
        }

        /// <summary>
        /// Loads a menu over the one on screen, then hides the one under it.
        /// </summary>
        IEnumerator PushMenuCoroutine(BaseMenuComponent menu)
        {
            var previous = LastMenuComponent;
            _menus.Add(menu);
            if (menu.GetComponents<MenuBackComponent>().Length == 0)
            {
                menu.gameObject.AddComponent<MenuBackComponent>();
            }
            if (previous != null)
            {
                yield return previous.FadeOutCoroutine();
            }
            yield return menu.LoadCoroutine();
        }
    }
}
