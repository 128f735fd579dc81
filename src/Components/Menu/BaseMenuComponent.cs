using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Business;
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Components.NavigationHelpers;
using Assets.Scripts.Components.Stage;
using Assets.Scripts.Helpers;
using Assets.Scripts.Models.MenuBar;
using Valvatro.Api.Common;
using Valvatro.Api.Common.Results;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Button = Valvatro.Api.Common.Button;

namespace Assets.Scripts.Components.Menu
{
    /// <summary>
    /// One menu screen built from a server menu: its model, the buttons in display order, sort and
    /// filters, and the fade and refresh steps that subclasses fill in. By default the buttons of
    /// CurrentOrdering are drawn as a list of UI buttons, Return opening what a button stands for.
    /// </summary>
    public abstract class BaseMenuComponent : MonoBehaviour
    {
        /// <summary>
        /// The server menu shown by this component.
        /// </summary>
        public Valvatro.Api.Common.Menu MenuModel { get; set; }

        /// <summary>
        /// The model's buttons once sorted and filtered, in display order.
        /// </summary>
        public List<Button> CurrentOrdering { get; set; }

        public string SortMethod { get; set; }

        /// <summary>
        /// The drawn button objects and the buttons they show, in display order.
        /// </summary>
        protected readonly List<KeyValuePair<UnityEngine.UI.Button, Button>> ButtonViews = new List<KeyValuePair<UnityEngine.UI.Button, Button>>();

        GameObject _buttonsContainer;
        GameObject _lastSelected;

        public virtual bool CanOrderButtons
        {
            get { return true; }
        }

        public virtual bool CanFilterButtons
        {
            get { return true; }
        }

        /// <summary>
        /// Whether the menu closes itself when a refresh leaves it with no button.
        /// </summary>
        public virtual bool GoBackIfEmptyIsAllowed
        {
            get { return true; }
        }

        /// <summary>
        /// Lays the buttons out in a row (left and right move) instead of a column.
        /// </summary>
        protected virtual bool IsHorizontal
        {
            get { return false; }
        }

        public virtual bool IsSortBarAllowed()
        {
            return CanOrderButtons;
        }

        /// <summary>
        /// The button of the selected object, or the one selected when the menu was left.
        /// </summary>
        public virtual Button GetCurrentlySelectedButton()
        {
            GameObject selected = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
            return ButtonOf(selected) ?? ButtonOf(_lastSelected);
        }

        public virtual void SetActive(bool value)
        {
            gameObject.SetActive(value);
        }

        public void EnableFilter(string filter)
        {
            var sortAndFilters = FilteringAndSortingHelper.GetMenuSortAndFilters(MenuModel.Name);
            sortAndFilters.DisabledFilters = (sortAndFilters.DisabledFilters ?? new string[0]).Where(k => k != filter).ToArray();
        }

        public void DisableFilter(string filter)
        {
            var sortAndFilters = FilteringAndSortingHelper.GetMenuSortAndFilters(MenuModel.Name);
            sortAndFilters.DisabledFilters = (sortAndFilters.DisabledFilters ?? new string[0]).Where(k => k != filter).Concat(new[] { filter }).ToArray();
        }

        /// <summary>
        /// Reloads the model from the server (which applies the stored filters it knows), then
        /// sorts, filters and redraws.
        /// </summary>
        public IEnumerator AskMenuFromServerCoroutine()
        {
            if (CanOrderButtons || CanFilterButtons)
            {
                yield return FilteringAndSortingHelper.SaveMenusSortAndFiltersCoroutine();
            }

            yield return OnMenuRequestFromServer();
            yield return AskToRefreshMenuCoroutine();
        }

        /// <summary>
        /// Sorts and filters the model's buttons as stored for the menu's name (kept on the server),
        /// then redraws. A menu left with no button goes back when it allows it.
        /// </summary>
        public IEnumerator AskToRefreshMenuCoroutine()
        {
            if (this == null || MenuModel == null) yield break;

            if (CanOrderButtons || CanFilterButtons)
            {
                if (CanOrderButtons)
                {
                    FilteringAndSortingHelper.GetMenuSortAndFilters(MenuModel.Name).Sort = SortMethod;
                }
                CurrentOrdering = FilteringAndSortingHelper.SortAndFilterButtonsFromServerMenu(MenuModel);
                yield return FilteringAndSortingHelper.SaveMenusSortAndFiltersCoroutine();
            }

            yield return OnRefreshMenuCoroutine();

            if (GoBackIfEmptyIsAllowed && (MenuModel.Buttons == null || MenuModel.Buttons.Length == 0) &&
                MenuManagerComponent.Instance.LastMenuComponent == this && MenuManagerComponent.Instance.PreviousMenuComponent != null)
            {
                MenuManagerComponent.Instance.GoToPreviousMenu();
            }
        }

        public IEnumerator AskToRefreshButtonCoroutine(Button button)
        {
            yield return OnRefreshButtonCoroutine(button);
        }

        /// <summary>
        /// First showing: model from the server, stored sort, init, drawing, fade in.
        /// </summary>
        public IEnumerator LoadCoroutine()
        {
            yield return OnMenuRequestFromServer();
            if (this == null) yield break;

            if (CanOrderButtons)
            {
                SortMethod = FilteringAndSortingHelper.GetMenuSortAndFilters(MenuModel.Name).Sort ?? FilteringAndSortingHelper.ByPosition;
            }

            yield return InitMenuCoroutine();
            if (CanOrderButtons || CanFilterButtons)
            {
                CurrentOrdering = FilteringAndSortingHelper.SortAndFilterButtonsFromServerMenu(MenuModel);
            }

            yield return OnRefreshMenuCoroutine();
            yield return FadeInCoroutine();
        }

        /// <summary>
        /// Shows the menu again and gives it the focus, on the button selected when it was left.
        /// </summary>
        public IEnumerator FadeInCoroutine()
        {
            yield return OnFadeInCoroutine();
            if (this == null || EventSystem.current == null) yield break;

            var entrance = _lastSelected != null && _lastSelected.activeInHierarchy ? _lastSelected : GetEntranceSelectable()?.gameObject;
            if (entrance != null)
            {
                EventSystem.current.SetSelectedGameObject(entrance);
            }
        }

        /// <summary>
        /// Hides the menu under the next one, keeping its selection for the way back.
        /// </summary>
        public IEnumerator FadeOutCoroutine()
        {
            GameObject selected = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
            if (selected != null && Contains(selected))
            {
                _lastSelected = selected;
            }

            yield return OnActionBeforeFadeOutCoroutine();
            yield return OnFadeOutCoroutine();
        }

        /// <summary>
        /// True when the object is the menu's or below it.
        /// </summary>
        public virtual bool Contains(GameObject target)
        {
            for (Transform t = target != null ? target.transform : null; t != null; t = t.parent)
            {
                if (t == transform) return true;
            }

            return false;
        }

        protected virtual IEnumerator InitMenuCoroutine()
        {
            yield break;
        }

        protected virtual Selectable GetEntranceSelectable()
        {
            return ButtonViews.Select(k => k.Key).FirstOrDefault();
        }

        protected virtual IEnumerator OnFadeInCoroutine()
        {
            SetActive(true);
            GetComponent<CanvasGroup>().alpha = 1;
            GetComponent<ViewComponent>().FocusIn();
            yield break;
        }

        protected virtual IEnumerator OnActionBeforeFadeOutCoroutine()
        {
            yield break;
        }

        protected virtual IEnumerator OnFadeOutCoroutine()
        {
            SetActive(false);
            yield break;
        }

        /// <summary>
        /// The server menu with the model's id.
        /// </summary>
        protected virtual IEnumerator OnMenuRequestFromServer()
        {
            MenuResult result = null;
            yield return ValvatroClient.GetMenu(MenuModel.Id, MenuType.Video, ValvatroBusiness.Instance.IsParentalControlActive, k => result = k);
            if (result != null && result.ErrorCode == ErrorCode.Ok)
            {
                MenuModel = result.Menu;
            }
        }

        /// <summary>
        /// Draws CurrentOrdering, keeping the selection on the same button when it was in the menu.
        /// </summary>
        protected virtual IEnumerator OnRefreshMenuCoroutine()
        {
            GameObject selected = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
            Button selectedButton = ButtonOf(selected);
            bool hadSelection = selected != null && Contains(selected);

            DrawButtons(CurrentOrdering ?? new List<Button>());

            if (hadSelection && EventSystem.current != null)
            {
                var target = ButtonViews.FirstOrDefault(k => selectedButton != null && k.Value.Id == selectedButton.Id).Key ?? GetEntranceSelectable();
                EventSystem.current.SetSelectedGameObject(target != null ? target.gameObject : null);
            }

            yield break;
        }

        protected virtual IEnumerator OnRefreshButtonCoroutine(Button button)
        {
            if (MenuModel?.Buttons == null) yield break;

            for (int i = 0; i < MenuModel.Buttons.Length; i++)
            {
                if (MenuModel.Buttons[i].Id == button.Id)
                {
                    MenuModel.Buttons[i] = button;
                }
            }

            yield return AskToRefreshMenuCoroutine();
        }

        protected virtual StageComponent[] GetMenuStages()
        {
            return GetComponentsInChildren<StageComponent>();
        }

        /// <summary>
        /// What Return on a button does: a media opens its synopsis, anything else its menu.
        /// </summary>
        protected virtual void OnButtonSubmit(Button button)
        {
            MenuManagerComponent.Instance.OpenButton(button);
        }

        /// <summary>
        /// The line a button shows.
        /// </summary>
        protected virtual string GetButtonText(Button button)
        {
            return button.Text;
        }

        /// <summary>
        /// What the crossbar is opened on for a button of this menu.
        /// </summary>
        protected virtual MenuBarContextsEnum GetButtonContext(Button button)
        {
            // A category's menu mixes movies and episodes: its media are plain media buttons.
            if (MenuModel.Name == MenuName.CategoryMenu && (button.Type == ButtonType.Movie || button.Type == ButtonType.TvShowEpisode))
            {
                return MenuBarContextsEnum.MediaButton;
            }

            switch (button.Type)
            {
                case ButtonType.Movie:
                    if (button.IsCustomVideo) return MenuBarContextsEnum.CustomButton;
                    return MenuModel.Code == MenuCode.GroupMenu ? MenuBarContextsEnum.MovieButtonInGroup : MenuBarContextsEnum.MovieButton;
                case ButtonType.TvShowEpisode:
                    return MenuBarContextsEnum.TVShowEpisodeButton;
                case ButtonType.Series:
                    return MenuModel.Name == MenuName.TvShowMenu ? MenuBarContextsEnum.TvShowSeasonButton : MenuBarContextsEnum.TvShowButton;
                case ButtonType.VideoFromFavouriteScene:
                    return MenuBarContextsEnum.FavouriteSceneButton;
                case ButtonType.MediaScas:
                    return MenuBarContextsEnum.ScasMediaButton;
                default:
                    return MenuModel.Name == MenuName.TagsAddedByUser ? MenuBarContextsEnum.CategoryButton : MenuBarContextsEnum.CustomGroupButton;
            }
        }

        /// <summary>
        /// Replaces the drawn buttons by one UI button (with its text and crossbar context) per
        /// button, linked in display order.
        /// </summary>
        protected void DrawButtons(IEnumerable<Button> buttons)
        {
            if (_buttonsContainer == null)
            {
                _buttonsContainer = new GameObject("Buttons");
                _buttonsContainer.transform.SetParent(transform, false);
            }

            foreach (var view in ButtonViews)
            {
                view.Key.gameObject.SetActive(false);
                Destroy(view.Key.gameObject);
            }
            ButtonViews.Clear();

            foreach (var button in buttons)
            {
                var buttonObject = new GameObject(button.Id.ToString());
                buttonObject.transform.SetParent(_buttonsContainer.transform, false);
                var uiButton = buttonObject.AddComponent<UnityEngine.UI.Button>();
                buttonObject.AddComponent<Text>().text = GetButtonText(button);
                var contextHolder = buttonObject.AddComponent<MenuBarContextHolder>();
                contextHolder.Source = button;
                contextHolder.ContextType = GetButtonContext(button);
                var target = button;
                uiButton.onClick.AddListener(() => OnButtonSubmit(target));
                ButtonViews.Add(new KeyValuePair<UnityEngine.UI.Button, Button>(uiButton, button));
            }

            for (int i = 0; i < ButtonViews.Count; i++)
            {
                var previous = i > 0 ? ButtonViews[i - 1].Key : null;
                var next = i < ButtonViews.Count - 1 ? ButtonViews[i + 1].Key : null;
                var navigation = new Navigation { mode = Navigation.Mode.Explicit };
                if (IsHorizontal)
                {
                    navigation.selectOnLeft = previous;
                    navigation.selectOnRight = next;
                }
                else
                {
                    navigation.selectOnUp = previous;
                    navigation.selectOnDown = next;
                }
                ButtonViews[i].Key.navigation = navigation;
            }
        }

        Button ButtonOf(GameObject selected)
        {
            if (selected == null) return null;
            return ButtonViews.FirstOrDefault(k => k.Key != null && k.Key.gameObject == selected).Value;
        }
    }
}
