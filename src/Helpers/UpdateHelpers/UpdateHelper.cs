using System;
using System.Collections;
using System.Linq;
using Assets.Scripts.Business;
using Assets.Scripts.Components;
using Assets.Scripts.Components.Popups;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Popups;
using JsonFx.Json;
using UnityEngine.Networking;

namespace Assets.Scripts.Helpers.UpdateHelpers
{
    /// <summary>
    /// The client self-updater: reads the update feed named by Configuration.UpdateFeedUrl (a JSON
    /// list of VersionInfo) and offers a newer version of the configured channel.
    /// </summary>
    public class UpdateHelper
    {
        private static UpdateHelper _instance;

        public static UpdateHelper Instance
        {
            get { return _instance ?? (_instance = new UpdateHelper()); }
        }

        /// <summary>
        /// Offers the last version of the configured channel when it is newer than this client;
        /// without a feed, or with no newer version, nothing happens.
        /// </summary>
        public IEnumerator CheckUpdateCoroutine()
        {
            AvailableVersionResult availableVersions = null;
            yield return GetAllVersions(r => availableVersions = r);
            if (availableVersions == null)
            {
                yield break;
            }

            VersionInfo lastVersion = GetLastVersion(ValvatroBusiness.Instance.Configuration.VersionChannel, availableVersions);
            Version last;
            Version current;
            if (lastVersion == null
                || !Version.TryParse(lastVersion.Version, out last)
                || !Version.TryParse(UnityVersion.Version, out current)
                || last <= current)
            {
                yield break;
            }

            yield return AskUpdateUnity(lastVersion, false, null);
        }

        /// <summary>
        /// The versions of the feed; null when there is no feed, or it cannot be read.
        /// </summary>
        public IEnumerator GetAllVersions(Action<AvailableVersionResult> onResult)
        {
            string url = ValvatroBusiness.Instance.Configuration.UpdateFeedUrl;
            if (string.IsNullOrEmpty(url))
            {
                onResult(null);
                yield break;
            }

            AvailableVersionResult result = null;
            using (UnityWebRequest request = UnityWebRequest.Get(url))
            {
                yield return request.SendWebRequest();
                if (request.result == UnityWebRequest.Result.Success)
                {
                    try
                    {
                        result = new AvailableVersionResult { Versions = JsonReader.Deserialize<VersionInfo[]>(request.downloadHandler.text) };
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("Unreadable update feed " + url + ": " + e.Message);
                    }
                }
                else
                {
                    Debug.LogError("Update feed " + url + " unreachable: " + request.error);
                }
            }

            onResult(result);
        }

        /// <summary>
        /// The last version the feed lists for the channel, or null.
        /// </summary>
        public VersionInfo GetLastVersion(VersionChannel channel, AvailableVersionResult availableVersions)
        {
            if (availableVersions.Versions == null)
            {
                return null;
            }

            return availableVersions.Versions.LastOrDefault(k => k.Channel == channel);
        }

        public void SetVersionChannel(VersionChannel channel)
        {
            ValvatroBusiness.Instance.Configuration.VersionChannel = channel;
            ValvatroBusiness.Instance.SaveConfiguration();
        }

        /// <summary>
        /// Asks whether to install the version; Yes opens the updater, which downloads and installs
        /// it. onUpdateStarted (may be null) tells whether the update started.
        /// </summary>
        public IEnumerator AskUpdateUnity(VersionInfo version, bool isMandatory, Action<bool> onUpdateStarted)
        {
            SimpleFlexibleQuestionPopupComponent confirmPop = null;
            yield return Prefabs.Instance.InstanciatePopupComponentWithGrid<SimpleFlexibleQuestionPopupComponent>(
                "ContextualViews/PopupWindows/OutlinedSimpleFlexibleQuestionPopup", result => confirmPop = result);

            bool isStarted = false;
            if (confirmPop != null)
            {
                confirmPop.Init(new[]
                {
                    new SimpleFlexibleQuestionButtonModel
                    {
                        AnswerValue = "Button.Yes",
                        DefaultSelected = true,
                        OnSelected = () => isStarted = true
                    },
                    new SimpleFlexibleQuestionButtonModel
                    {
                        AnswerValue = "Button.No"
                    }
                }, "Update.AskUpdate",
                    string.Format(LocalizationComponent.TranslateText(isMandatory ? "Update.AskMandatoryUpdateDisclaimer" : "Update.AskUpdateDisclaimer"), version.Version),
                    null);
                yield return confirmPop.WaitForClose();
            }

            if (isStarted)
            {
                RootController.Instance.InstanciateUpdateController(version, this);
            }

            if (onUpdateStarted != null)
            {
                onUpdateStarted(isStarted);
            }
        }
    }
}
