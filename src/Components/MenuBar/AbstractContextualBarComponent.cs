/*
 * The crossbar base. Its public methods are called by the bar's entries and mostly forward to
 * ValvatroController, acting on Context.Source. The bool properties report the current state of
 * the toggle entries, and the ...ValueChanged methods receive their new values. Filter toggles
 * read their state through IsFilterOn and write it through OnFilterChanged. The group playlist
 * toggles read and write the settings directly. Context must be set before any member that reads
 * Context.Source is used, since those members dereference it.
 */
using System.Linq;
using Assets.Scripts.Business;
using Assets.Scripts.Components.Menu;
using Assets.Scripts.Components.NavigationHelpers;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Applications;
using Assets.Scripts.Helpers;
using Assets.Scripts.Helpers.UpdateHelpers;
using Assets.Scripts.Models.MenuBar;
using UnityEngine;
using Valvatro.Api.Common;
using Button = Valvatro.Api.Common.Button;

namespace Assets.Scripts.Components.MenuBar
{
    /// <summary>
    /// Base of the crossbar, the contextual menu bar. Its entries (IMenuBarOption) call these
    /// members, which act on the item the bar is opened on (Context.Source).
    /// </summary>
    public abstract partial class AbstractContextualBarComponent : MonoBehaviour
    {
        /// <summary>
        /// What the bar is opened on.
        /// </summary>
        public MenuBarContextHolder Context { get; set; }

        /// <summary>
        /// Filter of the favourite-scenes menu: the scenes shared by the community.
        /// </summary>
        public const string FavouriteScenesFromCommunityFilter = "FavouriteScenesFromCommunity";

        /// <summary>
        /// True only when the source is a Button with the flag set; any other source, null
        /// included, gives false.
        /// </summary>
        public bool IsAllowedForChildren
        {
            get { return Context.Source is Button button && button.IsAllowedForChildren; }
        }

        public bool IsAnimatedBackgroundEnabled
        {
            get { return Context.Source is Button button && button.IsAnimatedBackgroundEnabled; }
        }

        public bool IsCustomVideoOn
        {
            // Each filter toggle reads its state through IsFilterOn, so it shows as on unless the
            // top menu disabled that filter.
            get { return IsFilterOn(FilteringAndSortingHelper.CustomVideoFilter); }
        }

        public bool IsFavouriteScenesFromCommunity
        {
            get { return IsFilterOn(FavouriteScenesFromCommunityFilter); }
        }

        public bool IsGroupPlaylistLoop
        {
            // Read straight from the settings; GroupPlaylistLoopingChanged writes the same
            // property.
            get { return ValvatroBusiness.Instance.Settings.IsGroupPlaylistLooping; }
        }

        public bool IsGroupPlaylistRandom
        {
            get { return ValvatroBusiness.Instance.Settings.IsGroupPlaylistRandom; }
        }

        public bool IsOnGoingOn
        {
            get { return IsFilterOn(FilteringAndSortingHelper.OngoingFilter); }
        }

        public bool IsSeenOn
        {
            get { return IsFilterOn(FilteringAndSortingHelper.SeenFilter); }
        }

        public bool IsUnSeenOn
        {
            get { return IsFilterOn(FilteringAndSortingHelper.UnseenFilter); }
        }

        public void AssociateFavouriteScene()
        {
            // Favourite scene entries cast the source to FavouriteSceneButton, so a plain Button
            // source reaches the controller as null.
            ValvatroController.Instance.AssociateFavouriteScene(Context.Source as FavouriteSceneButton);
        }

        public void ContactSupport()
        {
            RootController.Instance.ContactSupport();
        }

        public void CreateFavouriteScene()
        {
            ValvatroController.Instance.CreateFavouriteScene();
        }

        public void DeleteFavouriteScene()
        {
            ValvatroController.Instance.DeleteFavouriteScene(Context.Source as FavouriteSceneButton);
        }

        public void DeleteFromNextModule()
        {
            ValvatroController.Instance.DeleteFromNextModule(Context.Source as Button);
        }

        public void DeletePersonalSoundtrackForSelected()
        {
            ValvatroController.Instance.DeletePersonalSoundtrack(Context.Source as Button);
        }

        public void DeleteSelected()
        {
            ValvatroController.Instance.DeleteSelected(Context.Source as Button);
        }

        public void DisableChildMode()
        {
            ValvatroController.Instance.SwitchChildrenMode(false);
        }

        public void Disconnect()
        {
            // The stored key is cleared first, so the login view opens with no key in the
            // configuration.
            ValvatroBusiness.Instance.Configuration.AuthKey = string.Empty;
            ValvatroController.Instance.GoToLogin();
        }

        public void DownloadSubtitleSelected()
        {
            ValvatroController.Instance.DownloadSubtitlesSelected(Context.Source as Button);
        }

        public void EditSelected()
        {
            ValvatroController.Instance.EditSelected(Context.Source as Button);
        }

        public void EnableChildMode()
        {
            ValvatroController.Instance.SwitchChildrenMode(true);
        }

        public void ForceMediaInfo()
        {
            ValvatroController.Instance.ForceMediaInfo(Context.Source as Button);
        }

        public void GroupSelected()
        {
            ValvatroController.Instance.GroupSelected(Context.Source as Button);
        }

        public void LaunchBlindTestPicture()
        {
            // The view is created on this bar's coroutine with no callback, since nothing else is
            // done with it afterwards.
            StartCoroutine(Prefabs.Instance.InstanciatePopupComponentWithGrid<ViewComponent>(ResourcesList.Prefabs.BlindTestPictureView, null));
        }

        public void LaunchTrailerSelected()
        {
            ValvatroController.Instance.LaunchSelectedTrailer(Context.Source as Button);
        }

        public void OfflineBackup()
        {
            ValvatroController.Instance.ShowOfflineDialog();
        }

        public void OnGoingSelected()
        {
            // The ongoing entry sets SeenState.Partial; the seen and unseen entries use the other
            // two states.
            ValvatroController.Instance.ChangeSeenState(Context.Source as Button, SeenState.Partial);
        }

        public void PlayFavouriteScene()
        {
            ValvatroController.Instance.PlayFavouriteScene(Context.Source as FavouriteSceneButton);
        }

        public void PlayGroupPlaylist()
        {
            ValvatroController.Instance.PlayGroupPlaylist(Context.Source as Button);
        }

        public void PlaySelected()
        {
            ValvatroController.Instance.PlaySelected(Context.Source as Button);
        }

        public void RenameFavouriteScene()
        {
            ValvatroController.Instance.RenameFavouriteScene(Context.Source as FavouriteSceneButton);
        }

        public void ReScrapSelected()
        {
            ValvatroController.Instance.ReScrapSelected(Context.Source as Button);
        }

        public void ReScrapToEmptySelected()
        {
            ValvatroController.Instance.ReScrapToEmptySelected(Context.Source as Button);
        }

        public void ScasErrorLoaderShow()
        {
            ValvatroController.Instance.ScasErrorLoaderShow();
        }

        public void SeenSelected()
        {
            ValvatroController.Instance.ChangeSeenState(Context.Source as Button, SeenState.Seen);
        }

        public void SetPictureFromSagaSelected()
        {
            ValvatroController.Instance.SetPictureFromSagaSelected(Context.Source as Button);
        }

        public void SetPictureSelected()
        {
            ValvatroController.Instance.SetPictureSelected(Context.Source as Button);
        }

        public void SetThisAsGroupPicture()
        {
            ValvatroController.Instance.SetThisButtonAsGroupPicture(Context.Source as Button);
        }

        public void ShowAbout()
        {
            ValvatroController.Instance.ShowAbout();
        }

        public void ShowButtonAppearanceManager()
        {
            ValvatroController.Instance.ShowButtonAppearanceManager();
        }

        public void ShowCacheManager()
        {
            ValvatroController.Instance.ShowCacheManager();
        }

        public void ShowCollectionStat()
        {
            ValvatroController.Instance.ShowCollectionStat();
        }

        public void ShowCurrentTasks()
        {
            ValvatroController.Instance.NotificatorShow();
        }

        public void ShowFavouriteScenesFromItem()
        {
            ValvatroController.Instance.ShowFavouriteScenesFromItem(Context.Source as Button);
        }

        public void ShowFoldersManager()
        {
            ValvatroController.Instance.ShowFoldersManager();
        }

        public void ShowNasStats()
        {
            ValvatroController.Instance.ShowValvatroNasStats();
        }

        public void ShowNotificationsCenter()
        {
            ValvatroController.Instance.ShowNotificationsCenter();
        }

        public void ShowRemoteHelper()
        {
            StartCoroutine(RootController.Instance.ShowRemoteHelper());
        }

        public void ShowRestrictMode()
        {
            ValvatroController.Instance.ShowRestrictMode();
        }

        public void ShowSettings()
        {
            ValvatroController.Instance.ShowSettings();
        }

        public void ShowSortOptions()
        {
            StartCoroutine(ValvatroController.Instance.ShowSortPopup());
        }

        public void ShowSoundtrackHelperWindow()
        {
            ValvatroController.Instance.ShowSoundtrackHelperWindow(Context.Source as Button);
        }

        public void ShowSubscription()
        {
            ValvatroController.Instance.ShowSubscriptionPopup();
        }

        public void ShowYoutubeBonus()
        {
            // Makes the same controller call as LaunchTrailerSelected.
            ValvatroController.Instance.LaunchSelectedTrailer(Context.Source as Button);
        }

        public void StartScas()
        {
            // Passes false, as does the scan offered by the folders manager.
            ValvatroController.Instance.Scan(false);
        }

        public void SwapServer()
        {
            ValvatroController.Instance.SwapCollection();
        }

        public void UnseenSelected()
        {
            ValvatroController.Instance.ChangeSeenState(Context.Source as Button, SeenState.Unseen);
        }

        public void UpdateValvatro()
        {
            // The update check is started on the bar itself, not on the controller.
            StartCoroutine(UpdateHelper.Instance.CheckUpdateCoroutine());
        }

        public void AllowForChildrenValueChanged(bool value)
        {
            ValvatroController.Instance.UpdateAllowForChildrenValue(Context.Source as Button, value);
        }

        public void CustomVideoValueChanged(bool value)
        {
            // The custom video and community filters pass true as a third argument, unlike the
            // ongoing, seen and unseen filters, which rely on the default.
            ValvatroController.Instance.OnFilterChanged(FilteringAndSortingHelper.CustomVideoFilter, value, true);
        }

        public void FavouriteScenesFromCommunityChanged(bool value)
        {
            ValvatroController.Instance.OnFilterChanged(FavouriteScenesFromCommunityFilter, value, true);
        }

        public void GroupPlaylistLoopingChanged(bool value)
        {
            // Writes the setting that IsGroupPlaylistLoop reads, so the toggle reflects it the
            // next time it is read.
            ValvatroBusiness.Instance.Settings.IsGroupPlaylistLooping = value;
        }

        public void GroupPlaylistRandomChanged(bool value)
        {
            ValvatroBusiness.Instance.Settings.IsGroupPlaylistRandom = value;
        }

        public void IsAnimatedBackgroundEnabledValueChanged(bool value)
        {
            ValvatroController.Instance.UpdateIsAnimatedBackgroundEnabledValue(Context.Source as Button, value);
        }

        public void OngoingValueChanged(bool value)
        {
            ValvatroController.Instance.OnFilterChanged(FilteringAndSortingHelper.OngoingFilter, value);
        }

        public void SeenValueChanged(bool value)
        {
            ValvatroController.Instance.OnFilterChanged(FilteringAndSortingHelper.SeenFilter, value);
        }

        public void UnseenValueChanged(bool value)
        {
            ValvatroController.Instance.OnFilterChanged(FilteringAndSortingHelper.UnseenFilter, value);
        }

        public bool SearchCoroutine(string value)
        {
            // Returns the controller's result for the text unchanged.
            return ValvatroController.Instance.SearchCoroutine(value);
        }

        /// <summary>
        /// A filter is on unless the top menu's stored filters disable it.
        /// </summary>
        private static bool IsFilterOn(string filter)
        {
            // The top menu is MenuManagerComponent's LastMenuComponent; with no menu open, every
            // filter counts as on.
            var lastMenu = MenuManagerComponent.Instance.LastMenuComponent;
            if (lastMenu == null)
            {
                return true;
            }

            // The stored filters are looked up by the menu's Name. For example, if DisabledFilters
            // holds FilteringAndSortingHelper.SeenFilter, IsSeenOn is false while IsUnSeenOn stays
            // true.
            var disabled = FilteringAndSortingHelper.GetMenuSortAndFilters(lastMenu.MenuModel.Name).DisabledFilters;
            // A null list means that no filter is disabled.
            return disabled == null || !disabled.Contains(filter);
        }
    }
}
