/*
 * Windows path helper that locates removable drives by storage id, opens network shares through
 * NetworkShareAccesser and turns database paths into paths the app can read. Mount runs the
 * connection on a ThreadedMethod, retries guest-style accounts with the other basic credential,
 * and hands back a MountResult whose disposal releases the share. GetContextualMediaPathCoroutine
 * repeats mounting while the user accepts the error popups, then maps the database path onto the
 * mounted location.
 */
using Assets.Scripts.Helpers.BrowsingHelpers;
using Valvatro.Api.Common;
using System;
using System.Collections;
using System.IO;
using System.Net;
using UnityEngine;

namespace Assets.Scripts.Helpers.PathHelpers
{
    public class PcPathHelper : AbstractPathHelper
    {
        public override string LookForRemovableDevice(string folderPath, Guid storageId)
        {
            string[] drives = Directory.GetLogicalDrives();

            foreach (string drive in drives)
            {
                // Drive roots come back as "C:\", so folderPath is appended as is; the first drive
                // whose storage id matches wins, otherwise null.
                string mountingPath = drive + folderPath;
                if (storageId == BrowsingHelpers.AbstractBrowsingHelper.Instance.GetStorageId(mountingPath, false))
                {
                    return mountingPath;
                }
            }
            return null;
        }

        public override IEnumerator Mount(Folder folder, Action<MountResult> action, bool tryAlternative = true)
        {
            // With no callback nothing is attempted at all.
            if (action == null)
                yield break;

            NetworkShareAccesser shareAccess = null;

            //try mount with current folder credentials
            ThreadedMethod mountThreadedMethod = new ThreadedMethod(() =>
                {
                    // Mount host path for Windows
                    shareAccess = NetworkShareAccesser.AccessByIpOrHostname(folder.Host, folder.UserName, folder.UserCryptedPassword);
                });

            yield return mountThreadedMethod.WaitThreadOver();
            BrowsingErrorMessage.PrepareErrorMessageIfNeeded(mountThreadedMethod.Exception);

            //if not found and alternative enabled, retry mount with alternative credentials
            if (tryAlternative && shareAccess == null)
                yield return RetryMountWithAlternativeBasicCredentials<NetworkShareAccesser>(folder, k => shareAccess = k);

            // shareAccess stays null when the alternative retry is skipped or also fails, which
            // gives Failed.
            if (shareAccess == null)
                action(new MountResult() { MountErrorCode = MountErrorCode.Failed });
            else
            {
                try
                {
                    // Swaps the host for the name the accesser reports: Path "\\nas\Videos" with
                    // Host "nas" keeps Substring(5), "\Videos", giving "\\" + RemoteComputerName +
                    // "\Videos". With no host the folder path is used unchanged.
                    string mountedPath = folder.Host == null ? folder.Path : "\\\\" + shareAccess.RemoteComputerName + folder.Path.Substring(folder.Host.Length + 2);
                    if (!DirectoryHelper.CheckReadAccess(mountedPath))
                        throw new BrowsingException(BrowsingError.AccessDenied);

                    // OnDispose hands the open share to the result, so disposing the MountResult
                    // releases it.
                    action(new MountResult() { OnDispose = shareAccess.Dispose, MountErrorCode = MountErrorCode.Mounted, MountedPath = mountedPath });
                }
                catch (Exception ex)
                {
                    //disable share access in case of error
                    BrowsingErrorMessage.PrepareErrorMessageIfNeeded(ex);
                    // Releases the share on failure, since no result will own it.
                    if (shareAccess != null)
                        shareAccess.Dispose();
                    action(new MountResult() { MountErrorCode = MountErrorCode.Failed });
                }
            }
        }

        public override IEnumerator GetContextualMediaPathCoroutine(string databasePath, bool retryPopUp, Folder folder, Action<MountResult> action)
        {
            if (folder == null)
            {
                if (action != null)
                    action(null);
                yield break;
            }

            MountResult mountResult;

            //mount folder in a loop until ok or cancelled
            bool redo;
            // Loops only while a popup answer sets redo; a null result, or a code with no popup,
            // ends it.
            do
            {
                redo = false;
                mountResult = null;
                yield return GetContextualFolderPath(folder, result => mountResult = result);

                //if not found, proceed popups
                if (retryPopUp && mountResult != null)
                    switch (mountResult.MountErrorCode)
                    {
                        case MountErrorCode.DriveNotFound:
                            yield return ShowErrorPopUp("MountErrorPopup.DriveNotFound", new string[] { folder.VolumeLabel }, k => redo = k);
                            break;

                        case MountErrorCode.BadHostName:
                        case MountErrorCode.BadSharedFolder:
                        case MountErrorCode.BadCredentials:
                        case MountErrorCode.Failed:
                            yield return ShowErrorPopUp("MountErrorPopup.Failed", new string[] { folder.VolumeLabel }, k => redo = k);
                            break;
                    }
            } 
            while (redo);

            if (mountResult == null || mountResult.MountedPath == null)
            {
                //if all tries failed
                if (action != null)
                    action(null);
            }
            else if (databasePath.StartsWith("<"))
            {
                // Bracketed paths carry a prefix in angle brackets and the rest after it:
                // "<id>\Movies\a.mkv" splits into "id" and "\Movies\a.mkv", and the second part is
                // appended to the mounted path. Any other part count disposes the mount and
                // returns null.
                string[] path = databasePath.Split(new char[] { '<', '>' },
                    StringSplitOptions.RemoveEmptyEntries);
                if (path.Length != 2)
                {
                    mountResult.Dispose();
                    if (action != null)
                        action(null);
                    yield break;
                }

                mountResult.MountedPath += path[1];
                if (action != null)
                    action(mountResult);
            }
            else
            {
                // Replace swaps every occurrence of the folder path: "\\nas\Videos\a.mkv" with
                // mount "\\NAS01\Videos" becomes "\\NAS01\Videos\a.mkv".
                mountResult.MountedPath = databasePath.Replace(folder.Path, mountResult.MountedPath);
                if (action != null)
                    action(mountResult);
            }
        }

        /// <summary>
        /// Normalize a network path whose first part is an IP address to the "\\ip\share\..." form.
        /// </summary>
        /// <param name="path">Path to convert.</param>
        /// <returns>Normalized path.</returns>
        public string ConvertPathWithIpToPathWithHostname(string path)
        {
            // Splits on backslashes only, dropping empty parts, so the leading \\ and any doubled
            // separators vanish and are rebuilt as single ones; a first part that is not an IP
            // address leaves the path unchanged, and no hostname lookup is made.
            var splitedpath = path.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);

            // Seach to know if network path contain ip adress.
            if (splitedpath.Length > 0 && IPAddress.TryParse(splitedpath[0], out var _))
            {
                path = "\\\\" + splitedpath[0];

                if (splitedpath.Length > 1)
                    path += "\\" + string.Join("\\", splitedpath, 1, splitedpath.Length - 1);
            }
            return path;
        }

        protected override IEnumerator RetryMountWithAlternativeBasicCredentials<T>(Folder folder, Action<T> onCompleted)
        {
            BrowsingErrorMessage.ClearErrorMessages();
            // Only folders using guest or no user name get a second try; any other user name ends
            // the retry without calling onCompleted.
            if (folder.UserName != "guest" && folder.UserName != null)
                yield break;

            // The user name is swapped: null tries guest and guest tries null, with the same
            // password.
            ThreadedMethod mountThreadedMethod = new ThreadedMethod(() =>
            {
                // Mount host path for Windows
                NetworkShareAccesser shareAccess = NetworkShareAccesser.AccessByIpOrHostname(folder.Host,
                    folder.UserName == null ? "guest" : null, folder.UserCryptedPassword);

                // onCompleted runs inside the threaded delegate and is skipped if the access call
                // throws; T must accept a NetworkShareAccesser through the cast.
                onCompleted((T)(object)shareAccess);
            });

            yield return mountThreadedMethod.WaitThreadOver();
            BrowsingErrorMessage.PrepareErrorMessageIfNeeded(mountThreadedMethod.Exception);
        }
    }
}
