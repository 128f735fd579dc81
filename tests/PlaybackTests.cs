/*
 * End-to-end tests that drive a running scene with key presses, direct controller calls and HTTP
 * requests to the program's request API on loopback. Each test seeds the server store with an
 * account, collection, media, groups or scenes, then signs in so the start reaches a focused home
 * menu. It then plays media and checks three things: the argument lines the player appends to a
 * log in the data path, the text on screen, and the JSON answers of the API. Waiting on HTTP keeps
 * running engine frames, because request handlers may need the main thread to finish. StartWithApi
 * or SignIn must run first, since they set the port every later request uses.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Collections;
using System.IO;
using Assets.Scripts.Business;
using Assets.Scripts.Components.Menu;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Applications;
using Assets.Scripts.Controllers.ToolTips;
using Assets.Scripts.Helpers;
using Assets.Scripts.Helpers.BrowsingHelpers;
using Assets.Scripts.Helpers.PlayerHelpers;
using Valvatro.Api.Common;
using Valvatro.Api.Common.Results;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;
using Button = Valvatro.Api.Common.Button;

namespace Valvatro.Tests
{
    public class PlaybackTests : SceneFixture
    {
        /// <summary>
        /// One client serves every request of every test; only the port in the URL changes between
        /// tests.
        /// </summary>
        private static readonly HttpClient Http = new HttpClient();
        /// <summary>
        /// Zero until StartWithApi or SignIn sets it, so Send must not be called before one of
        /// them.
        /// </summary>
        private int _port;

        /// <summary>Builds the scene with the request API on a free port and lets it start listening.</summary>
        private void StartWithApi(int port = 0)
        {
            StartScene();
            // A nonzero port from the caller is used as given; zero means a free port is picked
            // here.
            _port = port != 0 ? port : FreePort();
            // The port goes into the configuration after the scene starts, and three 0.1 s frames
            // give the service time to read it and begin listening before the first request.
            ValvatroBusiness.Instance.Configuration.ServicePort = _port;
            EngineHost.RunFrames(3, 0.1f);
        }

        private static int FreePort()
        {
            // Binding to port 0 lets the system choose an unused loopback port; reading it and
            // stopping the listener leaves that port free for the scene's API to bind.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>Runs frames while the request is answered (handlers may wait for the main thread).</summary>
        private static T Await<T>(Task<T> task)
        {
            var watch = Stopwatch.StartNew();
            // Polls for at most 20 seconds. Each pass runs one 0.1 s frame and sleeps 2 ms, so a
            // handler that hands work to the main thread can complete.
            while (!task.IsCompleted && watch.Elapsed < TimeSpan.FromSeconds(20))
            {
                EngineHost.RunFrame(0.1f);
                Thread.Sleep(2);
            }
            // On timeout the assertion fails with "no answer" instead of blocking forever on
            // Result.
            Assert.True(task.IsCompleted, "no answer");
            // Result is only read once the task has completed, so it never blocks here; a faulted
            // task throws at this point.
            return task.Result;
        }

        private (HttpStatusCode Status, string Body) Send(HttpMethod method, string name, string body = null)
        {
            var message = new HttpRequestMessage(method, "http://127.0.0.1:" + _port + "/" + name);
            // A null body sends no content, but an empty string still sends an empty JSON content,
            // which the refusal test relies on to get BadRequest.
            if (body != null)
            {
                message.Content = new StringContent(body, Encoding.UTF8, "application/json");
            }
            // Both the send and the body read go through Await, so frames keep running for each.
            var response = Await(Http.SendAsync(message));
            return (response.StatusCode, Await(response.Content.ReadAsStringAsync()));
        }

        private JObject Post(string name, string body = "{}")
        {
            var answer = Send(HttpMethod.Post, name, body);
            // Post is for calls expected to succeed: anything but 200 fails the test. Tests of
            // error statuses call Send directly.
            Assert.Equal(HttpStatusCode.OK, answer.Status);
            return JObject.Parse(answer.Body);
        }

        // --- a signed-in program with a library of its own ---

        private const string Key = "22222222-2222-2222-2222-222222222222";
        /// <summary>
        /// Created by the first AddMovie and registered once as a settings folder; every later
        /// movie of the test goes into the same directory.
        /// </summary>
        private string _library;

        /// <summary>
        /// A server with this account and collection (the configuration holds the key, so the start
        /// signs in by itself), then the home menu.
        /// </summary>
        private void SignIn(bool useIntegratedPlayer = true, int port = 0)
        {
            // The store is seeded before the scene starts, so the automatic sign-in finds the
            // account, the "c1" collection and the settings. The lambda returns 0 only because Run
            // expects a result.
            ServerStore.Run(s =>
            {
                s.Account = new ServerAccount { Email = "me@home.net", Key = Guid.Parse(Key) };
                s.Collections.Add(new CollectionInfo { Collection = "c1", Alias = "Films" });
                s.Settings.Email = "me@home.net";
                // With false, playing a media starts nothing in the player log, as
                // WithoutTheIntegratedPlayerTheBundledPlayerIsNotUsed checks.
                s.Settings.UseIntegratedPlayer = useIntegratedPlayer;
                return 0;
            });
            // The port is chosen before the start because the remembered configuration carries it
            // into the scene.
            _port = port != 0 ? port : FreePort();
            RememberAccount("me@home.net", Key, c =>
            {
                c.UpdateSequenceState(TooltipSequences.NewHomeMenu.ToString(), true);
                c.ServicePort = _port;
            });
            StartScene();
            // Ready means settings are loaded and the last menu holds the selection; on timeout
            // the screen text becomes the failure message.
            Assert.True(RunUntil(() => ValvatroBusiness.Instance.Settings != null && IsFocused(MenuManagerComponent.Instance.LastMenuComponent), 600), Screen());
        }

        /// <summary>The selection is on the menu (it has loaded and taken the focus).</summary>
        private static bool IsFocused(BaseMenuComponent menu)
        {
            // Without a current event system this is null, so the menu counts as not focused.
            var selected = UnityEngine.EventSystems.EventSystem.current?.currentSelectedGameObject;
            return menu != null && selected != null && menu.Contains(selected);
        }

        /// <summary>
        /// A movie of the library folder (a folder of this machine, found by its storage id), with
        /// its file unless told otherwise.
        /// </summary>
        private StoredMedia AddMovie(string title, bool withFile = true)
        {
            if (_library == null)
            {
                // The folder sits beside the data path's directory, e.g. a DataPath of /x/data
                // gives /x/Movies.
                _library = Path.Combine(Path.GetDirectoryName(DataPath), "Movies");
                Directory.CreateDirectory(_library);
                var storageId = AbstractBrowsingHelper.Instance.GetStorageId(_library, true);
                // The path is stored without leading slashes, together with the storage id of the
                // directory.
                ValvatroBusiness.Instance.Settings.Folders.Add(new Folder { Path = _library.TrimStart('/'), StorageId = storageId, Type = FolderType.Movie });
            }
            // With withFile false the media exists on the server but has no file, which the
            // missing-file test needs.
            string file = Path.Combine(_library, title + ".mkv");
            if (withFile)
            {
                File.WriteAllText(file, "video");
            }
            // Assumes the library is the first settings folder, as registered above.
            var folder = ValvatroBusiness.Instance.Settings.Folders[0];
            // The path names the folder by its storage id in angle brackets, so playback resolves
            // it through the matching folder. A runtime of 5400 s is 90 minutes, shown as "1:30"
            // on the synopsis.
            var media = new StoredMedia { Id = Guid.NewGuid(), Title = title, Type = MediaType.Movie, Path = "<" + folder.StorageId + ">/" + title + ".mkv", TechnicalInfo = new TechnicalInfo { Container = "Matroska", Runtime = 5400 } };
            ServerStore.Run(s =>
            {
                s.Medias.Add(media);
                return 0;
            });
            return media;
        }

        private static Button ButtonOf(StoredMedia media)
        {
            // Lets tests call the controller's play methods directly instead of navigating to the
            // media through menus.
            return new Button { Id = media.Id, Type = ButtonType.Movie, Text = media.Title };
        }

        /// <summary>The integrated player's starts, as its stand-in records them.</summary>
        private string[] PlayerStarts()
        {
            // One line per player start, holding its arguments; no log yet means nothing has
            // started, hence the empty array.
            string log = Path.Combine(DataPath, "mpv.log");
            return File.Exists(log) ? File.ReadAllLines(log) : new string[0];
        }

        private bool PlayerStarted(int count)
        {
            // Counts are cumulative within a test, so the n-th start waits for n lines.
            return RunUntilReal(() => PlayerStarts().Length >= count);
        }

        // --- the jobs ---

        [Fact]
        public void PlayAsksTheOptionsThenStartsTheIntegratedPlayerAndRecordsTheMedia()
        {
            SignIn();
            var movie = AddMovie("Alien");

            // Return on the movie of the Movies menu opens its synopsis, whose Return is Play.
            Press("UpArrow");
            // Return on the movie opens its synopsis; its Return then leads to the playback
            // options.
            Press("Return");
            Assert.True(RunUntil(() => Selected() == "Alien"), Screen());
            Press("Return");
            // 1:30 is the 5400 s runtime set in AddMovie.
            Assert.True(RunUntil(() => Screen().Contains("1:30")), Screen());
            Press("Return");
            Assert.True(RunUntil(() => Screen().Contains("Alien.mkv")), Screen());
            // Showing the options with the file name must not start the player yet; only the final
            // Return does.
            Assert.Empty(PlayerStarts());

            Press("Return");

            Assert.True(PlayerStarted(1), Screen());
            // The options come first and the absolute file path comes last on the line.
            Assert.StartsWith("--fs --cache=yes --demuxer-readahead-secs=20 ", PlayerStarts()[0]);
            Assert.EndsWith(Path.Combine(_library, "Alien.mkv"), PlayerStarts()[0]);
            Assert.DoesNotContain("Playback.Play", Screen());
            // The request API reports the played media, with enums given as strings.
            var last = Post("LastMedia");
            // Enums are written by name, as the swagger document declares them.
            Assert.Equal("None", (string)last["ErrorCode"]);
            Assert.Equal(movie.Id, (Guid)last["Media"]["Id"]);
            Assert.Equal("Movie", (string)last["Media"]["Type"]);
            Assert.Equal("Unseen", (string)last["Media"]["SeenState"]);
        }

        [Fact]
        public void PlayOfAMissingFileShowsItsMessageAndStartsNothing()
        {
            SignIn();
            var movie = AddMovie("Gone", withFile: false);

            // The direct call opens the options for the file without going through the synopsis.
            ValvatroController.Instance.PlaySelected(ButtonOf(movie));
            Assert.True(RunUntil(() => Screen().Contains("Gone.mkv")), Screen());
            Press("Return");

            // Nothing starts, and the missing-media message key appears on screen instead.
            Assert.True(RunUntil(() => Screen().Contains("Messages.ErrorMissingMedia")), Screen());
            Assert.Empty(PlayerStarts());
        }

        [Fact]
        public void WithoutTheIntegratedPlayerTheBundledPlayerIsNotUsed()
        {
            SignIn(useIntegratedPlayer: false);
            var movie = AddMovie("Heat");

            ValvatroController.Instance.PlaySelected(ButtonOf(movie));
            Assert.True(RunUntil(() => Screen().Contains("Heat.mkv")), Screen());
            Press("Return", 60);

            Assert.Empty(PlayerStarts());
            // Even without the bundled player, the media is still recorded as the last one played.
            Assert.Equal(movie.Id, LastVideoPlayedInfo.Media.Id);
        }

        [Fact]
        public void GroupPlaylistPlaysTheGroupInOrderAndLoopsWhenSet()
        {
            SignIn();
            var first = AddMovie("First");
            var second = AddMovie("Second");
            var group = Guid.NewGuid();
            ServerStore.Run(s =>
            {
                s.Groups.Add(new StoredGroup { Id = group, Name = "Saga", MediaIds = { first.Id, second.Id } });
                return 0;
            });
            // Looping is set before the playlist starts, so after Second the playlist goes back to
            // First.
            ValvatroBusiness.Instance.Settings.IsGroupPlaylistLooping = true;
            var groupButton = new Button { Id = group, Type = ButtonType.Group, Text = "Saga" };
            // The group's menu is shown first so the playlist starts from it.
            Run(MenuManagerComponent.Instance.ShowMenuCoroutine(groupButton));

            ValvatroController.Instance.PlayGroupPlaylist(groupButton);
            // Three confirmations give three starts: First, Second, then First again through the
            // loop.
            for (int i = 1; i <= 3; i++)
            {
                Assert.True(RunUntil(() => Screen().Contains("Playback.Play")), Screen());
                Press("Return");
                Assert.True(PlayerStarted(i), Screen());
            }

            // The path is the last thing on each line, so the file name taken from the whole line
            // gives the title, e.g. "--fs ... /x/Movies/First.mkv" gives "First".
            var played = PlayerStarts().Select(k => Path.GetFileNameWithoutExtension(k.Trim('"'))).ToArray();
            Assert.Equal(new[] { "First", "Second", "First" }, played);
        }

        [Fact]
        public void RemotePlaybackSendsTheStartRequestToThePlayerWhoseApiPlaysIt()
        {
            // The launcher's address is the player's port 8990: this program's own request API.
            SignIn(port: 8990);
            var movie = AddMovie("Brazil");
            // Remote play with a loopback target sends the start request to port 8990, the port
            // SignIn gave this program's own API, so its own player starts.
            ValvatroBusiness.Instance.PlayType = PlayType.Remote;
            ValvatroRemoteControlClient.Target = "127.0.0.1";

            ValvatroController.Instance.PlaySelected(ButtonOf(movie));
            Assert.True(RunUntilReal(() => Screen().Contains("Brazil.mkv")), Screen());
            Press("Return");
            Assert.True(PlayerStarted(1), Screen());
            Assert.EndsWith(Path.Combine(_library, "Brazil.mkv"), PlayerStarts()[0]);

            // The same media again, once the launcher has had the player's answer and closed: the
            // player answers that it already plays it.
            Assert.True(RunUntilReal(() => ValvatroController.Instance.PopupSection.GetComponentInChildren<Assets.Scripts.Components.Synopsis.SynopsisVideoLauncherComponent>() == null));
            ValvatroController.Instance.PlaySelected(ButtonOf(movie));
            Assert.True(RunUntilReal(() => Screen().Contains("VirtualRemote.VideoAlreadyRunning")), Screen());
        }

        /// <summary>Opens the bar on the selected item and runs the entry.</summary>
        private void RunEntry(string entry)
        {
            Press("Menu");
            // At most 40 presses down the bar. The check after the loop fails with the last
            // selection if the entry was never reached.
            for (int i = 0; i < 40 && Selected() != entry; i++)
            {
                Press("DownArrow", 2);
            }
            Assert.Equal(entry, Selected());
            Press("Return");
        }

        /// <summary>
        /// A movie with a named scene (60 to 90 s) and an unnamed one, its scenes menu opened from
        /// the bar of the movie in its category.
        /// </summary>
        private StoredMedia OpenScenesOfAMovie()
        {
            SignIn();
            var movie = AddMovie("Ronin");
            ServerStore.Run(s =>
            {
                // The category makes the movie reachable through the Action menu, where its bar
                // offers the scenes entry.
                s.Categories.Add(new StoredCategory { Id = Guid.NewGuid(), Name = "Action", MediaIds = { movie.Id } });
                s.FavouriteScenes.Add(new StoredFavouriteScene { Id = Guid.NewGuid(), MediaId = movie.Id, Name = "Chase", StartTimer = 60, EndTimer = 90 });
                // An unnamed scene is listed as an empty slot rather than by name.
                s.FavouriteScenes.Add(new StoredFavouriteScene { Id = Guid.NewGuid(), MediaId = movie.Id, Name = "", StartTimer = 300, EndTimer = 320 });
                return 0;
            });
            Press("UpArrow");
            for (int i = 0; i < 3; i++) Press("RightArrow");
            Press("Return");
            Assert.True(RunUntil(() => Selected() == "Action"), Screen());
            Press("Return");
            Assert.True(RunUntil(() => Selected() == "Ronin"), Screen());
            RunEntry("ContextMenu.FavouriteScenesFromItem");
            Assert.True(RunUntil(() => MenuManagerComponent.Instance.LastMenuComponent is FavouriteScenesMenuComponent && Screen().Contains("Chase")), Screen());
            return movie;
        }

        private static string[] StoredSceneNames()
        {
            // Sorted by start time, so index 0 is Chase at 60 s and index 1 is the unnamed scene
            // at 300 s.
            return ServerStore.Run(s => s.FavouriteScenes.OrderBy(f => f.StartTimer).Select(f => f.Name).ToArray());
        }

        [Fact]
        public void FavouriteScenesMenuListsTheScenesAndReturnPlaysTheSelectedOne()
        {
            var movie = OpenScenesOfAMovie();
            Assert.Contains("> Chase", Screen());
            Assert.Contains("FavouriteScenes.EmptySlot", Screen());

            Press("Return");

            Assert.True(PlayerStarted(1), Screen());
            // The range 60 to 90 s gives --start=60 and --length=31, the end minus the start plus
            // one. The on-screen controller is hidden during a scene.
            Assert.Equal("--fs --cache=yes --demuxer-readahead-secs=20 --script-opts=osc-visibility=never --start=60 --length=31 " + Path.Combine(_library, "Ronin.mkv"), PlayerStarts()[0]);
        }

        [Fact]
        public void FavouriteScenesAreAssociatedRenamedAndDeletedOnTheServerAndInTheMenu()
        {
            OpenScenesOfAMovie();

            // Down moves to the unnamed slot, which then receives the name Ending.
            Press("DownArrow");
            RunEntry("ContextMenu.AssociateFavouriteScene");
            Assert.True(RunUntil(() => Screen().Contains("FavouriteScenes.AssociateTitle") && Screen().Contains("> [")), Screen());
            EngineHost.RunFrames(5, 0.1f);
            Press("type Ending");
            Press("Return");
            Assert.True(RunUntil(() => StoredSceneNames()[1] == "Ending" && Screen().Contains("Ending")), Screen());

            Press("UpArrow");
            RunEntry("ContextMenu.RenameFavouriteScene");
            Assert.True(RunUntil(() => Screen().Contains("FavouriteScenes.RenameTitle") && Screen().Contains("> [")), Screen());
            EngineHost.RunFrames(5, 0.1f);
            // The field starts with the current name, so typing " car" turns "Chase" into "Chase
            // car".
            Press("type  car");
            Press("Return");
            Assert.True(RunUntil(() => StoredSceneNames()[0] == "Chase car" && Screen().Contains("Chase car")), Screen());

            // The selection is still on Chase, so deleting it leaves only Ending.
            RunEntry("ContextMenu.DeleteFavouriteScene");
            Assert.True(RunUntil(() => StoredSceneNames().Length == 1 && !Screen().Contains("Chase")), Screen());
            Assert.Equal(new[] { "Ending" }, StoredSceneNames());
        }

        [Fact]
        public void CreatingAFavouriteScenePlaysTheMovieAndStoresTheRecordedRangeAsAnEmptySlot()
        {
            OpenScenesOfAMovie();

            ValvatroController.Instance.CreateFavouriteScene();
            Assert.True(PlayerStarted(1), Screen());
            // With no recorded range yet, the movie starts at 0 for a length of 1.
            Assert.Contains("--start=0 --length=1", PlayerStarts()[0]);
            Assert.True(RunUntil(() => Screen().Contains("FavouriteScenes.EndRecording")), Screen());
            Press("Return");

            // Ending the recording without a range stores nothing, so the store keeps its two
            // scenes.
            Assert.True(RunUntil(() => Screen().Contains("FavouriteScenes.NoSceneRecorded")), Screen());
            Assert.Equal(2, StoredSceneNames().Length);

            // Again, with the device's recording task writing its range (120 to 185 s) while the movie plays.
            ValvatroController.Instance.CreateFavouriteScene();
            Assert.True(PlayerStarted(2), Screen());
            // The range is written while the movie plays, so ending the recording can read 120 and
            // 185 from this file.
            File.WriteAllLines("/tmp/FavouriteScene.txt", new[] { "120", "185" });
            Assert.True(RunUntil(() => Screen().Contains("FavouriteScenes.EndRecording")), Screen());
            Press("Return");

            // Splitting on the slot key gives three parts when it appears twice: the old unnamed
            // scene and the new one.
            Assert.True(RunUntil(() => Screen().Split("FavouriteScenes.EmptySlot").Length == 3), Screen());
            // Ordered by start, 60, 120 and 300 give Chase, then the new scene, then the old
            // unnamed one.
            Assert.Equal(new[] { "Chase", "", "" }, StoredSceneNames());
            Assert.Equal(185, ServerStore.Run(s => s.FavouriteScenes.Single(f => f.StartTimer == 120).EndTimer));
        }

        [Fact]
        public void PlaybackInformationAnswersTheDeviceStatusIdleThenNamingThePlayedFile()
        {
            SignIn();
            var movie = AddMovie("Solaris");
            // Before any playback the status reports the idle state.
            Assert.Contains("<state>idle</state>", (string)Post("PlaybackInformation")["XmlContent"]);

            ValvatroController.Instance.PlaySelected(ButtonOf(movie));
            Assert.True(RunUntilReal(() => Screen().Contains("Solaris.mkv")), Screen());
            Press("Return");
            Assert.True(PlayerStarted(1), Screen());

            // Once playing, the status names the absolute path of the file.
            Assert.Contains("<file>" + Path.Combine(_library, "Solaris.mkv") + "</file>", (string)Post("PlaybackInformation")["XmlContent"]);
        }

        [Fact]
        public void StartVideoRequestOfAnUnknownMediaOrFolderFails()
        {
            SignIn();

            // An id the server does not know fails at once.
            Assert.Equal("Failed", (string)Post("StartVideo", "{\"MediaId\":\"" + Guid.NewGuid() + "\"}")["ErrorCode"]);
            // A media of no library folder: nothing is mounted, so nothing plays.
            var stray = new StoredMedia { Id = Guid.NewGuid(), Title = "Stray", Type = MediaType.Movie, Path = "<0000>/Stray.mkv" };
            ServerStore.Run(s => { s.Medias.Add(stray); return 0; });
            // Its storage id matches no settings folder, so the request fails.
            Assert.Equal("Failed", (string)Post("StartVideo", "{\"MediaId\":\"" + stray.Id + "\"}")["ErrorCode"]);
            // The frames give any late start time to reach the log before it is checked.
            EngineHost.RunFrames(10, 0.1f);
            Assert.Empty(PlayerStarts());
        }

        [Fact]
        public void TrailerWithNoTrailerFoundShowsItsMessage()
        {
            SignIn();
            var movie = AddMovie("Ran");

            // The movie has no trailer on the server, so the not-found message is expected.
            ValvatroController.Instance.LaunchSelectedTrailer(ButtonOf(movie));

            Assert.True(RunUntil(() => Screen().Contains("Messages.TrailerNotFound")), Screen());
        }

        [Fact]
        public void RequestApiAnswersOnMethodsAsJsonOnLoopback()
        {
            StartWithApi();
            // Clearing the last played info makes LastMedia fail, whatever earlier tests played.
            LastVideoPlayedInfo.Set(null, null);

            Assert.True(Post("IsAlive").ContainsKey("ServerVersion"));
            // Nothing played yet.
            Assert.Equal("Failed", (string)Post("LastMedia")["ErrorCode"]);
            // A name that is no package name fails without starting anything.
            Assert.Equal("Failed", (string)Post("LaunchApp", "{\"ApplicationName\":\"Kodi\"}")["ErrorCode"]);
            // The launch runs as a coroutine on the main thread while the request waits for it.
            Assert.Equal("None", (string)Post("LaunchApp", "{\"ApplicationName\":\"YouTube\"}")["ErrorCode"]);
            // A successful launch leaves a package launch command among the requests recorded by
            // the firmware bridge.
            Assert.Contains(ValvatroPluginFirmwareBridge.Requests, k => k.StartsWith("monkey -p com.google.android.youtube.tv "));
        }

        [Fact]
        public void RequestApiRefusesUnknownNamesAndBodiesThatDoNotParse()
        {
            StartWithApi();

            // An unknown request name gets 404, still with a JSON body whose error code is Failed.
            var unknown = Send(HttpMethod.Post, "Reboot", "{}");
            Assert.Equal(HttpStatusCode.NotFound, unknown.Status);
            Assert.Equal("Failed", (string)JObject.Parse(unknown.Body)["ErrorCode"]);

            // Known names answer only POST; a GET is treated like an unknown name.
            Assert.Equal(HttpStatusCode.NotFound, Send(HttpMethod.Get, "IsAlive").Status);

            var broken = Send(HttpMethod.Post, "LaunchApp", "{ApplicationName:");
            // A body that is not valid JSON gets 400 before any handler runs.
            Assert.Equal(HttpStatusCode.BadRequest, broken.Status);
            // An empty body is also refused, so even calls without arguments need "{}".
            Assert.Equal(HttpStatusCode.BadRequest, Send(HttpMethod.Post, "IsAlive", "").Status);
        }

        [Fact]
        public void SwaggerDescribesEveryOnMethodByItsRequestName()
        {
            StartWithApi();

            var answer = Send(HttpMethod.Get, "swagger");

            Assert.True(answer.Status == HttpStatusCode.OK, answer.Body);
            var document = JObject.Parse(answer.Body);
            // Path names are sorted so the check does not depend on the order in the document.
            var paths = ((JObject)document["paths"]).Properties().Select(k => k.Name).OrderBy(k => k);
            Assert.Equal(new[] { "/IsAlive", "/LastMedia", "/LaunchApp", "/PlaybackInformation", "/StartVideo" }, paths);
            Assert.Equal("Start the playback", (string)document["paths"]["/StartVideo"]["post"]["description"]);
            // The host field carries the loopback address and the port this test chose.
            Assert.Equal("127.0.0.1:" + _port, (string)document["host"]);
            Assert.NotNull(document["definitions"]["StartVideoRequest"]["properties"]["MediaId"]);
        }
    }
}
