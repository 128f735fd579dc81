using System;
using System.Collections;
using System.IO;
using Assets.Scripts.Helpers.UpdateHelpers;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Assets.Scripts.Components.Update
{
    /// <summary>
    /// The view that downloads and installs a new version of the application.
    /// </summary>
    public class UpdaterViewComponent : MonoBehaviour
    {
        public Text Message;

        /// <summary>
        /// Downloads the version's installer into the persistent data, opens it and quits, so the
        /// installer can replace the application.
        /// </summary>
        public void StartUpdateDownload(VersionInfo version, UpdateHelper updateHelper)
        {
            StartCoroutine(StartUpdateDownloadCoroutine(version));
        }

        private IEnumerator StartUpdateDownloadCoroutine(VersionInfo version)
        {
            Message.text = string.Format(LocalizationComponent.TranslateText("Update.Downloading"), version.Version);

            string folder = Path.Combine(Application.persistentDataPath, "Update");
            Directory.CreateDirectory(folder);
            string installerPath = Path.Combine(folder, Path.GetFileName(new Uri(version.Url).LocalPath));

            using (UnityWebRequest request = UnityWebRequest.Get(version.Url))
            {
                yield return request.SendWebRequest();
                if (request.result != UnityWebRequest.Result.Success)
                {
                    Message.text = LocalizationComponent.TranslateText("Update.DownloadFailed");
                    yield break;
                }

                File.WriteAllBytes(installerPath, request.downloadHandler.data);
            }

            Message.text = LocalizationComponent.TranslateText("Update.Installing");
            Application.OpenURL(installerPath);
            Application.Quit();
        }
    }
}
