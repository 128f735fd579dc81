/*
 * Provides folder browsing on a desktop machine: fixed root entries, a scan of the local subnet
 * for devices, the disk shares of a device, the folders inside a share or local drive, and
 * credential checks. GetFolders looks at the type of the last entry in the navigation path, runs
 * the matching private coroutine, and forwards whatever that coroutine hands to its callback.
 * Device discovery pings each address, asks each responder for its NetBIOS name, and keeps both
 * the results in _devicesFound and a resume index in _lastSubnetDigitTested, so later calls
 * continue the scan. Credentials stored by TestCredential in User and CryptedPassword are reused
 * when shares are opened and when Folder records are built.
 */
using Assets.Scripts.Business;
using Assets.Scripts.Components.FolderMobile;
using static Assets.Scripts.Framework.ShareCollection;
using Assets.Scripts.Helpers.PathHelpers;
using Valvatro.Api.Common;
using Valvatro.Api.Common.Results;
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Net;
using System.Text;
using UnityEngine;
using Assets.Scripts.Framework;
using Ude;
using System.Xml.Serialization;
using Ude.Core;

namespace Assets.Scripts.Helpers.BrowsingHelpers
{
    public class PCBrowsingHelper : AbstractBrowsingHelper
    {
        /// <summary>
        /// Reports the two fixed roots, share drives and local drives, through the callback
        /// straight away; the coroutine never waits.
        /// </summary>
        public override IEnumerator GetLocalDevices(Action<FoldersResult> onGetDevicesCompleted)
        {
            List<FolderInfo> specialFolders = new List<FolderInfo>();
            specialFolders.Add(FolderInfo.Create(FolderSelectComponent.RvolutionShareDrives, "", FolderInfoType.RvolutionDrive, BrowseStorageMethod.CLOUD));
            specialFolders.Add(FolderInfo.Create(FolderSelectComponent.LocalDrives, "", FolderInfoType.Device, BrowseStorageMethod.CLOUD));

            onGetDevicesCompleted(
                new FoldersResult()
                {
                    ErrorCode = ErrorCode.NoError,
                    Folders = specialFolders.ToArray()
                }
            );

            yield break;
        }

        /// <summary>
        /// Détecte le NetBios d'une machine windows
        /// Envoi un paquet sur 137 pour demander le NetBios
        /// L'optention de la reponse peut prendre du temps
        /// </summary>
        public static bool GetRemoteNetBiosName(string targetAddress, out string nbName, out string nbDomainOrWorkgroupName, int receiveTimeOut = 100, int retries = 1)
        {
            // Windows Service Identifiers http://support.microsoft.com/kb/137984
            byte[] nodeStatusRequest = new byte[] { 0x80, 0x94, 0x00, 0x00, 0x00, 0x01, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x20, 0x43, 0x4b, 0x41, 0x41, 0x41, 0x41, 0x41, 0x41, 0x41, 0x41, 0x41, 0x41, 0x41, 0x41, 0x41, 0x41, 0x41, 0x41, 0x41, 0x41, 0x41, 0x41, 0x41, 0x41, 0x41, 0x41, 0x41, 0x41, 0x41, 0x41, 0x41, 0x41, 0x00, 0x00, 0x21, 0x00, 0x01 };
            string localIp;

            // With the default retries of 1 the request is sent twice: passes run with retries at
            // 1 and then 0, and the decrement to -1 ends the loop. Each pass waits at most
            // receiveTimeOut milliseconds for a reply.
            do
            {
                byte[] bytes = new byte[1024];

                // A new socket is created on each pass and closed at the end of it.
                using Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, receiveTimeOut);

                // Both outputs are reset on every pass, so a failed try leaves them null.
                nbName = null;
                nbDomainOrWorkgroupName = null;

                // A host name is resolved to its IPv4 address; an IP address is taken as it is.
                EndPoint remote = new IPEndPoint(Dns.GetHostAddresses(targetAddress).First(k => k.AddressFamily == AddressFamily.InterNetwork), 137);

                // Binding to any address with port 0 lets the system choose a free local port on
                // which the reply arrives.
                IPEndPoint localpoint = new IPEndPoint(IPAddress.Any, 0);
                socket.Bind(localpoint);

                socket.SendTo(nodeStatusRequest, remote);

                try
                {
                    // A reply shorter than 90 bytes counts as a failed try; 90 is where the second
                    // 15-byte field, read from offset 75, ends.
                    if (socket.ReceiveFrom(bytes, ref remote) >= 90)
                    {
                        //Get Name
                        Encoding enc = new ASCIIEncoding();

                        // Both names are read as 15 ASCII bytes and trimmed of surrounding
                        // whitespace.
                        nbName = enc.GetString(bytes, 57, 15).Trim();
                        nbDomainOrWorkgroupName = enc.GetString(bytes, 75, 15).Trim();

                        return true;
                    }
                }
                catch (SocketException)
                {
                }

                retries--;
            }
            while (retries >= 0);

            // Reached only after every try has failed. The check is a plain string comparison with
            // this host's first IPv4 address, so it only matches when targetAddress was given as
            // that exact address text. The workgroup output stays null in this case.
            localIp = GetCurrentMachineLocalIp();
            if (localIp != null && targetAddress == localIp)
            {
                //dans le cas où on interroge le NetBios de la machine locale elle peut ne pas pouvoir se répondre à elle même
                // si c notre ip alors on prend notre nom
                nbName = Environment.MachineName;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns this host's first IPv4 address as text, or null when it has none or the lookup
        /// throws.
        /// </summary>
        private static string GetCurrentMachineLocalIp()
        {
            try
            {
                return Dns.GetHostAddresses(Dns.GetHostName()).FirstOrDefault(ip => ip.AddressFamily == AddressFamily.InterNetwork)?.ToString();
            }
            catch { }
            return null;
        }

        /// <summary>
        /// On the first call only the local machine is seeded, and nothing is reported until a new
        /// device turns up. Later calls report the cached list first. The scan resumes from
        /// _lastSubnetDigitTested, so a coroutine stopped partway continues on the next call and
        /// tests the last recorded address once more.
        /// </summary>
        public override IEnumerator GetDevices(Action<FolderInfo[]> onGetDevicesCompleted)
        {
            if (!_devicesFound.Any())
            {
                _devicesFound.Add(new FolderInfo() { BrowseStorageMethod = BrowseStorageMethod.CLOUD, FolderInfoType = FolderInfoType.RadioGroup, Name = Environment.MachineName, Path = @"\\" + Environment.MachineName });
            }
            else
            {
                onGetDevicesCompleted?.Invoke(_devicesFound.ToArray());
            }

            // Once address 254 has been recorded the scan is finished, and later calls only report
            // the cache.
            if (_lastSubnetDigitTested == 254)
            {
                yield break;
            }

            string subnet = GetSubnetOfCurrentIPAddress();

            // Addresses are tried one at a time: each ping and its name query complete before the
            // next address starts.
            for (int i = _lastSubnetDigitTested; i <= 254; i++)
            {
                bool isReady = false;
                string ip = subnet + i;
                yield return StartCoroutine(TestPing(ip, (pingSuccess) =>
                {
                    try
                    {
                        if (pingSuccess)
                        {
                            // The name query is synchronous, so with its defaults it can hold this
                            // frame for up to two 100 ms receive timeouts. Its boolean result is
                            // ignored; only the returned name decides whether a device is added.
                            GetRemoteNetBiosName(ip, out string nbName, out string workgroup);

                            // A host that answers the ping but gives no name is skipped.
                            if (string.IsNullOrWhiteSpace(nbName))
                            {
                                return;
                            }

                            // A device already listed under either its name or its address is not
                            // added again.
                            if (_devicesFound.Any(k => k.Name == nbName || k.Name == ip))
                            {
                                return;
                            }

                            FolderInfo folderInfo = new FolderInfo { BrowseStorageMethod = BrowseStorageMethod.CLOUD, FolderInfoType = FolderInfoType.RadioGroup };

                            // Player models are keyed and reached by IP, with the NetBIOS name
                            // used only for display. Other hosts are keyed and reached by name;
                            // for example a host answering NAS01 becomes \\NAS01 with the name
                            // NAS01.
                            if (RvolutionPlayerModels.IsPlayerRvolution(nbName))
                            {
                                folderInfo.Path = @"\\" + ip;
                                folderInfo.Name = ip;
                                folderInfo.DisplayName = nbName;
                                folderInfo.DeviceTypeEnum = DeviceTypeEnum.RvolutionPlayer;
                            }
                            else
                            {
                                folderInfo.Path = @"\\" + nbName;
                                folderInfo.Name = nbName;
                            }

                            _devicesFound.Add(folderInfo);

                            // The full list is reported each time a device is added, not just the
                            // new entry.
                            onGetDevicesCompleted?.Invoke(_devicesFound.ToArray());
                        }
                    }
                    finally
                    {
                        // Set in finally so the wait below ends even when a step in this callback
                        // throws.
                        isReady = true;
                    }
                }));

                yield return new WaitUntil(() => isReady);

                // The index is recorded only after the address is fully handled, which is what
                // lets an interrupted scan resume at this point.
                _lastSubnetDigitTested = i;
            }

        }

        /// <summary>
        /// Reports true only if the ping completes within about 100 ms; a slower host counts as
        /// unreachable. The ping object is destroyed after the result has been delivered.
        /// </summary>
        IEnumerator TestPing(string address, Action<bool> onResult)
        {
            DateTime started = DateTime.Now;
            Ping ping = new Ping(address);
            yield return new WaitUntil(() => ping.isDone || (DateTime.Now - started).TotalMilliseconds > 100);
            onResult?.Invoke(ping.isDone);
            ping.DestroyPing();
        }

        /// <summary>
        /// Returns this host's IPv4 address up to and including its last dot, so a.b.c.d gives
        /// a.b.c. as the prefix for the scan.
        /// </summary>
        private string GetSubnetOfCurrentIPAddress()
        {
            // This fallback prefix is used when no IPv4 address is found.
            string subnet = "192.168.1.";

            // Addresses are sorted by their text in descending order before the first IPv4 one is
            // taken, so when there are several the lexically greatest IPv4 address wins.
            IPAddress localIp = Dns.GetHostEntry(Dns.GetHostName()).AddressList.OrderByDescending(k => k.ToString()).FirstOrDefault(k => k.AddressFamily == AddressFamily.InterNetwork);

            if (localIp != null)
            {
                subnet = localIp.ToString();
                subnet = subnet.Substring(0, subnet.LastIndexOf('.') + 1);
            }

            return subnet;
        }

        /// <summary>
        /// An empty path reports null straight away. A folder type not listed below leaves the
        /// result null, and null is what gets reported.
        /// </summary>
        public override IEnumerator GetFolders(List<FolderInfo> pathList, Action<FoldersResult> onRefreshCompleted)
        {
            FoldersResult resultFolder = null;
            FolderInfo folderInfo = pathList.LastOrDefault();

            if (folderInfo == null)
            {
                onRefreshCompleted(resultFolder);
                yield break;
            }

            switch (folderInfo.FolderInfoType)
            {
                case FolderInfoType.Device:
                    resultFolder = new FoldersResult();
                    resultFolder.Folders = GetDrives();
                    resultFolder.ErrorCode = ErrorCode.NoError;
                    break;
                case FolderInfoType.RvolutionDrive:
                    // Each branch's callback only stores the result. It is reported once, after
                    // the nested coroutine finishes, so a branch that never calls back leads to
                    // null being reported.
                    yield return GetRvolutionShareDevices((result) =>
                    {
                        resultFolder = result;
                    });
                    break;
                case FolderInfoType.ShareGroup:
                    yield return GetFoldersFromSharedFolder(pathList, (r) =>
                    {
                        resultFolder = r;
                    });
                    break;
                case FolderInfoType.RadioGroup:
                    yield return GetSharedFoldersFromDevice(folderInfo, (r) =>
                    {
                        resultFolder = r;
                    });
                    break;
                case FolderInfoType.LabelledPartition:
                case FolderInfoType.Folder:
                    yield return GetFoldersFromFolder(folderInfo, (r) =>
                    {
                        resultFolder = r;
                    });
                    break;
            }

            onRefreshCompleted(resultFolder);
        }

        private IEnumerator GetFoldersFromFolder(FolderInfo path, Action<FoldersResult> onCompleted)
        {
            // Yields one frame before reading the directory.
            yield return null;

            FoldersResult resultFolder = new FoldersResult()
            {
                ErrorCode = ErrorCode.NoError,
                Folders = GetLocalFolders(path.Path)
            };

            onCompleted?.Invoke(resultFolder);
        }

        /// <summary>
        /// Mounts the folder at the end of the path, lists the subfolders of the mount, and
        /// rewrites their paths back onto the share path. Nothing is reported unless the mount
        /// succeeds, and in that case GetFolders reports null.
        /// </summary>
        private IEnumerator GetFoldersFromSharedFolder(List<FolderInfo> pathList, Action<FoldersResult> onCompleted)
        {
            // The MountResult is disposed when the coroutine leaves this block, after any callback
            // has run.
            using (MountResult mountResult = new MountResult())
            {
                var folder = GetFolderFromCurrentPath(pathList);

                yield return AbstractPathHelper.Instance.Mount(folder, result =>
                {
                    mountResult.CopyFrom(result);
                }, true);

                if (mountResult.MountErrorCode == MountErrorCode.Mounted)
                {
                    FoldersResult resultFolder = new FoldersResult()
                    {
                        ErrorCode = ErrorCode.NoError,
                        Folders = GetLocalFolders(mountResult.MountedPath).ToArray()
                    };

                    if (resultFolder.Folders != null)
                    {
                        foreach (var currentFolder in resultFolder.Folders)
                        {
                            // Every occurrence of the mount path is replaced; for example, with
                            // mount path M and share path \\host\share, a subfolder M\Movies
                            // becomes \\host\share\Movies.
                            currentFolder.Path = currentFolder.Path.Replace(mountResult.MountedPath, folder.Path);
                        }
                    }

                    onCompleted?.Invoke(resultFolder);
                }
            }
        }

        /// <summary>
        /// Opens the device with the stored credentials on a worker thread and lists its shares.
        /// Outside cloud mode it then adds the labelled partitions returned by the remote folder
        /// request.
        /// </summary>
        private IEnumerator GetSharedFoldersFromDevice(FolderInfo path, Action<FoldersResult> onCompleted)
        {
            List<FolderInfo> result = new List<FolderInfo>();

            // Stays NeedLogin if the worker throws before the share listing sets it. That turns
            // the whole result into LoginFailed, even when partitions were added afterwards.
            ShareAccess shareAccess = ShareAccess.NeedLogin;

            ThreadedMethod thread = new ThreadedMethod(() =>
            {

                using (var shareAccesser = NetworkShareAccesser.AccessByIpOrHostname(path.Name, User, CryptedPassword))
                {
                    // Player devices are listed using the name exactly as given; other devices go
                    // through the host name conversion and NetBIOS lookup in GetSharedFolders.
                    if(path.DeviceTypeEnum == DeviceTypeEnum.RvolutionPlayer)
                    {
                        result.AddRange(GetRvolutionSharedFolders(shareAccesser.RemoteComputerName, out shareAccess));
                    }
                    else
                    {
                        result.AddRange(GetSharedFolders(shareAccesser.RemoteComputerName, out shareAccess));
                    }
                }
            });


            // The worker thread fills the list, and this coroutine only touches it again once the
            // thread has ended.
            yield return thread.WaitThreadOver();

            BrowsingErrorMessage.PrepareErrorMessageIfNeeded(thread.Exception);

            if (!ValvatroBusiness.Instance.IsRvolutionCloud)
            {
                //appel wcf pour recup les folders depuis le player
                yield return ValvatroClient.GetFolderRequest(path.Path, User, path.Name, path.Workgroup, CryptedPassword,
                    (k) =>
                    {
                        if (k != null && k.Folders != null)
                        {
                            // Only LabelledPartition entries from the reply are kept.
                            result.AddRange(k.Folders.Where(folder => folder.FolderInfoType == FolderInfoType.LabelledPartition));
                        }
                    });
            }

            FoldersResult resultFolder;

            if (shareAccess == ShareAccess.NeedLogin)
            {
                resultFolder = new FoldersResult()
                {
                    ErrorCode = ErrorCode.LoginFailed
                };
            }
            else
            {
                resultFolder = new FoldersResult()
                {
                    ErrorCode = ErrorCode.NoError,
                    Folders = result.ToArray()
                };
            }

            onCompleted?.Invoke(resultFolder);

        }

        public override IEnumerator GetFiles(List<FolderInfo> pathList, string[] extensions, Action<FilesResult> onRefreshCompleted)
        {
            FilesResult filesResult = null;

            FolderInfo folderInfo = pathList.LastOrDefault();
        
            onRefreshCompleted?.Invoke(filesResult);
            yield break;
        }

        protected override IEnumerator GetSmbShares(FolderInfo folderInfo, string username, string password, string workgroup, Action<FolderInfo[]> onResult)
        {
            ShareAccess shareAccess;

            // Lists the device's disk shares synchronously through GetSharedFolders and reports
            // them at once.
            var result = GetSharedFolders(folderInfo.Name, out shareAccess);
           
            onResult?.Invoke(result);
            yield break;
        }

        /// <summary>
        /// Succeeds only if opening the share does not throw. On success the given credentials
        /// become the stored User and CryptedPassword that later share browsing and
        /// GetNetworkFolderInfo use. No work is done when onResult is null.
        /// </summary>
        public override IEnumerator TestCredential(FolderInfo path, string username, string cryptedPassword, Action<bool> onResult)
        {
            if (onResult == null)
            {
                yield break;
            }

            bool result = false;

            ThreadedMethod thread = new ThreadedMethod(() =>
            {
                using (var shareAccesser = NetworkShareAccesser.AccessByIpOrHostname(path.Name, username, cryptedPassword))
                {
                    User = username;
                    CryptedPassword = cryptedPassword;
                    result = true;
                }
            });

            yield return thread.WaitThreadOver();

            BrowsingErrorMessage.PrepareErrorMessageIfNeeded(thread.Exception);

            onResult?.Invoke(result);
        }

        public override string GetNetbiosName() => Environment.MachineName;

        public override string GetLabelIfAny(string path)
        {
            return null;
        }

        /// <summary>
        /// Reduces each drive string to its root with SplitAndTrim and removes duplicates, so
        /// several mount points under one root give a single LabelledPartition. Any exception is
        /// logged and produces an empty array.
        /// </summary>
        private FolderInfo[] GetDrives()
        {
            try
            {
                string[] drives = DirectoryHelper.GetDrives();


                List<string> results = new List<string>();
                for (int i = 0; i < drives.Length; i++)
                {
                    if (drives[i] != null)
                    {
                        results.Add(SplitAndTrim(drives[i]));
                    }
                }

                // Each partition uses the trimmed root as both its name and its path.
                return results.Distinct().Select(k => FolderInfo.Create(k, k, FolderInfoType.LabelledPartition)).ToArray();


            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);
                return new FolderInfo[] { };
            }

        }

        /// <summary>
        /// A bare drive such as C: gets a trailing separator, so it names the root of the drive
        /// rather than the drive's current directory.
        /// </summary>
        private FolderInfo[] GetLocalFolders(string path)
        {
            if (path.EndsWith(":"))
            {
                path += Path.DirectorySeparatorChar;
            }
            return GetFoldersFromUnity(path);
        }

        /// <summary>
        /// Reverse-resolves an address to its host name, or returns null when the lookup throws.
        /// </summary>
        public static string GetHostName(string ipAddress)
        {
            try
            {
                IPHostEntry entry = Dns.GetHostEntry(ipAddress);
                return entry.HostName;
            }
            catch (Exception)
            {

            }

            return null;

        }

        /// <summary>
        /// The status starts as NeedLogin and is overwritten from the listing's status only when a
        /// listing is obtained; with no listing an empty array is returned.
        /// </summary>
        private static FolderInfo[] GetSharedFolders(string computerName, out ShareAccess error)
        {
            const string separator = @"\";
            error = ShareAccess.NeedLogin;

            var pathHelper = new PcPathHelper();
            computerName = pathHelper.ConvertPathWithIpToPathWithHostname(computerName);

            ShareCollection sharedFoldersObtained = ShareCollection.GetShares(computerName);
            // Backslashes are removed before the NetBIOS query, so \\HOST is queried as HOST.
            GetRemoteNetBiosName(computerName.Replace(@"\", ""), out string remoteHostname, out string remoteDomainOrWorkgroupName);

            if (sharedFoldersObtained != null)
            {
                // Only disk shares are kept, and names ending in $ are dropped, which removes
                // hidden shares such as C$ or ADMIN$.
                string[] sharedFolders = sharedFoldersObtained.Cast<Share>().Where(k => k.ShareType == ShareType.DirectoryTree).Where(k => !k.NetName.EndsWith(@"$")).Select(k => k.NetName).ToArray();
                error = sharedFoldersObtained.GetResultat();

                // The UNC host comes from the NetBIOS reply; if that query fails, the name the
                // shares were listed with is used.
                return sharedFolders.Select(folder => FolderInfo.Create(folder, @"\\" + (remoteHostname ?? computerName.Replace(@"\", "")) + separator + folder, FolderInfoType.ShareGroup)).ToArray();
            }

            return new FolderInfo[] { };
        }

        /// <summary>
        /// Applies the same share filtering as GetSharedFolders, but the name given is used
        /// directly for both the listing and the UNC path, with no host name conversion and no
        /// NetBIOS query.
        /// </summary>
        private static FolderInfo[] GetRvolutionSharedFolders(string computerName, out ShareAccess error)
        {
            const string separator = @"\";
            error = ShareAccess.NeedLogin;

            ShareCollection sharedFoldersObtained = ShareCollection.GetShares(computerName);
            if (sharedFoldersObtained != null)
            {
                string[] sharedFolders = sharedFoldersObtained.Cast<Share>().Where(k => k.ShareType == ShareType.DirectoryTree).Where(k => !k.NetName.EndsWith(@"$")).Select(k => k.NetName).ToArray();
                error = sharedFoldersObtained.GetResultat();

                return sharedFolders.Select(folder => FolderInfo.Create(folder, @"\\" + computerName + separator + folder, FolderInfoType.ShareGroup)).ToArray();
            }

            return new FolderInfo[] { };
        }

        /// <summary>
        /// When there are several segments, keeps the text up to the end of the first non-empty
        /// one; a single segment returns the text unchanged. For example /mnt/usb gives /mnt, while
        /// C:\ stays C:\.
        /// </summary>
        private string SplitAndTrim(string text)
        {
            if (text == null)
            {
                return null;
            }
            string[] segments = text.Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries);
            if (segments.Length > 1)
            {
                // The first segment is located ignoring case, so any leading separators stay in
                // the result.
                int indexOf = text.IndexOf(segments[0], StringComparison.InvariantCultureIgnoreCase);
                return text.Substring(0, indexOf + segments[0].Length);
            }
            return text;
        }

        /// <summary>
        /// Exact, case-sensitive match against five fixed model names.
        /// </summary>
        public override bool IsPlayerSharedFolderAvailable(string playerName)
        {
            return new[] { "Zappiti 4K HDR", "Zappiti Player Neo", "Zappiti Player Reference", "Zappiti Player Signature", "R_volution PlayerOne" }.Contains(playerName);
        }

        /// <summary>
        /// Builds a Folder from the stored credentials. Host starts as the device name and is then
        /// replaced by the first path segment, taking the part after its last @. For example
        /// user@nas/share gives host nas, and \\server\share gives server.
        /// </summary>
        public override Folder GetNetworkFolderInfo(string path, FolderType type, FolderInfo folderInfoDevice)
        {
            Folder folder = new Folder()
            {
                Path = path,
                Type = type,
                Host = folderInfoDevice.Name,
                UserName = User,
                UserCryptedPassword = CryptedPassword,
                VolumeLabel = folderInfoDevice.ToString()
            };

            string userHostSplit = folder.Path.Split(new char[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault();
            if (userHostSplit != null)
            {
                string[] pathSplit = userHostSplit.Split(new char[] { '@' }, StringSplitOptions.RemoveEmptyEntries);
                folder.Host = pathSplit.LastOrDefault();
            }

            return folder;
        }

        public override void ReloadVolumeLabels()
        {
            // Nothing to do 
        }
    }
}
