/*
 * Drives the synopsis screen for one media. Init wires view input (left and right to neighbouring
 * media, down to favourite scenes, submit to play), sets up the contextual-menu holder from the
 * media type, loads theme settings and, when the media's container allows it, loads the
 * favourite-scenes menu after a delay. Switching to a neighbour starts an exit tween, whose
 * completion asks the menu manager to show the other media and then closes this synopsis.
 * IsSwitchingSynopsis is set when an exit starts and blocks further switches and delayed launches.
 * OnDestroy stops pending coroutines and tears down the favourite-scenes menu and child canvases.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.API;
using Assets.Scripts.Business;
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Helpers;
using Assets.Scripts.Helpers.PathHelpers;
using Assets.Scripts.Helpers.PlayerHelpers;
using Assets.Scripts.Components.Menu;
using Assets.Scripts.Components.NavigationHelpers;
using Assets.Scripts.Components.Popups;
using Assets.Scripts.Components.Stage;
using Assets.Scripts.Components.StatusMessage;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Applications;
using Assets.Scripts.Models;
using Assets.Scripts.Models.MenuBar;
using Assets.Scripts.Models.Playback;
using Valvatro.Api.Common;
using Valvatro.Api.Common.Results;
using Ude;
using UnityEngine;
using UnityEngine.UI;
using Button = Valvatro.Api.Common.Button;
using Debug = UnityEngine.Debug;

namespace Assets.Scripts.Components.Synopsis
{
    public partial class SynopsisComponent : BaseMenuComponent
    {
        /// <summary>
        /// Entrance selectable for the view. Every init clears its onClick listeners.
        /// </summary>
        public UnityEngine.UI.Button PosterButton;
        public GameObject MainPanel;
        /// <summary>
        /// AnimateOut reuses these tweens for the exit, pointing each back at its own start
        /// position.
        /// </summary>
        TweenRectTransform _fromLeft;
        TweenRectTransform _fromRight;
        /// <summary>
        /// Kept so that OnDestroy can stop an init started by Refresh that has not finished.
        /// </summary>
        Coroutine _initCoroutine;
        public Media Media { get; set; }
        ViewComponent _viewComponent;
        /// <summary>
        /// Kept so that OnDestroy can stop the delayed favourite-scenes load if the synopsis goes
        /// away first.
        /// </summary>
        Coroutine _favouriteSceneLoadCoroutine;
        /// <summary>
        /// Filled by the load callback. While it is null, ShowFavouriteScenes does nothing and
        /// OnDestroy has nothing to destroy.
        /// </summary>
        FavouriteScenesMenuComponent _favouriteScenesMenuComponent;
        /// <summary>
        /// Maps the elapsed fraction of the 8-second arrow animation to the arrow's alpha.
        /// </summary>
        [SerializeField] AnimationCurve _favouriteSceneArrowCurve;
        [SerializeField] Image _favouriteSceneArrowImage;
        [SerializeField] GameObject _favouriteSceneArrowImageContainer;
        SynopsisSettings _synoSettings;
        Coroutine _startVideoCoroutine;

        public override Button GetCurrentlySelectedButton()
        {
            // This menu holds its media as its first button. The context holder, button refreshes
            // and the favourite-scenes load all read it here.
            return MenuModel.Buttons[0];
        }

        #region FLAGS

        /// <summary>
        /// Set by AnimateOut. It makes left and right input return early and holds back
        /// LaunchWhenReady.
        /// </summary>
        bool _isSwitchingSynopsis;
        /// <summary>
        /// ResetFlags clears this when a refresh brings a media with a different poster.
        /// </summary>
        bool _isShowPosterCompleted;

        public bool IsSwitchingSynopsis
        {
            get { return _isSwitchingSynopsis; }
            private set { _isSwitchingSynopsis = value; }
        }

        public bool IsShowPosterCompleted
        {
            get { return _isShowPosterCompleted; }
            private set { _isShowPosterCompleted = value; }
        }


        public string SynopsisAnimationDirection { get; set; }

        public bool IsMediaInfoInProgress { get; set; }



        #region INTERNAL_GUARDS

        private void LockMediaInfoProcess()
        {
            IsMediaInfoInProgress = true;
        }

        private void UnlockMediaInfoProcess()
        {
            IsMediaInfoInProgress = false;
        }

        #endregion

        #endregion

        public override bool CanOrderButtons
        {
            get { return false; }
        }

        public override bool CanFilterButtons
        {
            get { return false; }
        }

        public override bool IsSortBarAllowed()
        {
            return false;
        }

        public override bool GoBackIfEmptyIsAllowed { get { return true; } }

        /// <summary>
        /// Media must already be set, because the context-holder switch reads Media.Type and the
        /// availability check reads its technical info.
        /// </summary>
        protected override IEnumerator InitMenuCoroutine()
        {
            BindNavigationEvents();
            PrepareContextHolderForContextualMenu();
            LoadSynopsisThemeSettings();

            if (IsFavouriteSceneAvailable())
            {
                _favouriteSceneLoadCoroutine = StartCoroutine(LoadFavouriteScenesAfterDelay());
            }
            else
            {
                // The arrow hint is hidden because no favourite-scenes menu will be loaded.
                _favouriteSceneArrowImageContainer.SetActive(false);
            }

            yield break;
        }

        protected override Selectable GetEntranceSelectable()
        {
            return PosterButton;
        }

        IEnumerator Init(Media media)
        {
            // Only stores the media; Refresh passes either the new media or the current one.
            Media = media;
            yield break;
        }

        void PrepareContextHolderForContextualMenu()
        {
            var contextHolder = GetComponent<MenuBarContextHolder>();

            // An existing holder is reused, so repeated inits do not add duplicate components.
            if(contextHolder == null)
            {
                contextHolder = gameObject.AddComponent<MenuBarContextHolder>();
            }

            contextHolder.Source = GetCurrentlySelectedButton();

            // A media type outside these three cases leaves ContextType unchanged.
            switch(Media.Type)
            {
                case MediaType.Movie:
                    contextHolder.ContextType = MenuBarContextsEnum.MovieSynopsis;
                    break;
                case MediaType.Series:
                    contextHolder.ContextType = MenuBarContextsEnum.TVShowEpisodeSynopsis;
                    break;
                case MediaType.Other:
                    contextHolder.ContextType = MenuBarContextsEnum.CustomSynopsis;
                    break;
            }
        }

        void BindNavigationEvents()
        {
            // Because _viewComponent is cached, listeners are added only on the first init. Later
            // inits do not stack duplicate handlers onto the view events.
            if (_viewComponent == null)
            {
                _viewComponent = GetComponent<ViewComponent>();
                _viewComponent.OnLeft.AddListener(ShowPreviousSynopsis);
                _viewComponent.OnRight.AddListener(ShowNextSynopsis);
                _viewComponent.OnDown.AddListener(ShowFavouriteScenes);
                _viewComponent.OnSubmit.AddListener(OnPlayPress);
            }

            // Poster clicks carry no action; submitting goes through the view's OnSubmit handler.
            PosterButton.onClick.RemoveAllListeners();
        }

        void LoadSynopsisThemeSettings()
        {
            _synoSettings = ValvatroBusiness.Instance.ThemeSettings.MovieSynopsisSettings;
        }

        void RefreshButton()
        {
            // Asks the menu that opened this synopsis to redraw this media's button, so that menu
            // shows the updated info.
            var previous = MenuManagerComponent.Instance.PreviousMenuComponent;
            if (previous != null)
            {
                StartCoroutine(previous.AskToRefreshButtonCoroutine(GetCurrentlySelectedButton()));
            }
        }

        void UpdateInfosFromNewTechnicalInfos(TechnicalInfo infos)
        {
            // Null infos leaves the media and the button untouched.
            if(infos == null)
            {
                return;
            }

            Media.TechnicalInfo = infos;
            // The button's container is kept in step with the media before the previous menu
            // redraws it.
            GetCurrentlySelectedButton().Container = infos.Container;
            RefreshButton();
        }

        public void Refresh(Media media = null)
        {
            // Runs before Init replaces Media, so the new poster is compared with the old one.
            ResetFlags(media);
            _initCoroutine = StartCoroutine(Init(media == null ? Media : media));
        }

        void ResetFlags(Media media)
        {
            if (media == null)
            {
                return;
            }

            // Only a differing poster resets the completion flag; the same poster keeps it set.
            if(media.Poster != Media.Poster)
            {
                IsShowPosterCompleted = false;
            }
        }

        public void LaunchWhenReady()
        {
            StartCoroutine(LaunchWhenReadyCoroutine());
        }

        IEnumerator LaunchWhenReadyCoroutine()
        {
            var timeStamp = Time.time;
            // Waits until the menu is ready and no switch is running, or until 10 seconds have
            // passed. After that it plays anyway.
            yield return new WaitUntil(() => (IsReady && !IsSwitchingSynopsis) || Mathf.Abs(timeStamp - Time.time) > 10f);
            OnPlayPress();
        }

        void ShowPreviousSynopsis()
        {
            // Neighbour switching works only when the previous menu's code is Synopsis. Otherwise,
            // during a switch or before the menu is ready, the input is ignored.
            if (MenuManagerComponent.Instance.PreviousMenuComponent.MenuModel.Code != MenuCode.Synopsis) return;
            if (IsSwitchingSynopsis) return;
            if (!IsReady) return;

            var previousId = GetPreviousButtonId(Media.Id);
            // Guid.Empty means there is no previous item, for example at the first position.
            if (previousId == Guid.Empty) return;

            // Going back slides this panel out with OnRight, and the next synopsis enters with
            // "FromLeft".
            AnimateOut(AnimationDirection.OnRight, previousId, true, "FromLeft");
        }
        public void ShowNextSynopsis()
        {
            if (MenuManagerComponent.Instance.PreviousMenuComponent.MenuModel.Code != MenuCode.Synopsis) return;
            if (IsSwitchingSynopsis) return;
            if (!IsReady) return;

            var nextId = GetNextButtonId(Media.Id);
            // Guid.Empty means there is no next item, for example at the last position.
            if (nextId == Guid.Empty) return;

            // The mirror of the previous case: the panel slides out with OnLeft and the next
            // synopsis enters "FromRight".
            AnimateOut(AnimationDirection.OnLeft, nextId, true, "FromRight");
        }

        public void ShowFavouriteScenes()
        {
            StartCoroutine(ShowFavouriteScenesCoroutine());
        }

        IEnumerator ShowFavouriteScenesCoroutine()
        {
            // Nothing happens if the favourite-scenes menu was never loaded or has not finished
            // loading.
            if (_favouriteScenesMenuComponent == null) yield break;

            yield return _favouriteScenesMenuComponent.Show();
        }

        int GetMediaIndex(Guid currentId, List<Button> target)
        {
            // A linear search that returns the first matching id's index, or -1 when no button
            // matches.
            for (int i = 0; i < target.Count; i++)
            {
                if (target[i].Id == currentId) return i;
            }

            return -1;
        }

        Guid GetPreviousButtonId(Guid currentId)
        {
            // The position comes from the previous menu's ordering. An index of 0, or -1 when the
            // id is not found, gives Guid.Empty.
            int currentIndex = GetMediaIndex(currentId, MenuManagerComponent.Instance.PreviousMenuComponent.CurrentOrdering);

            if (currentIndex > 0)
            {
                return CurrentOrdering[currentIndex - 1].Id;
            }

            return Guid.Empty;
        }

        Guid GetNextButtonId(Guid currentId)
        {
            int currentIndex = GetMediaIndex(currentId, MenuManagerComponent.Instance.PreviousMenuComponent.CurrentOrdering);

            // With 5 items, index 4 fails this test and gives Guid.Empty; index 2 returns the item
            // at 3.
            if (currentIndex < CurrentOrdering.Count - 1)
            {
                return CurrentOrdering[currentIndex + 1].Id;
            }

            return Guid.Empty;
        }

        #region TRANSITIONS

        /// <summary>
        /// media is either a Guid, for a neighbour, or a Button, for the next episode. The
        /// completion handler chooses between them. The switching flag is set first so that input
        /// during the tween is dropped.
        /// </summary>
        public void AnimateOut(AnimationDirection direction, object media, bool destroyAfter = true, string animationdirection = null)
        {
            IsSwitchingSynopsis = true;

            switch (direction)
            {
                case AnimationDirection.OnLeft:

                    // Targeting its own start position with method To makes the tween run back
                    // off-screen the way the panel came in.
                    _fromLeft.ToPosition = _fromLeft.FromPosition;
                    _fromLeft.Method = TweenMethod.To;
                    // A fresh event replaces any earlier listeners, so only this exit's completion
                    // runs.
                    _fromLeft.OnCompleted = new UnityEngine.Events.UnityEvent();
                    _fromLeft.OnCompleted.AddListener(() => OnAnimateOutCompleted(media, destroyAfter, animationdirection));
                    _fromLeft.DoRun();

                    break;

                case AnimationDirection.OnRight:

                    _fromRight.OnCompleted = new UnityEngine.Events.UnityEvent();
                    _fromRight.ToPosition = _fromRight.FromPosition;
                    _fromRight.Method = TweenMethod.To;
                    _fromRight.OnCompleted.AddListener(() => OnAnimateOutCompleted(media, destroyAfter, animationdirection));
                    _fromRight.DoRun();

                    break;
            }

            // The background fade runs alongside the slide, not after it.
            this.RunTween("FadeOutBackground");
        }

        private void OnAnimateOutCompleted(object media, bool destroyAfter = true, string animationdirection = null)
        {
            // A media object of any type other than Guid or Button starts nothing.
            if (media is Guid)
            {
                StartCoroutine(ShowSynopsis((Guid)media, destroyAfter, animationdirection));
                return;
            }

            if (media is Button)
            {
                StartCoroutine(ShowSynopsisForNextEpisode((Button)media, destroyAfter, animationdirection));
            }
        }

        public IEnumerator ShowSynopsis(Guid mediaId, bool destroyAfter = true, string animationdirection = null)
        {
            var mediaButton = MenuManagerComponent.Instance
                .PreviousMenuComponent.CurrentOrdering.FirstOrDefault((k) => k.Id == mediaId);

            // If the id is not found, nothing is shown and this synopsis is not closed.
            if (mediaButton == null) yield break;

            // The new media is shown before this synopsis is closed.
            yield return MenuManagerComponent.Instance.ShowMediaCoroutine(mediaButton, animationdirection);

            if (destroyAfter)
            {
                DestroyMe();
            }
        }

        public IEnumerator ShowSynopsisForNextEpisode(Valvatro.Api.Common.Button mediaButton, bool destroyAfter = true, string animationdirection = null)
        {
            yield return MenuManagerComponent.Instance.ShowMediaCoroutine(mediaButton, animationdirection);

            if (destroyAfter)
            {
                DestroyMe();
            }
        }

        public void DestroyMe()
        {
            MenuManagerComponent.Instance.CloseSynopsis(this);
        }

        protected override IEnumerator OnFadeInCoroutine()
        {
            // Fade-in is instant: alpha goes straight to 1 and the view takes focus.
            GetComponent<CanvasGroup>().alpha = 1;
            GetComponent<ViewComponent>().FocusIn();

            yield break;
        }

        protected override IEnumerator OnActionBeforeFadeOutCoroutine()
        {
            yield break;
        }

        protected override IEnumerator OnFadeOutCoroutine()
        {
            // Fade-out is instant as well: alpha goes straight to 0.
            GetComponent<CanvasGroup>().alpha = 0;
            yield break;
        }

        #endregion

        public void OnDestroy()
        {
            // Pending loads are stopped so their callbacks do not touch a destroyed component.
            if (_favouriteSceneLoadCoroutine != null)
            {
                StopCoroutine(_favouriteSceneLoadCoroutine);
            }

            if (_initCoroutine != null)
            {
                StopCoroutine(_initCoroutine);
            }

            if (_favouriteScenesMenuComponent != null)
            {
                GameObject.Destroy(_favouriteScenesMenuComponent.gameObject);
            }

            // For each Canvas in this hierarchy, its direct children are destroyed, then the
            // Canvas component itself; the canvas GameObject is kept.
            foreach (Canvas canvas in GetComponentsInChildren<Canvas>())
            {
                foreach (Transform child in canvas.transform)
                {
                    GameObject.Destroy(child.gameObject);
                }

                GameObject.Destroy(canvas);
            }
        }

        /// <summary>
        /// The empty override means SetActive calls have no effect on this menu.
        /// </summary>
        public override void SetActive(bool value)
        {
        }

        protected override IEnumerator OnMenuRequestFromServer()
        {
            #region /* Server result update */

            MediaResult media = null;
            // Fetches fresh media info. A null or failed result returns to the previous menu and
            // leaves Media unchanged.
            yield return ValvatroClient.GetMedia(Media.Id, (result) => { media = result; });

            if (media == null || media.ErrorCode != Valvatro.Api.Common.ErrorCode.Ok)
            {
                MenuManagerComponent.Instance.GoToPreviousMenu();
                yield break;
            }

            Media = media.MediaInfo;

            #endregion
        }

        protected override IEnumerator OnRefreshMenuCoroutine()
        {
            if (GlobalSynopsisComponent != null)
            {
                GlobalSynopsisComponent.Refresh();
            }

            yield break;
        }

        protected override IEnumerator OnRefreshButtonCoroutine(Button button)
        {
            // Swaps in the updated button, points the contextual menu at it, then refreshes the
            // displayed synopsis.
            MenuModel.Buttons[0] = button;
            GetComponent<MenuBarContextHolder>().Source = button;
            GlobalSynopsisComponent.Refresh();
            yield break;
        }

        protected override StageComponent[] GetMenuStages()
        {
            //Stages are configured in prefab so we dont need to assign them in code
            return new StageComponent[] { };
        }

        IEnumerator LoadFavouriteScenesAfterDelay()
        {
            // The favourite-scenes menu is loaded only after a one-second delay.
            yield return new WaitForSeconds(1f);

            yield return MenuManagerComponent.Instance.LoadFavouriteScenesMenu(GetCurrentlySelectedButton(), (k) =>
            {
                _favouriteScenesMenuComponent = k;
            });

            // The arrow animates once the load coroutine finishes, whatever the callback stored.
            StartCoroutine(AnimateFavouriteSceneArrowImage());
        }
        IEnumerator AnimateFavouriteSceneArrowImage()
        {
            var timer = 0f;
            // Runs for 8 seconds. Alpha is the curve sampled at timer/8, clamped to 0..1 by Lerp;
            // at 4 s it is the curve's value at 0.5. Afterwards the alpha is held at 0.5.
            var duration = 8f;
            while (timer < duration)
            {
                _favouriteSceneArrowImage.color = new Color(1, 1, 1, Mathf.Lerp(0, 1, _favouriteSceneArrowCurve.Evaluate(timer / duration)));
                timer += Time.deltaTime;
                yield return null;
            }

            _favouriteSceneArrowImage.color = new Color(1, 1, 1, 0.5f);
        }

        bool IsFavouriteSceneAvailable()
        {
            // Favourite scenes are never offered while offline.
            if (ValvatroBusiness.Instance.Configuration.IsOffline) return false;

            try
            {
                // Requires a known container that is not a disc format. "Blu-ray ISO" is rejected
                // by its prefix, while "MKV" is accepted. Any exception falls through to false.
                return Media?.TechnicalInfo?.Container != null &&
                           !Media.TechnicalInfo.Container.StartsWith("DVD") &&
                           !Media.TechnicalInfo.Container.StartsWith("Blu-ray") &&
                           !Media.TechnicalInfo.Container.StartsWith("HD DVD");
            }
            catch { }

            return false;
        }
    }
}
