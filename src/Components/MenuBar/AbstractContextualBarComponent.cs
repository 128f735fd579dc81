using System;
using Assets.Scripts.Business;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Applications;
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
    public abstract class AbstractContextualBarComponent : MonoBehaviour
    {
        /// <summary>
        /// What the bar is opened on.
        /// </summary>
        public MenuBarContextHolder Context { get; set; }

        public bool IsAllowedForChildren
        {
            get { throw new NotImplementedException(); }
        }

        public bool IsAnimatedBackgroundEnabled
        {
            get { throw new NotImplementedException(); }
        }

        public bool IsCustomVideoOn
        {
            get { throw new NotImplementedException(); }
        }

        public bool IsFavouriteScenesFromCommunity
        {
            get { throw new NotImplementedException(); }
        }

        public bool IsGroupPlaylistLoop
        {
            get { throw new NotImplementedException(); }
        }

        public bool IsGroupPlaylistRandom
        {
            get { throw new NotImplementedException(); }
        }

        public bool IsOnGoingOn
        {
            get { throw new NotImplementedException(); }
        }

        public bool IsSeenOn
        {
            get { throw new NotImplementedException(); }
        }

        public bool IsUnSeenOn
        {
            get { throw new NotImplementedException(); }
        }

        public void AddModule()
        {
            throw new NotImplementedException();
        }

        public void AssociateFavouriteScene()
        {
            ValvatroController.Instance.AssociateFavouriteScene(Context.Source as FavouriteSceneButton);
        }

        public void CategoryToVideoTypeToggle()
        {
            throw new NotImplementedException();
        }

        public void ContactSupport()
        {
            RootController.Instance.ContactSupport();
        }

        public void CreateCategory()
        {
            throw new NotImplementedException();
        }

        public void CreateFavouriteScene()
        {
            ValvatroController.Instance.CreateFavouriteScene();
        }

        public void DeleteCategory()
        {
            throw new NotImplementedException();
        }

        public void DeleteFavouriteScene()
        {
            ValvatroController.Instance.DeleteFavouriteScene(Context.Source as FavouriteSceneButton);
        }

        public void DeletefromGroup()
        {
            throw new NotImplementedException();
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

        public void DisableModule()
        {
            throw new NotImplementedException();
        }

        public void Disconnect()
        {
            ValvatroBusiness.Instance.Configuration.AuthKey = string.Empty;
            ValvatroController.Instance.GoToLogin();
        }

        public void DownloadSubtitleSelected()
        {
            ValvatroController.Instance.DownloadSubtitlesSelected(Context.Source as Button);
        }

        public void EditCategory()
        {
            throw new NotImplementedException();
        }

        public void EditCategoryLinks()
        {
            throw new NotImplementedException();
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
            throw new NotImplementedException();
        }

        public void LaunchTrailerSelected()
        {
            ValvatroController.Instance.LaunchSelectedTrailer(Context.Source as Button);
        }

        public void MoveCategory()
        {
            throw new NotImplementedException();
        }

        public void MoveModule()
        {
            throw new NotImplementedException();
        }

        public void MultipleAddForChildrenOperation()
        {
            throw new NotImplementedException();
        }

        public void MultipleAddToCategory()
        {
            throw new NotImplementedException();
        }

        public void MultipleAddToGroup()
        {
            throw new NotImplementedException();
        }

        public void MultipleRemoveForChildrenOperation()
        {
            throw new NotImplementedException();
        }

        public void MultipleRemoveFromCategory()
        {
            throw new NotImplementedException();
        }

        public void MultipleRemoveFromGroup()
        {
            throw new NotImplementedException();
        }

        public void MultipleSetStateAsSeenOperation()
        {
            throw new NotImplementedException();
        }

        public void MultipleSetStateAsUnseenOperation()
        {
            throw new NotImplementedException();
        }

        public void OfflineBackup()
        {
            ValvatroController.Instance.ShowOfflineDialog();
        }

        public void OnGoingSelected()
        {
            throw new NotImplementedException();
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

        public void ResetCategories()
        {
            throw new NotImplementedException();
        }

        public void ResetModules()
        {
            throw new NotImplementedException();
        }

        public void ScasErorLoaderShow()
        {
            ValvatroController.Instance.ScasErorLoaderShow();
        }

        public void SeenSelected()
        {
            ValvatroController.Instance.ChangeSeenState(Context.Source as Button, SeenState.Seen);
        }

        public void SelectShowcasedModule()
        {
            throw new NotImplementedException();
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
            throw new NotImplementedException();
        }

        public void StartScas()
        {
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

        public void UpdateGroup()
        {
            throw new NotImplementedException();
        }

        public void UpdateValvatro()
        {
            throw new NotImplementedException();
        }

        public void AllowForChildrenValueChanged(bool value)
        {
            ValvatroController.Instance.UpdateAllowForChildrenValue(Context.Source as Button, value);
        }

        public void CustomVideoValueChanged(bool value)
        {
            throw new NotImplementedException();
        }

        public void FavouriteScenesFromCommunityChanged(bool value)
        {
            throw new NotImplementedException();
        }

        public void GroupPlaylistLoopingChanged(bool value)
        {
            throw new NotImplementedException();
        }

        public void GroupPlaylistRandomChanged(bool value)
        {
            throw new NotImplementedException();
        }

        public void IsAnimatedBackgroundEnabledValueChanged(bool value)
        {
            ValvatroController.Instance.UpdateIsAnimatedBackgroundEnabledValue(Context.Source as Button, value);
        }

        public void OngoingValueChanged(bool value)
        {
            throw new NotImplementedException();
        }

        public void SeenValueChanged(bool value)
        {
            throw new NotImplementedException();
        }

        public void UnseenValueChanged(bool value)
        {
            throw new NotImplementedException();
        }

        public bool SearchCoroutine(string value)
        {
            return ValvatroController.Instance.SearchCoroutine(value);
        }
    }
}
