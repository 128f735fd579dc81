/*
 * Drives the folder workflow against a scene, with the server's data written as a JSON file. That
 * workflow covers adding, typing and removing library folders in the folders manager, the scan
 * offered afterwards, mounting media paths, the network share browsing, and the Blu-ray playlist
 * timing helper. SignIn must run first: it writes collection.json, starts the scene and closes the
 * start tips. Choose then drives any view by selecting a button by its label. A Library folder
 * next to the data path holds the test media, and Dispose deletes it after each test.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using Assets.Scripts.Business;
using Assets.Scripts.Components.FolderMobile;
using Assets.Scripts.Components.FoldersManager;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Applications;
using Assets.Scripts.Helpers.BlurayHelpers;
using Assets.Scripts.Helpers.BrowsingHelpers;
using Assets.Scripts.Helpers.PathHelpers;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Valvatro.Api.Common;
using Xunit;
using Button = UnityEngine.UI.Button;

namespace Valvatro.Tests
{
    public class FoldersTests : SceneFixture
    {
        private const string Key = "11111111-1111-1111-1111-111111111111";

        private string Library
        {
            get { return Path.Combine(Path.GetDirectoryName(DataPath), "Library"); }
        }

        /// <summary>A server with this account and these library folders; the start signs in by itself.</summary>
        private void SignIn(params object[] folders)
        {
            // The server reads its whole state from this file at the start. The folders passed in
            // become the settings' library folders.
            File.WriteAllText(Path.Combine(ServerDataPath, "collection.json"), JsonConvert.SerializeObject(new
            {
                Account = new { Email = "me@home.net", Key },
                Collections = new[] { new { Collection = "c1", Alias = "Films" } },
                Settings = new { Email = "me@home.net", Theme = "Dark", Language = "en-US", InterfaceLanguage = "en-US", Folders = folders }
            }));
            // The same key is given to the server account and to the remembered account, so the
            // start signs in without asking.
            RememberAccount("me@home.net", Key);
            StartScene();
            // Sign-in is finished only when the settings are loaded, the controller exists and a
            // view is active. This can take up to 600 steps.
            Assert.True(RunUntil(() => ValvatroBusiness.Instance.Settings != null && ValvatroController.Instance != null
                                       && NavigationController.Instance.CurrentActiveView != null, 600), Screen());
            // The start's tips (the new menu, then the trial tip for a user with no folders) are closed first.
            foreach (string tip in new[] { "NewMainMenu.Title", "TrialLimitPopup.Title" })
            {
                // Each tip must appear within 100 steps, or the test fails with the screen text.
                Assert.True(RunUntil(() => Screen().Contains(tip), 100), Screen());
                Press("Escape", 5);
            }
            Assert.DoesNotContain("TrialLimitPopup.Title", Screen());
        }

        private static ServerStore Server()
        {
            // Returns the store object itself, so callers read its current folders and media.
            return ServerStore.Run(s => s);
        }

        /// <summary>Selects the entry with this label in the focused view (folder lists are long) and presses Return on it.</summary>
        private void Choose(string label)
        {
            // The button is picked by its Text child's label and given the focus directly, instead
            // of being reached with arrows. The first match wins.
            var button = NavigationController.Instance.CurrentActiveView.GetComponentsInChildren<Button>()
                .FirstOrDefault(k => k.GetComponentInChildren<Text>().text == label);
            Assert.True(button != null, label + " not found in\n" + Screen());
            EventSystem.current.SetSelectedGameObject(button.gameObject);
            Press("Return", 5);
        }

        private FoldersManagerComponent OpenManager()
        {
            ValvatroController.Instance.ShowFoldersManager();
            Assert.True(RunUntil(() => UnityEngine.Object.FindObjectOfType<FoldersManagerComponent>() != null, 50), Screen());
            // A few more frames let the manager build its lists before it is returned.
            EngineHost.RunFrames(3, 0.1f);
            return UnityEngine.Object.FindObjectOfType<FoldersManagerComponent>();
        }

        /// <summary>Walks the picker down the local drives to the folder and selects it.</summary>
        private void PickLocalFolder(string folder)
        {
            Assert.True(RunUntil(() => Screen().Contains("FolderSelect.LocalDrives"), 50), Screen());
            Choose("FolderSelect.LocalDrives");
            Choose("/");
            // The picker is walked from the root one level at a time. For example,
            // "/home/u/Library" chooses "/", then "home", "u" and "Library".
            foreach (string part in folder.Split('/', StringSplitOptions.RemoveEmptyEntries))
            {
                Choose(part);
            }
            Choose("FolderSelect.Select");
        }

        // --- 1. folders manager ---

        [Fact]
        public void ManagerAddsALocalFolderWithItsTypeRemovesItAndOffersTheScan()
        {
            Directory.CreateDirectory(Library);
            File.WriteAllText(Path.Combine(Library, "Alien.avi"), "not really a video");
            SignIn();
            OpenManager();
            Assert.Contains("FoldersManager.Add", Screen());

            Choose("FoldersManager.Add");
            PickLocalFolder(Library);
            Choose("FolderType.TvShow");
            var saved = Assert.Single(Server().Settings.Folders);
            Assert.Equal(Library, saved.Path);
            Assert.Equal(FolderType.TvShow, saved.Type);
            // A local folder is saved with its own path and no storage id.
            Assert.Equal(Guid.Empty, saved.StorageId);
            Assert.Contains(Library + " (FolderType.TvShow)", Screen());

            // The same folder again is a duplicate: it is cleaned away.
            Choose("FoldersManager.Add");
            PickLocalFolder(Library);
            Choose("FolderType.Movie");
            // Still a single saved folder: the duplicate added as a movie folder was dropped.
            Assert.Single(Server().Settings.Folders);

            Choose(Library + " (FolderType.TvShow)");
            Choose("FoldersManager.Remove");
            Assert.Empty(Server().Settings.Folders);
            Assert.DoesNotContain(Library + " (", Screen());

            // Closing after a change offers the scan; the folder needs no mount, so the scan reads it.
            Choose("FoldersManager.Add");
            PickLocalFolder(Library);
            Choose("FolderType.Movie");
            Press("Escape");
            // Escape closes the manager, and only then is the scan offered.
            Assert.Null(UnityEngine.Object.FindObjectOfType<FoldersManagerComponent>());
            Assert.True(RunUntil(() => Screen().Contains("FoldersManager.ScanNow"), 50), Screen());
            Choose("Button.Yes");
            // The scan reads the folder's one file, so the single media found has that file's
            // path.
            Assert.True(RunUntil(() => Server().Medias.Any(), 1200), Screen());
            Assert.Equal(Path.Combine(Library, "Alien.avi"), Server().Medias.Single().Path);
        }

        [Fact]
        public void ManagerRefusesToOpenWhileAScanRunsAndClosingWithoutChangeAsksNothing()
        {
            SignIn();
            ValvatroBusiness.Instance.InternalScan = true;
            ValvatroController.Instance.ShowFoldersManager();
            EngineHost.RunFrames(5, 0.1f);
            // While a scan runs, the manager is refused and a message shows instead.
            Assert.Null(UnityEngine.Object.FindObjectOfType<FoldersManagerComponent>());
            Assert.Contains("Messages.AnotherIdentificationRunning", Screen());

            ValvatroBusiness.Instance.InternalScan = false;
            OpenManager();
            Choose("FoldersManager.Add");
            Assert.True(RunUntil(() => Screen().Contains("FolderSelect.LocalDrives"), 50), Screen());
            Press("Escape");
            Assert.Null(UnityEngine.Object.FindObjectOfType<FolderSelectComponent>());
            // Escape closes only the picker and returns to the manager.
            Assert.Contains("FoldersManager.Add", Screen());
            Choose("Button.Close");
            EngineHost.RunFrames(5, 0.1f);
            Assert.Null(UnityEngine.Object.FindObjectOfType<FoldersManagerComponent>());
            // Nothing changed, so closing the manager offers no scan.
            Assert.DoesNotContain("FoldersManager.ScanNow", Screen());
        }

        // --- 2. mounting ---

        [Fact]
        public void RemovableFolderIsFoundByItsStorageIdAndALocalFolderIsItsOwnPath()
        {
            SignIn();
            Directory.CreateDirectory(Library);
            File.WriteAllText(Path.Combine(Library, "Ronin.mkv"), "video");
            // With true, an id is obtained for Library. The call with false then returns the same
            // id, while the data path, which was never given one, returns Guid.Empty.
            Guid storageId = AbstractBrowsingHelper.Instance.GetStorageId(Library, true);
            Assert.NotEqual(Guid.Empty, storageId);
            Assert.Equal(storageId, AbstractBrowsingHelper.Instance.GetStorageId(Library, false));
            Assert.Equal(Guid.Empty, AbstractBrowsingHelper.Instance.GetStorageId(DataPath, false));

            // The folder is stored in its database path form with the storage id, so a media path
            // of "<id>/Ronin.mkv" can be resolved to it.
            ValvatroBusiness.Instance.Settings.Folders.Add(new Folder { Path = AbstractPathHelper.ConvertAmoviblePathToDatabasePath(Library), StorageId = storageId });
            MountResult removable = null;
            Run(AbstractPathHelper.Instance.GetContextualMediaPathCoroutine("<" + storageId + ">/Ronin.mkv", true, k => removable = k));
            Assert.Equal(MountErrorCode.Mounted, removable.MountErrorCode);
            // The mounted path points at the real file created above.
            Assert.True(File.Exists(removable.MountedPath));

            // A local folder needs no mount: the media path is its own.
            ValvatroBusiness.Instance.Settings.Folders.Add(new Folder { Path = Library });
            string film = Path.Combine(Library, "Ronin.mkv");
            MountResult local = null;
            Run(AbstractPathHelper.Instance.GetContextualMediaPathCoroutine(film, true, k => local = k));
            Assert.Equal(MountErrorCode.Mounted, local.MountErrorCode);
            Assert.Equal(film, local.MountedPath);
        }

        [Fact]
        public void UnreachableShareShowsRetryCancelAndMountsAgainOnRetry()
        {
            SignIn();
            // Share access is the Windows networking API: here it is not there, so the share cannot be reached.
            ValvatroBusiness.Instance.Settings.Folders.Add(new Folder { Path = @"\\127.0.0.1\Videos", Host = "127.0.0.1", VolumeLabel = "Nas" });
            bool over = false;
            // The result starts non-null, so the null asserted at the end proves the callback ran
            // and reported no mount.
            MountResult result = new MountResult();
            // Wrap sets over once the coroutine ends, which lets the test see when the retry loop
            // gives up.
            ValvatroController.Instance.StartCoroutine(Wrap(AbstractPathHelper.Instance.GetContextualMediaPathCoroutine(@"\\127.0.0.1\Videos\a.mkv", true, k => result = k), () => over = true));
            Assert.True(RunUntilReal(() => Screen().Contains("MountErrorPopup.Title")), Screen());
            Choose("Button.Retry");
            Assert.True(RunUntilReal(() => Screen().Contains("MountErrorPopup.Title")), Screen());
            // Retry tries the mount again and shows the popup again, and the coroutine does not
            // end.
            Assert.False(over);
            Choose("Button.Cancel");
            Assert.True(RunUntilReal(() => over));
            Assert.Null(result);
        }

        // --- 3. network branches ---

        [Fact]
        public void MachineRefusingTheShareListAsksForCredentialsAndTestsThem()
        {
            SignIn();
            OpenManager();
            Choose("FoldersManager.Add");
            Assert.True(RunUntil(() => Screen().Contains("FolderSelect.Network"), 50), Screen());
            // The helper reports the machines known so far from its second call on: this machine first.
            Choose("FolderSelect.Network");
            Press("Escape", 2);
            Choose("FolderSelect.Network");
            // This machine only appears on the second listing, so the first one is closed with
            // Escape.
            Choose(Environment.MachineName);
            Assert.True(RunUntilReal(() => Screen().Contains("FolderSelect.User")), Screen());
            // The field takes the focus a frame after it is shown.
            EngineHost.RunFrames(10, 0.1f);
            Press("type bob");
            Press("Return");
            Assert.True(RunUntilReal(() => Screen().Contains("FolderSelect.Password")), Screen());
            Press("type secret");
            Press("Return");
            Assert.True(RunUntilReal(() => Screen().Contains("FolderSelect.CannotOpen")), Screen());
            // The refused credentials leave the server's folders empty.
            Assert.Empty(Server().Settings.Folders);
        }

        [Fact]
        public void PlayersAreKnownByTheirNetbiosNameAndSharePasswordsAreKeptCrypted()
        {
            Assert.True(RvolutionPlayerModels.IsPlayerRvolution("RVOLUTION-4K"));
            Assert.False(RvolutionPlayerModels.IsPlayerRvolution("DESKTOP-42"));
            Assert.False(RvolutionPlayerModels.IsPlayerRvolution(null));
            string crypted = NetworkShareAccesser.CryptPassword("secret");
            Assert.NotEqual("secret", crypted);
            // Encrypting the same password twice gives the same result, and that result differs
            // from the plain text.
            Assert.Equal(crypted, NetworkShareAccesser.CryptPassword("secret"));
        }

        [Fact]
        public void BlurayTimeIsMappedToTheStreamFileOfTheLongestPlaylist()
        {
            string disc = Path.Combine(Library, "Disc");
            Directory.CreateDirectory(Path.Combine(disc, "BDMV", "PLAYLIST"));
            File.WriteAllBytes(Path.Combine(disc, "BDMV", "PLAYLIST", "00000.mpls"), Mpls(("00010", 600)));
            File.WriteAllBytes(Path.Combine(disc, "BDMV", "PLAYLIST", "00001.mpls"), Mpls(("00020", 3000), ("00021", 1000)));
            var helper = new MplsHelper();

            // The longest playlist is 00001, with 3000 + 1000 = 4000 s. At 3100 s its first item
            // (3000 s) has ended, so the time falls 100 s into clip 00021.
            var timer = helper.GetFileAndTimer(disc, 3100);

            Assert.Equal(Path.Combine(disc, "BDMV", "STREAM", "00021.m2ts"), timer.M2tsFileName);
            Assert.Equal(100, timer.RelativeTimerInSeconds);
            // The 4000 s length is rounded up to a whole minute: 66.7 min becomes 67 min, which is
            // 4020 s.
            Assert.Equal(4020, helper.MovieDurationInSecondRoundedToUpperMinute);
            // Library has no BDMV folder of its own (the disc sits one level below), so the result
            // is null.
            Assert.Null(helper.GetFileAndTimer(Library, 10));
        }

        /// <summary>A playlist file with these play items (clip, seconds), from time 0 of each clip.</summary>
        private static byte[] Mpls(params (string Clip, int Seconds)[] items)
        {
            // Header fields and padding are written in fixed sizes, so the play items' positions
            // depend on this exact sequence.
            var data = new System.Collections.Generic.List<byte>();
            data.AddRange(System.Text.Encoding.ASCII.GetBytes("MPLS0200"));
            data.AddRange(BigEndian(20, 4));
            data.AddRange(new byte[8]);
            data.AddRange(BigEndian(0, 4));
            data.AddRange(new byte[2]);
            data.AddRange(BigEndian(items.Length, 2));
            data.AddRange(new byte[2]);
            foreach (var item in items)
            {
                data.AddRange(BigEndian(20, 2));
                data.AddRange(System.Text.Encoding.ASCII.GetBytes(item.Clip + "M2TS"));
                data.AddRange(new byte[3]);
                data.AddRange(BigEndian(0, 4));
                // Each item's end value is its seconds times 45000, and its start value is 0. For
                // example, 3000 s writes 135,000,000.
                data.AddRange(BigEndian(item.Seconds * 45000L, 4));
            }
            return data.ToArray();
        }

        private static byte[] BigEndian(long value, int length)
        {
            // The most significant byte comes first, truncated to length bytes. For example, 20
            // with length 2 gives 00 14, and 135,000,000 with length 4 gives 08 0B EF C0.
            return Enumerable.Range(0, length).Select(i => (byte)(value >> (8 * (length - 1 - i)))).ToArray();
        }

        public override void Dispose()
        {
            base.Dispose();
            // Library sits outside the data path, so it is deleted here after the base cleanup.
            if (Directory.Exists(Library)) Directory.Delete(Library, true);
        }
    }
}
