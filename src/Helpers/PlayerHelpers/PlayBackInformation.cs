/*
 * Carries one playback request. SceneTimers holds an immutable begin and end in seconds, and
 * PlayBackOptions holds the playback switches, all allowed by default and with no scene.
 * PlayBackInformation snapshots the path, media and options at construction and registers its
 * display path with StartVideoService. On Dispose it clears that registration only if it is still
 * the registered one.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Business.Services.StartVideo;
using Assets.Scripts.Helpers.AnalyseHelpers;
using Valvatro.Api.Common;

namespace Assets.Scripts.Helpers.PlayerHelpers
{
    public class SceneTimers
    {
        public int BeginInSeconds { get; private set; }
        public int EndInSeconds { get; private set; }

        public SceneTimers(int beginInSeconds, int endInSeconds)
        {
            BeginInSeconds = beginInSeconds;
            EndInSeconds = endInSeconds;
        }
    }

    public class PlayBackOptions
    {
        public bool DemoTrailerAllowed { get; set; }
        public bool BlurayMenuAllowed { get; set; }
        public bool ResumePlayingAllowed { get; set; }
        public SceneTimers SceneTimers { get; private set; }
        public PlayBackOptions(
            bool demoTrailerAllowed = true,
            bool blurayMenuAllowed = true,
            bool resumePlayingAllowed = true,
            SceneTimers sceneTimers = null
            )
        {
            DemoTrailerAllowed = demoTrailerAllowed;
            BlurayMenuAllowed = blurayMenuAllowed;
            ResumePlayingAllowed = resumePlayingAllowed;
            SceneTimers = sceneTimers;
        }

    }

    public class PlayBackInformation : IDisposable
    {
        public DateTime StartTime { get; private set; }
        public string ContextualPath { get; private set; }
        public string MediaToDisplay { get; private set; }
        public Media CurrentMedia { get; private set; }
        public List<string> DemoTrailersToPlay { get; set; } = new List<string>();
        public bool IsUrl { get { return ContextualPath.StartsWith("http://", StringComparison.InvariantCultureIgnoreCase) || ContextualPath.StartsWith("https://", StringComparison.InvariantCultureIgnoreCase); } }
        /// <summary>
        /// Queries the file system on every read, and an existing directory counts as existing too.
        /// </summary>
        public bool IsFileExist { get { return System.IO.File.Exists(ContextualPath) || System.IO.Directory.Exists(ContextualPath); } }
        public MediaFileType MediaFileType { get; set; }
        public PlayBackOptions PlayBackOptions { get; private set; }
        public bool IsLaunchCanceled { get; set; }

        public PlayBackInformation(string contextualPath, Media media, PlayBackOptions playBackOptions)
        {
            // Both contextualPath and media must be non-null, since each is dereferenced here.
            // Normalize applies Unicode form C, so composed and decomposed accents compare equal.
            ContextualPath = contextualPath.Normalize();
            MediaToDisplay = Helpers.PathHelpers.AbstractPathHelper.GetUiPath(media.Path);
            // Registration happens in the constructor, so creating the object publishes its
            // display path to StartVideoService immediately.
            StartVideoService.SetMedia(MediaToDisplay);
            CurrentMedia = media;
            PlayBackOptions = playBackOptions;
            StartTime = DateTime.UtcNow;
        }

        public void Dispose()
        {
            // The equality check leaves a later playback's registration intact when an older
            // PlayBackInformation is disposed.
            if (StartVideoService.MediaToDisplay == MediaToDisplay) StartVideoService.SetMedia(null);
        }
    }

}
