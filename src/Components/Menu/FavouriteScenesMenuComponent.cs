using System;
using System.Collections;
using System.Linq;
using Assets.Scripts.Business;
using Assets.Scripts.Components.Popups;
using Valvatro.Api.Common;
using Valvatro.Api.Common.Containers;
using Valvatro.Api.Common.Results;
using Button = Valvatro.Api.Common.Button;

namespace Assets.Scripts.Components.Menu
{
    /// <summary>
    /// Menu of a movie's favourite scenes: play, create, associate, rename and delete them.
    /// Return on a scene plays it; a scene that was recorded but not named yet shows as an empty slot.
    /// </summary>
    public class FavouriteScenesMenuComponent : BaseMenuComponent
    {
        readonly FavouriteSceneHelper _favouriteSceneHelper = new FavouriteSceneHelper();

        public override bool CanOrderButtons
        {
            get { return false; }
        }

        public override bool CanFilterButtons
        {
            get { return false; }
        }

        /// <summary>
        /// An empty list stays open: a scene can still be created from it.
        /// </summary>
        public override bool GoBackIfEmptyIsAllowed
        {
            get { return false; }
        }

        /// <summary>
        /// The movie's id is the menu's id.
        /// </summary>
        Guid MovieId
        {
            get { return MenuModel.Id; }
        }

        /// <summary>
        /// The movie's scenes, in start order.
        /// </summary>
        protected override IEnumerator OnMenuRequestFromServer()
        {
            MenuResult result = null;
            yield return ValvatroClient.GetFavouriteScenes(MovieId, k => result = k);
            if (result == null || result.ErrorCode != ErrorCode.Ok)
            {
                yield break;
            }

            MenuModel = result.Menu;
            CurrentOrdering = result.Menu.Buttons.ToList();
        }

        protected override string GetButtonText(Button button)
        {
            return string.IsNullOrWhiteSpace(button.Text) ? LocalizationComponent.TranslateText("FavouriteScenes.EmptySlot") : button.Text;
        }

        protected override void OnButtonSubmit(Button button)
        {
            StartCoroutine(PlayFavouriteScene((FavouriteSceneButton)button));
        }

        public IEnumerator Show()
        {
            yield return MenuManagerComponent.Instance.ShowMenuCoroutine(this);
        }

        /// <summary>
        /// Plays the movie from the scene's start for the scene's length, in the integrated player.
        /// </summary>
        public IEnumerator PlayFavouriteScene(FavouriteSceneButton favouriteSceneButton)
        {
            FavouriteSceneContainer scene = null;
            yield return ValvatroClient.GetFavouriteScene(favouriteSceneButton.Id, k => scene = k);
            if (scene == null)
            {
                NotificatorComponent.Instance.Show("FavouriteScenes.NotFound", NotificationType.Error);
                yield break;
            }

            MediaResult media = null;
            yield return ValvatroClient.GetMedia(MovieId, k => media = k);
            if (media == null || media.ErrorCode != ErrorCode.Ok)
            {
                yield break;
            }

            yield return _favouriteSceneHelper.StartPlayingFavouriteScene(media.MediaInfo, scene.StartTimer, scene.EndTimer);
        }

        /// <summary>
        /// Records a scene while the movie plays; closing the popup ends the recording. The scene is
        /// stored unnamed, as an empty slot to associate.
        /// </summary>
        public IEnumerator CreateFavouriteSceneCoroutine()
        {
            MediaResult media = null;
            yield return ValvatroClient.GetMedia(MovieId, k => media = k);
            if (media == null || media.ErrorCode != ErrorCode.Ok)
            {
                yield break;
            }

            yield return _favouriteSceneHelper.StartRecordingFavouriteScene(media.MediaInfo);

            SimpleConfirmPopup endRecordingPopup = null;
            yield return Prefabs.Instance.InstanciatePopupComponentWithGrid<SimpleConfirmPopup>("ContextualViews/PopupWindows/OutlinedSimpleConfirmBox", k => endRecordingPopup = k);
            if (endRecordingPopup != null)
            {
                endRecordingPopup.Init("FavouriteScenes.RecordingTitle", "FavouriteScenes.EndRecording");
                yield return endRecordingPopup.WaitForClose();
            }

            yield return _favouriteSceneHelper.EndRecordingFavouriteScene();
            var newScene = _favouriteSceneHelper.GetNewFavouriteScene();
            if (newScene == null)
            {
                NotificatorComponent.Instance.Show("FavouriteScenes.NoSceneRecorded", NotificationType.Information);
                yield break;
            }

            ErrorCodeResult result = null;
            yield return ValvatroClient.CreateFavouriteScene(MovieId, newScene, k => result = k);
            yield return ShowResultAndReload(result);
        }

        /// <summary>
        /// Gives a name to an empty slot's scene, which makes it one of the movie's scenes.
        /// </summary>
        public IEnumerator AssociateFavouriteSceneCoroutine(FavouriteSceneButton favouriteSceneButton)
        {
            yield return NameScene(favouriteSceneButton, "FavouriteScenes.AssociateTitle");
        }

        public IEnumerator DeleteFavouriteSceneCoroutine(FavouriteSceneButton favouriteSceneButton)
        {
            ErrorCodeResult result = null;
            yield return ValvatroClient.DeleteFavouriteScene(favouriteSceneButton.Id, k => result = k);
            yield return ShowResultAndReload(result);
        }

        public IEnumerator RenameFavouriteSceneCoroutine(FavouriteSceneButton favouriteSceneButton)
        {
            yield return NameScene(favouriteSceneButton, "FavouriteScenes.RenameTitle");
        }

        /// <summary>
        /// Asks the scene's name, starting from its current one; closing the popup changes nothing.
        /// </summary>
        IEnumerator NameScene(FavouriteSceneButton favouriteSceneButton, string titleKey)
        {
            SimpleNamer namer = null;
            yield return Prefabs.Instance.InstanciatePopupComponentWithGrid<SimpleNamer>("ContextualViews/PopupWindows/OutlinedFavouriteSceneNameChoicePopup", k => namer = k);
            if (namer == null)
            {
                yield break;
            }

            string name = null;
            namer.Title.text = titleKey;
            namer.PlaceHolder.text = "FavouriteScenes.Name";
            namer.Input.text = favouriteSceneButton.Text ?? string.Empty;
            namer.OnSubmit.AddListener(() => name = namer.Input.text);
            yield return namer.WaitForClose();

            if (string.IsNullOrWhiteSpace(name))
            {
                yield break;
            }

            ErrorCodeResult result = null;
            yield return ValvatroClient.RenameFavouriteScene(favouriteSceneButton.Id, name.Trim(), k => result = k);
            yield return ShowResultAndReload(result);
        }

        IEnumerator ShowResultAndReload(ErrorCodeResult result)
        {
            if (result == null || result.ErrorCode != ErrorCode.Ok)
            {
                NotificatorComponent.Instance.Show("FavouriteScenes.UpdateFailed", NotificationType.Error);
                yield break;
            }

            yield return AskMenuFromServerCoroutine();
        }
    }
}
