/*
 * Request handlers: each On overload answers one request type, and its Description attribute
 * supplies its API description. The start-video handler drains coroutines with bare MoveNext
 * loops, so their callbacks have fired before it continues. The playback itself is passed to
 * AddCoroutine, while Update calls StartCoroutinesInQueue every frame. When the application
 * resumes from pause, the start-video service's media is reset to null.
 */
using Assets.Scripts.API;
using Assets.Scripts.Business;
using Assets.Scripts.Business.Services.StartVideo;
using Assets.Scripts.Controllers;
using Assets.Scripts.Helpers;
using Assets.Scripts.Helpers.PathHelpers;
using Assets.Scripts.Helpers.PlayerHelpers;
using Valvatro.Api.Common;
using Valvatro.Api.Common.Enums;
using Valvatro.Api.Common.Results;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using UnityEngine;
using ErrorCode = Assets.Scripts.API.ErrorCode;

namespace Assets.Scripts.Components.Service
{
    internal class ValvatroService : AbstractService
    {
        private static readonly IDictionary<Guid, CheckThirdPartyResult> ThirdParties = new Dictionary<Guid, CheckThirdPartyResult>();

        private Action<bool> _onPause;

        private void Start()
        {
            // Only resuming (paused false) clears the media. Pausing does nothing.
            _onPause = paused =>
            {
                if (!paused)
                {
                    StartVideoService.SetMedia(null);
                }
            };
            StartCoroutine(Init());
        }

        private void Update()
        {
            StartCoroutinesInQueue();
        }

        private void OnApplicationPause(bool paused)
        {
            if (_onPause != null)
            {
                _onPause(paused);
            }
        }

        [Description("Get Player status")]
        public IsAliveResult On(IsAliveRequest request)
        {
            return new IsAliveResult();
        }

        [Description("Launch app by his name/packagename")]
        public LaunchAppResult On(LaunchAppRequest request)
        {
            LaunchAppResult result = new LaunchAppResult();

            string packageName = null;

            // Two fixed names map to package names. Any other name must already start with "com."
            // or the request fails without launching anything.
            switch (request.ApplicationName)
            {
                case "YouTube":
                    packageName = "com.google.android.youtube.tv";
                    break;
                case "Netflix":
                    packageName = "com.netflix.mediaclient";
                    break;
                default:
                    if (!request.ApplicationName.StartsWith("com."))
                    {
                        result.ErrorCode = ErrorCode.Failed;
                        return result;
                    }
                    packageName = request.ApplicationName;
                    break;
            }

            if (string.IsNullOrEmpty(packageName))
            {
                return result;
            }

            bool success = false;
            // success stays false unless the callback reports true before the check below, in
            // which case the launch counts as failed.
            StartCoroutineAndWait(ValvatroBusiness.Instance.LaunchApp(packageName, res => { success = res; }));
            if (!success)
            {
                result.ErrorCode = ErrorCode.Failed;
            }
            return result;
        }

        [Description("Get Current Playback Information")]
        public PlaybackInformationResult On(PlaybackInformationRequest request)
        {
            PlaybackInformationResult result = new PlaybackInformationResult();
            WebRequestHelper requestHelper = new WebRequestHelper();
            // The raw text of the local status request, made with a timeout argument of 2000, is
            // returned as XmlContent.
            result.XmlContent = requestHelper.GetStringUtf8("http://127.0.0.1/cgi-bin/do?cmd=status", null, null, 2000);
            return result;
        }

        [Description("Get informations about last media playback")]
        public LastMediaResult On(LastMediaRequest request)
        {
            LastMediaResult response = new LastMediaResult();
            // Fails when no played media has been recorded.
            if (LastVideoPlayedInfo.Media == null)
            {
                response.ErrorCode = ErrorCode.Failed;
                return response;
            }

            response.Media = ApiHelper.Convert(LastVideoPlayedInfo.Media);
            return response;
        }

        [Description("Start the playback")]
        public StartVideoResult On(StartVideoRequest request)
        {
            var result = new StartVideoResult();

            MediaResult contextualMediaResult = null;

            IEnumerator getMedia = ValvatroClient.GetMedia(request.MediaId, r => contextualMediaResult = r);
            // This empty loop runs the coroutine to its end so the callback has set
            // contextualMediaResult. Yielded values are ignored rather than waited on.
            while (getMedia.MoveNext())
            {
            }

            if (contextualMediaResult == null || contextualMediaResult.MediaInfo == null)
            {
                result.ErrorCode = ErrorCode.Failed;
                return result;
            }

            string mediaPath = AbstractPathHelper.GetUiPath(contextualMediaResult.MediaInfo.Path);

            // Si une vidéo est déjà lue
            if (StartVideoService.IsVideoAlreadyRunning())
            {
                // If the same path is already playing, the handler reports Exist and leaves it
                // running. A different video is stopped before the new one starts.
                if (StartVideoService.IsSameVideoRunning(mediaPath))
                {
                    result.ErrorCode = ErrorCode.Exist;
                    return result;
                }

                bool success = false;

                //On arrête la lecture
                IEnumerator stopPlayBack = StartVideoService.StopPlayBack(5, res => { success = res; });
                // If stopping fails, the request is aborted before anything new is played.
                while (stopPlayBack.MoveNext())
                {
                }
                if (!success)
                {
                    result.ErrorCode = ErrorCode.Failed;
                    return result;
                }
            }

            using (MountResult folderMountResult = new MountResult())
            {
                string contextualMediaDatabasePath;

                // May return null when the folder is not mounted or the path has an unexpected
                // shape: nothing is played and the request fails.
                contextualMediaDatabasePath = GetContextualMediaPathFromFolder(contextualMediaResult.MediaInfo.Path);
                if (contextualMediaDatabasePath == null)
                {
                    result.ErrorCode = ErrorCode.Failed;
                    return result;
                }


                // Playback is queued here, not run, so ErrorCode.None means the request was
                // accepted rather than that playback has started.
                AddCoroutine(AbstractPlayerHelper.Instance.PlayVideo(new PlayBackOptions(true, true, true), contextualMediaDatabasePath, contextualMediaResult.MediaInfo, null));

                result.ErrorCode = ErrorCode.None;
            }
            return result;
        }

        /// <summary>
        /// Turns a database path into a mounted path. It mounts the folder that owns the path, then
        /// either appends the part after a &lt;...&gt; prefix to the mount point or replaces the
        /// folder's path with it. Backslashes are normalised to slashes. Example:
        /// "&lt;X&gt;\movies\a.mkv" splits into X and "\movies\a.mkv", and with mount "/mnt/share"
        /// this becomes "/mnt/share/movies/a.mkv".
        /// </summary>
        private string GetContextualMediaPathFromFolder(string mediaDatabasePath)
        {
            Folder contextualFolder = AbstractPathHelper.Instance.GetFolderFromDatabasePath(mediaDatabasePath);

            MountResult contextualFolderMount = new MountResult();
            StartCoroutineAndWait(AbstractPathHelper.Instance.GetContextualFolderPath(contextualFolder, result =>
            {
                contextualFolderMount.CopyFrom(result);
            }));

            // Any mount state other than Mounted gives null.
            if (contextualFolderMount.MountErrorCode != MountErrorCode.Mounted)
            {
                return null;
            }

            if (mediaDatabasePath.StartsWith("<"))
            {
                string[] segments = mediaDatabasePath.Split(new char[] { '<', '>' }, StringSplitOptions.RemoveEmptyEntries);

                // Exactly one bracketed segment plus a remainder is accepted. For example, "<a>"
                // alone or "<a><b>c" give null.
                if (segments.Length != 2)
                {
                    return null;
                }

                contextualFolderMount.MountedPath += segments[1];

                contextualFolderMount.MountedPath = contextualFolderMount.MountedPath.Replace("\\", "/");
            }
            else
            {
                // Example: folder path D:\Films with mount point /mnt/f turns D:\Films\a.mkv into
                // /mnt/f/a.mkv once slashes are normalised.
                contextualFolderMount.MountedPath = mediaDatabasePath.Replace(contextualFolder.Path, contextualFolderMount.MountedPath);
                contextualFolderMount.MountedPath = contextualFolderMount.MountedPath.Replace("\\", "/");
            }

            return contextualFolderMount.MountedPath;
        }
    }
}
