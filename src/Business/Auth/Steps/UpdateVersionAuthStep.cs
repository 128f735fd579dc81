/*
 * Checks that the server version and the Unity client version are compatible, using the server
 * version and the required client version from the IsAlive result in the context. A compatible
 * pair reports no error, and a not-reachable or unknown result reports UnreachableServer. A client
 * that needs updating looks for a suitable newer version, asks before switching release channel
 * and then offers the update. A server that needs updating goes to CheckUpdateServer. The popups
 * report back through callbacks or by writing CurrentConnectError into the stored context, so
 * DoWork keeps the context in a field.
 */
using System;
using System.Collections;
using Assets.Scripts.Business.Results;
using Assets.Scripts.Components;
using Assets.Scripts.Components.Popups;
using Assets.Scripts.Helpers.UpdateHelpers;
using Assets.Scripts.Models.Popups;
using Valvatro.Api.Common;
using Valvatro.Api.Common.Results;
using UnityEngine;

namespace Assets.Scripts.Business.Auth.Steps
{
    public partial class UpdateVersionAuthStep : IAuthStep
    {
        /// <summary>
        /// Set at the start of DoWork and read by every helper and popup callback below, so the
        /// helpers work only after DoWork has run.
        /// </summary>
        AuthSequenceContext _context;
        public IEnumerator DoWork(AuthSequenceContext context)
        {
            _context = context;

            // Ok and NotReachable set the error here; the two update cases leave it to their
            // helpers.
            switch (NetworkAnalyse.IsCompatible(_context.IsAliveInformation.ServerVersion, _context.IsAliveInformation.UnityVersionRequired))
            {
                case Compatibility.Ok:
                    _context.CurrentConnectError = ConnectErrorEnum.None;
                    break;
                case Compatibility.UpdateUnityNeeded:
                    yield return CheckUpdateUnity();
                    break;
                case Compatibility.UpdateServerNeeded:
                    yield return CheckUpdateServer();
                    break;
                case Compatibility.NotReachable:
                default:
                    _context.CurrentConnectError = ConnectErrorEnum.UnreachableServer;
                    break;
            }
        }

        public string GetMessage(AuthSequenceContext context)
        {
            return LocalizationComponent.TranslateText("AuthView.UpdateVersions");
        }

        /// <summary>
        /// Ends with HasToStopSequence once the update has started. It ends with UpdateUnityNeeded
        /// when the user refuses the channel switch or the update does not start. It ends with
        /// UnableToFindUnityVersion when there is no version list or no acceptable version.
        /// </summary>
        private IEnumerator CheckUpdateUnity()
        {
            AvailableVersionResult availableVersionResult = null;
            yield return UpdateHelper.Instance.GetAllVersions(k => availableVersionResult = k);
            if (availableVersionResult == null)
            {
                _context.CurrentConnectError = ConnectErrorEnum.UnableToFindUnityVersion;
                yield break;
            }

            VersionInfo lastVersion = GetAcceptableNewVersion(_context.Configuration.VersionChannel, availableVersionResult, _context.IsAliveInformation);
            if (lastVersion == null)
            {
                _context.CurrentConnectError = ConnectErrorEnum.UnableToFindUnityVersion;
                yield break;
            }

            //Chanel switch
            if (lastVersion.Channel != _context.Configuration.VersionChannel)
            {
                bool useThisVersion = false;
                yield return AskChannelSwitch(lastVersion.Channel, r => useThisVersion = r);
                if (!useThisVersion)
                {
                    _context.CurrentConnectError = ConnectErrorEnum.UpdateUnityNeeded;
                    yield break;
                }

                // The channel is switched before the update is offered, so it has already changed
                // if the update then does not start.
                UpdateHelper.Instance.SetVersionChannel(lastVersion.Channel);
            }

            bool isUpdateStarted = false;
            // isUpdateStarted stays false if the callback never runs, which is treated as a
            // declined update.
            yield return UpdateHelper.Instance.AskUpdateUnity(lastVersion, true, b => isUpdateStarted = b);
            if (!isUpdateStarted)
            {
                _context.CurrentConnectError = ConnectErrorEnum.UpdateUnityNeeded;
            }
            else
            {
                _context.CurrentConnectError = ConnectErrorEnum.HasToStopSequence;
            }
        }

        /// <summary>
        /// Tries channels in increasing enum value, starting at the configured one. The limit is
        /// Stable, or Alpha for admins and for users already on Alpha. A configured channel above
        /// the limit tries none and returns null. From each channel it takes the latest version and
        /// returns the first one that is not older than either the running version or the required
        /// version.
        /// </summary>
        private VersionInfo GetAcceptableNewVersion(VersionChannel channel, AvailableVersionResult availableVersionResult, IsAliveResult isAlive)
        {
            VersionChannel maxVersionChannel = VersionChannel.Stable;
            if (channel == VersionChannel.Alpha || ValvatroBusiness.Instance.IsAdminUser)
                maxVersionChannel = VersionChannel.Alpha;

            while (channel <= maxVersionChannel)
            {
                VersionInfo version = UpdateHelper.Instance.GetLastVersion(channel, availableVersionResult);
                if (version == null)
                {
                    channel++;
                    continue;
                }
                Version serverVersion;
                Version requiredVersion;
                Version currentVersion;
                // Any of the three strings failing to parse skips the channel. The running and
                // required versions stay the same across channels, so a bad one skips every
                // channel and ends in null.
                try
                {
                    serverVersion = new Version(version.Version);
                    currentVersion = new Version(UnityVersion.Version);
                    requiredVersion = new Version(isAlive.UnityVersionRequired);
                }
                catch (Exception)
                {
                    channel++;
                    continue;
                }


                // Example: running 2.1 and required 2.0; a channel whose latest is 2.0.5 is older
                // than 2.1, so the next channel is tried; a latest of 2.2, or exactly 2.1, is
                // returned.
                if (serverVersion < currentVersion || serverVersion < requiredVersion)
                    channel++;
                else
                {
                    return version;
                }
            }
            return null;
        }

        /// <summary>
        /// Shows a yes/no popup for the channel switch and reports the answer through the callback;
        /// the last handler passed to Init also answers false. If the popup cannot be created, the
        /// callback never runs and CurrentConnectError becomes Failed. The caller then sees
        /// useThisVersion still false and replaces that with UpdateUnityNeeded.
        /// </summary>
        private IEnumerator AskChannelSwitch(VersionChannel channel, Action<bool> onAskChannelSwitchCompleted)
        {
            SimpleFlexibleQuestionPopupComponent confirmPop = null;
            yield return Prefabs.Instance.InstanciatePopupComponentWithGrid<SimpleFlexibleQuestionPopupComponent>(
                    "ContextualViews/PopupWindows/OutlinedSimpleFlexibleQuestionPopup",
                    result => confirmPop = result);

            if (confirmPop == null)
            {
                _context.CurrentConnectError = ConnectErrorEnum.Failed;
                yield break;
            }

            confirmPop.Init(new[]
            {
                new SimpleFlexibleQuestionButtonModel
                {
                    AnswerValue = "Button.Yes",
                    DefaultSelected = true,
                    OnSelected = () => onAskChannelSwitchCompleted(true)
                },
                new SimpleFlexibleQuestionButtonModel
                {
                    AnswerValue = "Button.No",
                    OnSelected = () => onAskChannelSwitchCompleted(false)
                }
            }, "Connect.AskChannelSwitch",
                string.Format(LocalizationComponent.TranslateText("Connect.AskChannelSwitchDisclaimer"), channel),
                () => onAskChannelSwitchCompleted(false));
            // Waiting for the close keeps the caller from continuing until an answer has been
            // given.
            yield return confirmPop.WaitForClose();
        }

        /// <summary>
        /// Asks whether to update the server. Yes sets CurrentConnectError to None, while No and
        /// the last handler set UpdateServerNeeded. If the popup cannot be created, the error is
        /// left as it was.
        /// </summary>
        private IEnumerator AskServerUpdate()
        {
            SimpleFlexibleQuestionPopupComponent confirmPop = null;

            yield return Prefabs.Instance.InstanciatePopupComponentWithGrid<SimpleFlexibleQuestionPopupComponent>(
                    "ContextualViews/PopupWindows/OutlinedSimpleFlexibleQuestionPopup",
                    result => confirmPop = result);

            if (confirmPop == null)
                yield break;

            confirmPop.Init(new[]
            {
                new SimpleFlexibleQuestionButtonModel
                {
                    AnswerValue = "Button.Yes",
                    DefaultSelected = true,
                    OnSelected = () =>
                    {
                        _context.CurrentConnectError = ConnectErrorEnum.None;
                    }
                },
                new SimpleFlexibleQuestionButtonModel
                {
                    AnswerValue = "Button.No",
                    OnSelected = () =>
                    {
                        _context.CurrentConnectError = ConnectErrorEnum.UpdateServerNeeded;
                    }
                }
            }, "Connect.AskUpdateServer", "Connect.AskUpdateServerDisclaimer",
                () =>
                {
                    _context.CurrentConnectError = ConnectErrorEnum.UpdateServerNeeded;
                });
            yield return confirmPop.WaitForClose();
        }

        /// <summary>
        /// Asks the server to download its new version, then polls CheckVersion until it answers
        /// with no error and no pending upgrade, and finally reports GoToAutoConnect. A null
        /// download result goes straight to polling. Failed gives UnableToUpdateServer, and
        /// AdminRightsNeeded gives UpdateNeedAdminRights.
        /// </summary>
        private IEnumerator StartServerDownload()
        {
            DownloadVersionResult result = null;
            yield return ValvatroClient.DownloadVersion(r => result = r);
            if (result != null)
            {
                if (result.ErrorCode == ErrorCode.Failed || result.ErrorCode == ErrorCode.AdminRightsNeeded)
                {
                    if (result != null && result.ErrorCode == ErrorCode.AdminRightsNeeded)
                    {
                        _context.CurrentConnectError = ConnectErrorEnum.UpdateNeedAdminRights;
                        yield break;
                    }

                    _context.CurrentConnectError = ConnectErrorEnum.UnableToUpdateServer;
                    yield break;
                }
            }

            CheckVersionResult versionResult = null;
            yield return ValvatroClient.CheckVersion(r => versionResult = r);
            // The loop has no retry limit. The first retry follows the first check at once, and
            // later checks come five seconds apart.
            while (versionResult == null || versionResult.ErrorCode != ErrorCode.NoError || versionResult.CanUpgrade)
            {
                yield return ValvatroClient.CheckVersion(r => versionResult = r);
                yield return new WaitForSeconds(5);
            }

            _context.CurrentConnectError = ConnectErrorEnum.GoToAutoConnect;
        }
    }
}
