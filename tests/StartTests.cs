/*
 * Drives the start scene through simulated key presses and checks the screen text, which shows
 * text keys, with "> " before the selected line. It covers the path from language choice through
 * the connect view and the authentication sequence to the main menu, plus updates, sleep and exit.
 * Each test sets the fake server through ServerStore.Run and the saved configuration through
 * Configure before calling StartScene. Configure saves and then resets the business singleton, so
 * the start reads the stored file as a later launch would. When a test starts twice, it resets
 * EngineHost and ValvatroBusiness in between.
 */
using System;
using System.IO;
using System.Linq;
using Assets.Scripts.Business;
using Assets.Scripts.Business.Pictures;
using Assets.Scripts.Components;
using Assets.Scripts.Components.ClientTasks;
using Assets.Scripts.Components.Auth;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Applications;
using UnityEngine;
using Valvatro.Api.Common.Results;
using Xunit;

namespace Valvatro.Tests
{
    /// <summary>
    /// From the start to the main menu: language, connect view, authentication sequence, versions,
    /// sleep and exit.
    /// </summary>
    public class StartTests : SceneFixture
    {
        /// <summary>
        /// Reads through the current singleton on every access. After ValvatroBusiness.Reset it
        /// therefore returns the new instance's configuration, not one held from before.
        /// </summary>
        private static Configuration Config
        {
            get { return ValvatroBusiness.Instance.Configuration; }
        }

        /// <summary>A configuration as a former start leaves it; the next start reads it.</summary>
        private static void Configure(Action<Configuration> change)
        {
            // A culture already set lets the start skip the language list. The first test, which
            // never calls Configure, still meets that list.
            Config.LastCultureUsed = "en-US";
            change(Config);
            // Saving must come before Reset: the reset drops the live instance, and the next one
            // only sees what was written here.
            ValvatroBusiness.Instance.SaveConfiguration();
            ValvatroBusiness.Reset();
        }

        /// <summary>A known account and, unless none, a saved collection: the start connects by itself.</summary>
        private static void ConfigureKnownAccount(Action<Configuration> change = null)
        {
            // The lambda returns 0 only because Run takes a Func with a result.
            ServerStore.Run(s =>
            {
                s.Account.Email = "me@example.com";
                s.Account.Key = Guid.NewGuid();
                s.Collections.Add(new CollectionInfo { Collection = "c1", Alias = "Films" });
                return 0;
            });
            Configure(c =>
            {
                c.Email = "me@example.com";
                // The known-user entry and AuthKey together let the start sign in without typing.
                c.KnowedUsers["me@example.com"] = "cloud-key";
                c.AuthKey = "server-key";
                // The same id as the server's collection, so the start can open it by itself.
                c.LastCollectionUsed = "c1";
                c.LastCollectionUsedAlias = "Films";
                // Runs after the defaults above, so a caller can override them, e.g. by setting
                // ForceSelectServer.
                change?.Invoke(c);
            });
        }

        /// <summary>
        /// Shorthand for ServerStore.Run. It keeps reads of server state to one line inside
        /// assertions.
        /// </summary>
        private static T Server<T>(Func<ServerStore, T> read)
        {
            return ServerStore.Run(read);
        }

        private bool AtConnectView()
        {
            // Requiring a selected server as well as the label means the view has finished its
            // server check, not just been drawn.
            return Wait(() => Screen().Contains("Connect.Connect") && AuthSequence.Instance != null && AuthSequence.Instance.ConnectComponent.SelectedServer != null);
        }

        /// <summary>
        /// The sequence ended: the main menu is loaded, its first-time tip is closed (Return) and the
        /// auth view is gone.
        /// </summary>
        private bool SequenceDone()
        {
            // Destroyed at the end: the reference is kept, the object is gone.
            Func<bool> done = () => ValvatroController.Instance != null && !ReferenceEquals(ValvatroController.Instance.AuthSequence, null)
                && ValvatroController.Instance.AuthSequence == null;
            // Stops at whichever comes first: the sequence ends or an Ok button shows. If the
            // button came first, it belongs to the main menu's first-time tip, which is checked
            // and closed before waiting again.
            if (Wait(() => done() || Screen().Contains("> Button.Ok")) && !done())
            {
                Assert.Contains("NewMainMenu.Title", Screen());
                Press("Return");
            }

            return Wait(done);
        }

        private static void WriteFeed(string folder, string version, string url)
        {
            // The feed is a one-entry JSON array on the Stable channel, written next to the given
            // folder.
            string feed = Path.Combine(folder, "feed.json");
            // The installer path becomes a file URI through Uri.AbsoluteUri, so a local path is
            // read as a link. The feed path is converted the same way below.
            File.WriteAllText(feed, "[{\"Version\":\"" + version + "\",\"Channel\":\"Stable\",\"Url\":\"" + new Uri(url).AbsoluteUri + "\"}]");
            // Sets the current instance. Called from inside Configure's change, this is the same
            // object that Configure then saves.
            Config.UpdateFeedUrl = new Uri(feed).AbsoluteUri;
        }

        [Fact]
        public void FirstStartAsksTheLanguageOnceAndTheNextStartUsesIt()
        {
            StartScene();
            // With no saved configuration, the language list comes first and the connect view is
            // absent.
            Assert.True(RunUntil(() => Screen().Contains("> English (United States)")), Screen());
            Assert.DoesNotContain("Connect.Connect", Screen());

            // These four keys end with fr-FR chosen, as the assertions below check.
            Press("DownArrow");
            Press("Return");
            Press("UpArrow");
            Press("Return");

            Assert.True(AtConnectView(), Screen());
            // The reset makes the value below come from what was saved, not from the live
            // instance.
            ValvatroBusiness.Reset();
            Assert.Equal("fr-FR", Config.LastCultureUsed);
            Assert.Equal("fr-FR", Assets.Scripts.Framework.LanguageContext.Instance.Culture.Name);

            // Both resets act as a new launch. The stored culture must now skip the language list.
            EngineHost.Reset();
            ValvatroBusiness.Reset();
            StartScene();
            Assert.True(AtConnectView(), Screen());
            Assert.DoesNotContain("English (United States)", Screen());
        }

        [Fact]
        public void NewUserSignsInCreatesTheCollectionAndReachesTheMainMenu()
        {
            // Only the culture is saved, with no known account, so the user must sign in.
            Configure(c => { });
            StartScene();
            Assert.True(AtConnectView(), Screen());
            Assert.Contains("> Connect.ChooseUser", Screen());
            Assert.Contains(" - Connect.ServerOk", Screen());

            // Return opens the user choice, the next Return picks a new user, and the typed
            // address and password are each confirmed with Return.
            Press("Return");
            Assert.Contains("> Connect.NewUser", Screen());
            Press("Return");
            Press("type me@example.com");
            Press("Return");
            Press("type secret");
            Press("Return");

            // The server has no collection for the account: a new one is offered.
            Assert.Contains("me@example.com", Screen());
            Assert.Contains("> Connect.Connect", Screen());
            Assert.Contains("AuthView.NewCollection", Screen());
            // The key saved for the new user must be a GUID string.
            ValvatroBusiness.Reset();
            Assert.True(Guid.TryParse(Config.KnowedUsers["me@example.com"], out _));

            Press("Return");
            Assert.True(SequenceDone(), Screen());
            // The new collection's alias is stored as the same text key the screen shows.
            Assert.Equal(new[] { "AuthView.NewCollection" }, Server(s => s.Collections.Select(c => c.Alias).ToArray()));
            Assert.Equal(Config.LastCollectionUsed, Server(s => s.Collections[0].Collection));
            Assert.Equal("me@example.com", Server(s => s.Account.Email));
            Assert.Equal("AuthView.NewCollection", Config.LastCollectionUsedAlias);
            // Left false, so the next start connects by itself.
            Assert.False(Config.ForceSelectServer);
        }

        [Theory]
        [InlineData(new string[0], "B2")]
        [InlineData(new[] { "Tester" }, "A1,B2")]
        public void CollectionListShowsAllCollectionsOnlyToAdminsAndTesters(string[] roles, string shown)
        {
            ServerStore.Run(s =>
            {
                s.Account.Email = "me@example.com";
                s.Account.RoleNames = roles;
                s.Collections.Add(new CollectionInfo { Collection = "b", Alias = "B2" });
                s.Collections.Add(new CollectionInfo { Collection = "a", Alias = "A1" });
                return 0;
            });
            // The user went back to the login: the saved collection is not connected by itself.
            Configure(c =>
            {
                c.Email = "me@example.com";
                c.KnowedUsers["me@example.com"] = "k";
                // Keeps the start at the connect view although a user is known.
                c.ForceSelectServer = true;
            });
            StartScene();
            Assert.True(AtConnectView(), Screen());
            Assert.True(RunUntil(() => Screen().Contains("> Connect.Connect")), Screen());

            var dropDown = AuthSequence.Instance.ConnectComponent.CollectionDropDown;
            Assert.Equal(shown, string.Join(",", dropDown.Popup.Items.Values));
            // No collection was used yet: the first one is preselected.
            Assert.True(RunUntil(() => Screen().Contains("  " + shown.Split(',')[0] + "\n")), Screen());
            // Two Down keys and Return open the drop-down. Each collection then appears once in
            // the popup and once more on the closed drop-down line, hence the count plus one.
            Press("DownArrow");
            Press("DownArrow");
            Press("Return");
            Assert.Equal(shown.Split(',').Length + 1, Screen().Split('\n').Count(l => l.Contains("A1") || l.Contains("B2")));
        }

        [Fact]
        public void RenameAndDeleteActOnTheServerAndTheList()
        {
            // ForceSelectServer stops the known account from connecting, so the view's rename and
            // delete methods can be called.
            ConfigureKnownAccount(c => c.ForceSelectServer = true);
            Server(s =>
            {
                s.Collections.Add(new CollectionInfo { Collection = "c2", Alias = "Series" });
                return 0;
            });
            StartScene();
            Assert.True(RunUntil(() => Screen().Contains("> Connect.Connect")), Screen());
            var connect = AuthSequence.Instance.ConnectComponent;

            connect.ShowRenameCollectionPopup("c1");
            // The rename popup opens with an empty, selected text field.
            Assert.True(RunUntil(() => Screen().Contains("> [_]")), Screen());
            Press("type Movies");
            Press("Return");
            Assert.Equal("Movies", Server(s => s.Collections.Single(c => c.Collection == "c1").Alias));
            Assert.Contains("Movies", Screen());

            // Called directly, with no confirmation: the server and the drop-down change at once.
            connect.DeleteCollection("c1");
            // Only waits for the redraw. The result is not asserted.
            RunUntil(() => Screen().Contains("Series"));
            Assert.Equal(new[] { "c2" }, Server(s => s.Collections.Select(c => c.Collection).ToArray()));
            Assert.Equal(new[] { "c2" }, connect.CollectionDropDown.Popup.Items.Keys.ToArray());
        }

        [Fact]
        public void DeleteTabOfTheCollectionListAsksByKeysAndYesDeletes()
        {
            ConfigureKnownAccount(c => c.ForceSelectServer = true);
            Server(s =>
            {
                s.Account.RoleNames = new[] { "Admin" };
                s.Collections.Add(new CollectionInfo { Collection = "c2", Alias = "Series" });
                return 0;
            });
            StartScene();
            Assert.True(RunUntil(() => Screen().Contains("> Connect.Connect")), Screen());
            // Local collection folders live under a path derived from the auth key. Only c1's
            // folder must go.
            string user = BusinessPath.GetUserPath(ValvatroBusiness.Instance.AuthKey);
            Directory.CreateDirectory(Path.Combine(user, "c1"));
            Directory.CreateDirectory(Path.Combine(user, "c2"));
            // The collection list, its delete tab, then Films.
            foreach (string key in "DownArrow DownArrow Return DownArrow DownArrow DownArrow DownArrow Return UpArrow UpArrow UpArrow UpArrow Return".Split(' '))
            {
                Press(key);
            }

            // The confirmation keeps the focus, on Cancel.
            Assert.True(RunUntil(() => Selected() == "Button.Cancel"), Screen());
            // Moves from Cancel to the button above it, which confirms the deletion.
            Press("UpArrow");
            Press("Return");
            Assert.True(RunUntil(() => Server(s => s.Collections.Count) == 1), Screen());
            Assert.Equal("c2", Server(s => s.Collections[0].Collection));
            // Only the deleted collection's local folder goes.
            Assert.True(RunUntil(() => !Directory.Exists(Path.Combine(user, "c1"))));
            Assert.True(Directory.Exists(Path.Combine(user, "c2")));
        }

        [Fact]
        public void SavedKeyAndCollectionConnectByThemselves()
        {
            ConfigureKnownAccount();
            // The lambda's value is the assigned array, which satisfies Server's generic result.
            Server(s => s.Account.RoleNames = new[] { "Admin" });
            StartScene();
            Assert.True(SequenceDone(), Screen());
            Assert.DoesNotContain("Connect.Connect", Screen());
            // The Admin role on the server account shows as an admin user once connected.
            Assert.True(ValvatroBusiness.Instance.IsAdminUser);
            // The collection exists on the server: no new one was initialised.
            Assert.Single(Server(s => s.Collections));
            Assert.Equal("c1", ValvatroBusiness.Instance.Collection);
        }

        [Fact]
        public void PosterMissedOfflineIsPreloadedAtTheNextOnlineStart()
        {
            ConfigureKnownAccount(c =>
            {
                // An offline start with a cached collection and key matching the known account.
                c.IsOffline = true;
                c.CacheCollection = "c1";
                c.CacheAuthKey = "server-key";
            });
            StartScene();
            Assert.True(SequenceDone(), Screen());
            Sprite sprite = null;
            // Offline with no picture stored, the sprite stays null. The request is kept in
            // PostersRequestedOffline, which the end of the test checks.
            Run(ValvatroBusiness.Instance.GetSprite("p1", PictureTypeEnum.Background, 40, 20, k => sprite = k, false));
            Assert.Null(sprite);

            // The picture now exists on the server side for the next, online start.
            Directory.CreateDirectory(Path.Combine(ServerDataPath, "Pictures"));
            File.WriteAllText(Path.Combine(ServerDataPath, "Pictures", "p1.jpg"), "picture");
            EngineHost.Reset();
            ValvatroBusiness.Reset();
            // Configure runs after the resets, so it changes the saved configuration loaded by the
            // fresh instance. The offline cache settings stay; only IsOffline flips.
            Configure(c => c.IsOffline = false);
            StartScene();
            Func<PreloadPostersTask> task = () => UnityEngine.Object.FindObjectsOfType<PreloadPostersTask>().FirstOrDefault();
            // The preload task counts exactly one poster, the one missed offline.
            Assert.True(RunUntil(() => task() != null && task().TaskItemModel.ValueMax == 1), Screen());
            // The task is gone once done, and the poster is stored under the Background folder.
            Assert.True(RunUntil(() => task() == null && File.Exists(Path.Combine(DataPath, "Background", "p1.jpg"))), Screen());
            ValvatroBusiness.Reset();
            Assert.Empty(Config.PostersRequestedOffline);
        }

        [Fact]
        public void OfflineStartUsesTheCacheAndDoesNotAskTheServerToConnect()
        {
            // No known account: only the cache can provide the collection and key.
            Configure(c =>
            {
                c.IsOffline = true;
                c.CacheCollection = "cached";
                c.CacheAuthKey = "cached-key";
            });
            StartScene();
            Assert.True(SequenceDone(), Screen());
            Assert.Equal("cached", ValvatroBusiness.Instance.Collection);
            Assert.Equal("cached-key", ValvatroBusiness.Instance.AuthKey);
            // No sign-in and no collection init reached the server.
            Assert.Null(Server(s => s.Account.Email));
            Assert.Empty(Server(s => s.Collections));
        }

        [Fact]
        public void StepErrorShowsItsMessageAndEscapeCancelsBackToTheConnectView()
        {
            // The server needs a newer client and no update feed is set.
            ConfigureKnownAccount();
            // Version 9.0 is above what this client offers, so the step fails at the connect view.
            Server(s => s.UnityVersionRequired = "9.0");
            StartScene();
            Assert.True(AtConnectView(), Screen());
            Assert.Contains("ConnectError.UnableToFindUnityVersion", Screen());
            Assert.Contains(" - Connect.ServerUpdateUnityNeeded", Screen());

            // Connecting again runs the sequence; Escape stops it before the main menu.
            Server(s => s.UnityVersionRequired = "1.0");
            Assert.True(RunUntil(() => Screen().Contains("> Connect.Connect")), Screen());
            Press("Return", 1);
            Press("Escape", 1);
            Assert.True(AtConnectView(), Screen());
            Assert.DoesNotContain("AuthView.", Screen());
            // Many frames later the sequence object still exists: the cancelled run did not
            // continue to the end, which SequenceDone would see as a destroyed object.
            EngineHost.RunFrames(100, 0.1f);
            Assert.NotNull(ValvatroController.Instance.AuthSequence);
        }

        [Theory]
        [InlineData("Return", "1.0", null)]
        [InlineData("DownArrow", "0.9", "ConnectError.UpdateServerNeeded")]
        public void OlderServerIsUpdatedWhenTheUserAgrees(string answer, string serverVersion, string error)
        {
            ConfigureKnownAccount();
            Server(s =>
            {
                s.ServerVersion = "0.9";
                s.AvailableVersion = "1.0";
                return 0;
            });
            StartScene();
            Assert.True(RunUntil(() => Screen().Contains("Connect.AskUpdateServer")), Screen());
            Press(answer);
            // Only the refusal needs a second key, to press the button that Down selected.
            if (answer != "Return")
            {
                Press("Return");
            }

            if (error == null)
            {
                // Downloaded, restarted with the new version: the sequence starts again and ends.
                Assert.True(SequenceDone(), Screen());
            }
            else
            {
                Assert.True(AtConnectView(), Screen());
                Assert.Contains(error, Screen());
            }

            Assert.Equal(serverVersion, Server(s => s.ServerVersion));
        }

        [Fact]
        public void ClientUpdateFromTheFeedIsDownloadedAndTheSequenceStopsQuietly()
        {
            // The installer lies beside the data folder, and the feed points to it as version 2.0.
            string installer = Path.Combine(DataPath, "..", "setup-2.0.exe");
            File.WriteAllText(installer, "installer");
            ConfigureKnownAccount(c => WriteFeed(Path.Combine(DataPath, ".."), "2.0", installer));
            // The server needs 2.0, so refusing at the start does not avoid the update.
            Server(s => s.UnityVersionRequired = "2.0");
            StartScene();

            // The start offers the newer version first: No goes on to the sequence, which needs it.
            Assert.True(Wait(() => Screen().Contains("Update.AskUpdate")), Screen());
            Press("DownArrow");
            Press("Return");
            // The sequence's version step offers the same update again, and Return accepts it.
            Assert.True(Wait(() => Screen().Contains("AuthView.UpdateVersions") && Screen().Contains("Update.AskUpdate")), Screen());
            Press("Return");

            // After download the application asks to quit. The installer is copied under the data
            // folder's Update directory, with no error shown.
            Assert.True(Wait(() => EngineHost.QuitRequested), Screen());
            Assert.Equal("installer", File.ReadAllText(Path.Combine(DataPath, "Update", "setup-2.0.exe")));
            Assert.DoesNotContain("ConnectError", Screen());
            Assert.DoesNotContain("Connect.Connect", Screen());
        }

        [Fact]
        public void UnreadableFeedMeansNoUpdateAndTheStartGoesOn()
        {
            // The feed address cannot be read. The start must treat this as no update rather than
            // an error.
            ConfigureKnownAccount(c => c.UpdateFeedUrl = "http://127.0.0.1:9/versions.json");
            StartScene();
            Assert.True(SequenceDone(), Screen());
            Assert.DoesNotContain("Update.AskUpdate", Screen());
        }

        [Theory]
        [InlineData(false, 600)]
        [InlineData(true, 60)]
        public void IdleSleepsAfterTheTriggerAndAnyKeyWakesAndChecksForUpdates(bool tradeshow, int trigger)
        {
            Configure(c =>
            {
                c.UseTradeshowScreenSaver = tradeshow;
                // The installer file is not written here because the update is refused.
                WriteFeed(Path.Combine(DataPath, ".."), "2.0", Path.Combine(DataPath, "..", "setup-2.0.exe"));
            });
            StartScene();
            Assert.True(Wait(() => Screen().Contains("Update.AskUpdate")), Screen());
            Press("DownArrow");
            Press("Return");
            Assert.True(AtConnectView(), Screen());
            Assert.Equal(trigger, RootController.Instance.SleepTrigger);
            // A key press starts the idle count from now.
            Press("LeftShift");

            // Frames of 10 seconds each: with 600, 58 frames give 580 s, just under the trigger.
            // Five more give 630 s, past it. With 60, it is 40 s and then 90 s.
            EngineHost.RunFrames(trigger / 10 - 2, 10f);
            Assert.False(RootController.Instance.IsSleeping);
            EngineHost.RunFrames(5, 10f);
            Assert.True(RootController.Instance.IsSleeping);
            Assert.DoesNotContain("Connect.Connect", Screen());

            // Any key wakes the screen, restores the connect view and checks the feed again.
            Press("LeftShift");
            Assert.False(RootController.Instance.IsSleeping);
            Assert.Contains("Connect.Connect", Screen());
            Assert.True(Wait(() => Screen().Contains("Update.AskUpdate")), Screen());
        }

        [Fact]
        public void EscapeOnTheMenuWarnsThenQuitsWithinFourSeconds()
        {
            ConfigureKnownAccount();
            // A library folder: no trial tip comes over the menu.
            Server(s =>
            {
                // With a library folder set, the trial tip does not cover the menu.
                s.Settings.Folders.Add(new Valvatro.Api.Common.Folder { Path = DataPath });
                return 0;
            });
            StartScene();
            Assert.True(SequenceDone(), Screen());

            // The first Escape only warns. The second one asks the engine to quit.
            Press("Escape", 5);
            Assert.Contains("Messages.ExitAppli", Screen());
            Assert.False(EngineHost.QuitRequested);
            Press("Escape", 5);
            Assert.True(EngineHost.QuitRequested);
        }
    }
}
