// Stand-in for the player device's firmware plugin: records what it is asked and answers empty.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Assets.Scripts.Helpers
{
    public class ValvatroPluginFirmwareBridge
    {
        /// <summary>Every request made to the firmware, in order.</summary>
        public static readonly List<string> Requests = new List<string>();

        public void SetFileProviderAuthority(string authority)
        {
            Requests.Add("SetFileProviderAuthority " + authority);
        }

        public string GetRemoteModel()
        {
            Requests.Add("GetRemoteModel");
            return string.Empty;
        }

        public string ExecuteCommand(string command)
        {
            Requests.Add(command);
            return string.Empty;
        }

        public void Command(string command)
        {
            Requests.Add(command);
        }

        public void StartRecordingFavouriteScene()
        {
            Requests.Add("StartRecordingFavouriteScene");
        }

        public void StopTask(string taskName)
        {
            Requests.Add("StopTask " + taskName);
        }

        /// <summary>
        /// The range that the device's recording task writes to the file the client empties at each
        /// start: start and end seconds, a line each (nothing is written here, where no device plays).
        /// </summary>
        public string[] GetStartRecordingFavouriteSceneResult()
        {
            Requests.Add("GetStartRecordingFavouriteSceneResult");
            return File.Exists("/tmp/FavouriteScene.txt") ? File.ReadAllLines("/tmp/FavouriteScene.txt") : new string[0];
        }

        public IEnumerator TakeVideoThumbnail(string videoPath, long timerStart, string ffmpegPath, string thumbnailPath, Action<string> onResult)
        {
            Requests.Add("TakeVideoThumbnail " + videoPath + " " + timerStart);
            yield return null;
            if (onResult != null) onResult(string.Empty);
        }
    }
}
