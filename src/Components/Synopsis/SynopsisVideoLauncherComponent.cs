/*
 * Plays one media, or a group playlist, and then removes itself. Start picks native or remote play
 * from the configured play type. Foreground overlays are hidden first, and a finally block
 * restores them, drops view focus and destroys the GameObject when playback ends or throws. Local
 * play mounts the media path, reports mount errors and passes the mounted path to the player
 * helper. Playlist play fetches each item from the server with notifications silenced, repeating
 * while the playlist loops, until a play is cancelled. Remote play asks the remote-control target
 * to start the video and reports any failure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Assets.Scripts.API;
using Assets.Scripts.Business;
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Components.Stage;
using Assets.Scripts.Components.Menu;
using Assets.Scripts.Components.NavigationHelpers;
using Assets.Scripts.Components.Popups;
using Assets.Scripts.Components.StatusMessage;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Applications;
using Assets.Scripts.Helpers;
using Assets.Scripts.Helpers.PathHelpers;
using Assets.Scripts.Helpers.PlayerHelpers;
using Assets.Scripts.Models.Playback;
using Valvatro.Api.Common;
using Valvatro.Api.Common.Results;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts.Components.Synopsis
{
    public class SynopsisVideoLauncherComponent : MonoBehaviour
    {
        bool _unityIsPaused;

        /// <summary>
        /// These fields are read when Start runs, so they must be set before then. A non-null
        /// GroupPlaylist switches native play to playlist mode.
        /// </summary>
        public BaseMenuComponent Parent;
        public Button MediaButton;
        public Media Media;
        public GroupPlaylist GroupPlaylist;

        IEnumerator Start()
        {
            yield return PlayVideoDependingOnContext();
        }

        public void OnApplicationPause(bool pause)
        {
            // Records Unity's pause state as the application reports it.
            _unityIsPaused = pause;
        }

        IEnumerator PlayVideoDependingOnContext()
        {
            try
            {
                // Hiding the overlays sets the watermark mode to None.
                ToggleForegroundObjectsVisibility(false);

                // A play type other than Natif or Remote plays nothing, but cleanup still runs.
                switch (ValvatroBusiness.Instance.PlayType)
                {
                    case PlayType.Natif:

                        if(GroupPlaylist == null)
                        {
                            yield return PlayVideoLocallyCoroutine(Media, false, null, MediaButton);
                        }
                        else
                        {
                            yield return PlayPlaylistLocallyCoroutine();
                        }

                        break;
                    case PlayType.Remote:
                        yield return PlayVideoRemotelyCoroutine();
                        break;
                }
            }
            finally
            {
                // The finally block ties overlay restoration and self-destruction to the coroutine
                // ending, including ending by an exception.
                DestroyVideoLauncherComponent();
            }
        }

        IEnumerator PlayPlaylistLocallyCoroutine()
        {
            try
            {
                // Notifications stay silent during the playlist. The finally block restores
                // Verbose however the loop exits, including the early break on cancel.
                NotificatorComponent.Instance.Mode = NotificatorMode.Silent;

                // The do-while plays the list at least once and repeats it while IsLooping is
                // true.
                do
                {
                    foreach (var mediaButton in GroupPlaylist.MediasToPlay)
                    {
                        MediaResult playlistMediaResult = null;
                        yield return ValvatroClient.GetMedia(mediaButton.Id, (k) => playlistMediaResult = k);

                        // An item whose fetch returns null or an error is skipped without notice.
                        if (playlistMediaResult != null && playlistMediaResult.ErrorCode == Valvatro.Api.Common.ErrorCode.Ok)
                        {
                            var playResult = Helpers.PlayerHelpers.PlayErrorCode.None;

                            // The Media field is replaced with each item because the player
                            // receives Media, not the local copy.
                            Media = playlistMediaResult.MediaInfo;
                            yield return PlayVideoLocallyCoroutine(Media, true, (k) => playResult = k, mediaButton);

                            // A cancel ends the whole playlist, loop included. Any other result
                            // moves on to the next item.
                            if (playResult == Helpers.PlayerHelpers.PlayErrorCode.VideoCanceled || playResult == Helpers.PlayerHelpers.PlayErrorCode.VideoCanceledTooEarly)
                            {
                                yield break;
                            }
                        }
                    }
                }
                while (GroupPlaylist.IsLooping);
            }
            finally
            {
                NotificatorComponent.Instance.Mode = NotificatorMode.Verbose;
            }
        }

        IEnumerator PlayVideoRemotelyCoroutine()
        {
            StartVideoExResult startVideoResult = null;

            // With no target set, startVideoResult stays null and is reported as no player found.
            if (!String.IsNullOrEmpty(ValvatroRemoteControlClient.Target))
            {
                yield return AbstractPlayerHelper.Instance.LaunchPlaybackVideoRemotely(Media.Id, Media.Path, ValvatroRemoteControlClient.Target, (result) => { startVideoResult = result; });
            }

            // A null result shows a notice and opens the virtual remote.
            if (startVideoResult == null)
            {
                NotificatorComponent.Instance.Show("VirtualRemote.NoPlayerDetected", NotificationType.Information);
                ValvatroController.Instance.VirtualRemote.HideOrShow(true);
            }
            else if (startVideoResult.ErrorCode == Assets.Scripts.API.ErrorCode.Exist)
            {
                NotificatorComponent.Instance
                    .Show("VirtualRemote.VideoAlreadyRunning", NotificationType.Information);
            }
            else if (startVideoResult.ErrorCode != Assets.Scripts.API.ErrorCode.Ok)
            {
                NotificatorComponent.Instance
                                    .Show("VirtualRemote.UnableToStartVideo", NotificationType.Information);
            }
        }

        /// <summary>
        /// The path comes from mediaToRead, while the player is given the Media field. The playlist
        /// loop sets both to the same item.
        /// </summary>
        IEnumerator PlayVideoLocallyCoroutine(Media mediaToRead, bool fromPlaylist, Action<Helpers.PlayerHelpers.PlayErrorCode> playResult = null, Button associatedButton = null)
        {
            string completedPath = null;
            var pathToDisplay = Helpers.PathHelpers.AbstractPathHelper.GetUiPath(mediaToRead.Path);

            // The mount result is disposed when the block ends, whether after playback or after an
            // early mount failure.
            using (var mountResult = new Helpers.PathHelpers.MountResult())
            {
                yield return Helpers.PathHelpers.AbstractPathHelper.Instance.GetContextualMediaPathCoroutine(mediaToRead.Path, true, (cmp) => mountResult.CopyFrom(cmp));

                // Any code other than Mounted shows an error and stops. The playResult callback is
                // not invoked, so a playlist caller still sees None and continues.
                if (mountResult.MountErrorCode != Helpers.PathHelpers.MountErrorCode.Mounted)
                {
                    DisplayErrorMessage(mountResult.MountErrorCode, pathToDisplay);
                    yield break;
                }
                completedPath = mountResult.MountedPath;

                var playResultCode = Helpers.PlayerHelpers.PlayErrorCode.None;

                yield return AbstractPlayerHelper.Instance.PlayVideo(new PlayBackOptions(true, true, true, null),
                    completedPath,
                    Media,
                    (result) => playResultCode = result);

                // The callback is optional; single-media play passes null.
                if (playResult != null)
                {
                    playResult(playResultCode);
                }
            }
        }

        IEnumerator ProcessWithEpisodes(float completionPercentage)
        {
            yield break;
        }

        IEnumerator ApplyFourCCPatchIfNeededCoroutine(string contextualMediaPath)
        {
            // Nothing is done for content the player helper does not flag as needing FourCC.
            if (!AbstractPlayerHelper.Instance.NeedsFourCC(contextualMediaPath)) yield break;

            //Ask user if content can be patched
            if (!ValvatroBusiness.Instance.Configuration.AutoUseFourCC)
            {
                // The question is asked only while automatic FourCC is off. The setting is read
                // again below because the popup may have changed it.
                yield return AskIfAutoFourCCPatchIsAllowed();
            }

            //Patch with FourCC if user allowed it
            if (!ValvatroBusiness.Instance.Configuration.AutoUseFourCC) yield break;
            // A failed patch only shows an error notification; playback is not stopped here.
            if (!FourCC.Update(contextualMediaPath))
            {
                NotificatorComponent.Instance.Show("Messages.FourCCFailed", NotificationType.Error);
            }
        }

        IEnumerator AskIfAutoFourCCPatchIsAllowed()
        {
            //Ask for FourCC Patch load
            SimpleConfirmPopup confirmPop = null;

            yield return Prefabs.Instance.InstanciatePopupComponentWithGrid<SimpleConfirmPopup>("ContextualViews/PopupWindows/OutlinedSimpleConfirmBox", (result) => confirmPop = result);
            // If the popup could not be created, the setting stays as it was and no patch follows.
            if (confirmPop == null) yield break;

            confirmPop.Init("Synopsis.FourCCTitle", "Synopsis.FourCCDisclaimer");
            // The answer is saved in configuration, so a yes stops later calls from asking again.
            confirmPop.OnYes = () => { ValvatroBusiness.Instance.Configuration.AutoUseFourCC = true; };
            confirmPop.OnNo = () => { ValvatroBusiness.Instance.Configuration.AutoUseFourCC = false; };

            yield return confirmPop.WaitForClose();
        }

        IEnumerator GetVideoCompletionPercentage(Action<float> onResult)
        {
            float percentage = -1;
            int curTime = -1;
            try
            {
                // The bookmark string is "current|total" in seconds: "1800|3600" gives 50 percent.
                // A parse failure or a missing part reports -1 and leaves the bookmark unchanged.
                var durations = AbstractPlayerHelper.Instance.GetLastVideoBookmarkValues().Split(new char[] { '|' });

                curTime = Int32.Parse(durations[0]);
                var total = Int32.Parse(durations[1]);
                percentage = curTime / (float)total * 100;
            }
            catch (Exception e)
            {
                Debug.Log(e);
                if (onResult != null)
                {
                    onResult(-1);
                }
                yield break;
            }

            // A fully watched video resets the bookmark to 0, so the next play starts from the
            // beginning.
            if (HasBeenFullyWatched(percentage))
            {
                yield return UpdateBookmarkPosition(0, Media.Id);
            }
            else
            {
                yield return UpdateBookmarkPosition(curTime, Media.Id);
            }

            if (onResult != null)
            {
                onResult(percentage);
            }
        }

        IEnumerator UpdateBookmarkPosition(int bookmarkInSeconds, Guid mediaId)
        {
            // -1 marks an unknown position, and no update is sent for it.
            if (bookmarkInSeconds != -1)
            {
                UpdateBookmarkPositionResult result = null;
                yield return ValvatroClient.UpdateBookmarkPosition(bookmarkInSeconds, Media.Id, (k) => result = k);
            }
        }

        bool HasBeenFullyWatched(float completionPercentage)
        {
            //If the watching is above 90%
            //-> mark the content as watched
            if ((completionPercentage == 0) || (completionPercentage > 90))
            {
                return true;
            }

            return false;
        }

        IEnumerator UpdateAutoSeenState(Button button, float completionPercentage)
        {
            // Nothing is changed while offline, when automatic seen-state is off, or when there is
            // no internet.
            if (ValvatroBusiness.Instance.Configuration.IsOffline) yield break;

            if (!ValvatroBusiness.Instance.Settings.SeenStateAuto || !NoInternetWarnerComponent.Instance.IsInternetActive)
            {
                yield break;
            }

            if (HasBeenFullyWatched(completionPercentage))
            {
                yield return ValvatroController.Instance.ChangeSeenStateCoroutine(button, SeenState.All);
            }
            else if(completionPercentage > 10)
            {
                yield return ValvatroController.Instance.ChangeSeenStateCoroutine(button, SeenState.Partial);
            }
        }

        /// <summary>
        /// Public, so other code can end playback early with the same cleanup: overlays back, focus
        /// dropped, object destroyed.
        /// </summary>
        public void DestroyVideoLauncherComponent()
        {
            ToggleForegroundObjectsVisibility(true);
            GetComponent<ViewComponent>().FocusOut();
            GameObject.Destroy(gameObject);
        }
        void DisplayErrorMessage(Assets.Scripts.Helpers.PathHelpers.MountErrorCode mountErrorCode, string uiMediaPath)
        {
            StringBuilder resultMessageStr = new StringBuilder();
            // The message is a localized template filled with the UI path, followed by the mount
            // error text found by key, "MountErrorCode." plus the enum name.
            resultMessageStr.AppendFormat(LocalizationComponent.TranslateText("Messages.ErrorPlayMedia"), uiMediaPath);
            resultMessageStr.AppendLine();
            resultMessageStr.Append(LocalizationComponent.TranslateText("MountErrorCode." + mountErrorCode));
            NotificatorComponent.Instance.Show(resultMessageStr.ToString(), NotificationType.Error);
        }

        void ToggleForegroundObjectsVisibility(bool isActive)
        {
            // true restores the Interpreter watermark; false turns the watermark off.
            WatermarkComponent.Instance.SwitchToMode(isActive ? WatermarkMode.Interpreter : WatermarkMode.None);
        }
    }
}
