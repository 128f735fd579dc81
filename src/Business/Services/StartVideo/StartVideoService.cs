using System;
using System.Collections;
using Assets.Scripts.Helpers;

namespace Assets.Scripts.Business.Services.StartVideo
{
    /// <summary>
    /// Records which media is being displayed or played, for the HTTP API's start requests.
    /// </summary>
    public static class StartVideoService
    {
        /// <summary>
        /// UI path of the media being played; null when nothing plays.
        /// </summary>
        public static string MediaToDisplay { get; private set; }

        public static void SetMedia(string mediaToDisplay)
        {
            MediaToDisplay = mediaToDisplay;
        }

        public static bool IsVideoAlreadyRunning()
        {
            return MediaToDisplay != null;
        }

        public static bool IsSameVideoRunning(string mediaPath)
        {
            return MediaToDisplay == mediaPath;
        }

        /// <summary>
        /// Stops the running playback with the player's back key and reports whether it stopped.
        /// The firmware command returns once the key is handled, so timeoutInSeconds is not waited.
        /// </summary>
        public static IEnumerator StopPlayBack(int timeoutInSeconds, Action<bool> onResult)
        {
            new ValvatroPluginFirmwareBridge().ExecuteCommand("input keyevent BACK");
            SetMedia(null);
            yield return null;

            onResult(!IsVideoAlreadyRunning());
        }
    }
}
