/*
 * Drives the client's Menu-key action bar end to end. Each test seeds the server store, signs in
 * by itself, opens the Movies menu, presses keys and reads the screen text, the selection and the
 * store to check which entries are listed, in what order, and what running them changes. Home,
 * Movies and OpenMovies must run in that order before any bar is opened, because Select and Run
 * act on whatever item holds the focus.
 */
using System;
using System.Linq;
using Assets.Scripts.Business;
using Assets.Scripts.Controllers.Applications;
using Assets.Scripts.Helpers.BrowsingHelpers;
using UnityEngine;
using Valvatro.Api.Common;
using Valvatro.Api.Common.Results;
using Xunit;

namespace Valvatro.Tests
{
    /// <summary>
    /// The crossbar: the Menu key opens it on the selected item; its entries run their jobs through
    /// ValvatroController against the server stand-in.
    /// </summary>
    public class CrossbarTests : SceneFixture
    {
        static readonly Guid Alien = new Guid("30000000-0000-0000-0000-000000000001");
        static readonly Guid Brazil = new Guid("30000000-0000-0000-0000-000000000002");
        static readonly Guid Casablanca = new Guid("30000000-0000-0000-0000-000000000003");

        /// <summary>
        /// A known account with a collection of two movies: the start signs in by itself and the
        /// home menu shows.
        /// </summary>
        void Home(Action<ServerStore> collection = null)
        {
            // The store is seeded inside ServerStore.Run, which needs a result, hence the dummy 0.
            // The caller's callback runs after the defaults, so it can add to them or override
            // them.
            ServerStore.Run(s =>
            {
                s.Account.Email = "me@example.com";
                s.Account.Key = Guid.NewGuid();
                s.Collections.Add(new CollectionInfo { Collection = "c1", Alias = "Films" });
                s.Medias.Add(Media(Alien, "Alien", SeenState.Unseen));
                s.Medias.Add(Media(Brazil, "Brazil", SeenState.Seen));
                s.ShowcasedModuleId = StoredModule.MoviesMenuId;
                collection?.Invoke(s);
                return 0;
            });
            // The remembered account must match the store's email before the start, so that
            // StartSignedIn signs in without showing the login.
            RememberAccount("me@example.com", "server-key");
            StartSignedIn();
        }

        /// <summary>
        /// Every seeded item is a movie allowed for children, with a path built from its title,
        /// e.g. "/m/Alien.mkv", and technical info whose container name shows up on the synopsis.
        /// </summary>
        static StoredMedia Media(Guid id, string title, SeenState seen)
        {
            return new StoredMedia
            {
                Id = id, Title = title, Type = MediaType.Movie, Path = "/m/" + title + ".mkv", SeenState = seen, AllowedForChildren = true,
                TechnicalInfo = new TechnicalInfo { Container = "Matroska", Runtime = 8520 }
            };
        }

        /// <summary>The home with its trial notice closed, then the Movies menu opened.</summary>
        void Movies(Action<ServerStore> collection = null)
        {
            Home(collection);
            OpenMovies();
        }

        /// <summary>
        /// The trial notice may not appear at all: RunUntil gives it 40 steps, and if it never
        /// shows, nothing is closed. Up then Return opens the showcased Movies menu. The helper
        /// only returns once the first movie holds the focus.
        /// </summary>
        void OpenMovies()
        {
            // The trial notice shows 3 s after the sign-in step.
            if (RunUntil(() => Screen().Contains("TrialLimitPopup.Title"), 40))
            {
                Press("Return");
            }
            Press("UpArrow");
            Press("Return");
            Assert.True(RunUntil(() => Selected() == "Alien"), Screen());
        }

        /// <summary>Opens the bar on the selected item and moves down to the entry.</summary>
        void Select(string entry)
        {
            Press("Menu");
            // At most 80 steps downward. If the entry is never reached, the assert below fails and
            // shows the label that is selected.
            for (int i = 0; i < 80 && Selected() != entry; i++)
            {
                Press("DownArrow", 2);
            }
            Assert.Equal(entry, Selected());
        }

        /// <summary>Runs an entry of the bar opened on the selected item.</summary>
        void Run(string entry)
        {
            Select(entry);
            Press("Return");
        }

        /// <summary>
        /// Reads the item as the server store holds it now, or null once it has been deleted.
        /// </summary>
        static StoredMedia Stored(Guid id)
        {
            return ServerStore.Run(s => s.Medias.FirstOrDefault(m => m.Id == id));
        }

        /// <summary>
        /// A bar line matches either bare or with the "&gt; " prefix of the selected line. Trimming
        /// ignores indentation, and -1 means the line is absent. For example, "  &gt;
        /// ContextMenu.Play" matches "ContextMenu.Play".
        /// </summary>
        static int IndexOf(string screen, string line)
        {
            return Array.FindIndex(screen.Split('\n'), k => k.Trim() == line || k.Trim() == "> " + line);
        }

        [Fact]
        public void MenuKeyListsTheItemsEntriesInRegistryOrderReturnRunsOneEscapeCloses()
        {
            Movies();
            Press("Menu");
            string bar = Screen();
            Assert.Equal("ContextMenu.Play", Selected());
            // A movie of a menu: its own actions, the menu's, then the application's.
            string[] order = { "ContextMenu.Play", "ContextMenu.Seen", "ContextMenu.UnSeen", "ContextMenu.OnGoing", "ContextMenu.Delete",
                "Sort.ByPosition", "[x] SortFilter.Ongoing", "CrossBar.Settings", "ContextMenu.About", "CrossBar.Disconnect" };
            // Every entry must be present, with a non-negative index, and the indexes must already
            // be ascending, so both a missing entry and a swapped pair fail.
            int[] at = order.Select(k => IndexOf(bar, k)).ToArray();
            Assert.True(at.All(k => k >= 0) && at.SequenceEqual(at.OrderBy(k => k)), bar);
            // Entries of other contexts (a media of a search, a category, a favourite scene) and the
            // entries that are never shown are not listed.
            foreach (string hidden in new[] { "ContextMenu.Edit", "CustomCategory.DeleteCategory", "ContextMenu.PlayFavouriteScene",
                "CrossBar.ContactSupport", "CrossBar.Search", "CrossBar.NotificationsCenter", "CrossBar.OfflineMode" })
            {
                // A negative index means the label is absent from every line of the bar.
                Assert.True(IndexOf(bar, hidden) < 0, hidden);
            }

            Press("Escape");
            Assert.Equal("Alien", Selected());
            Assert.DoesNotContain("ContextMenu.Play", Screen());
            // The Menu key closes the bar too.
            Press("Menu");
            // The first Menu opens the bar and the second closes it, which leaves the focus on the
            // same movie.
            Press("Menu");
            Assert.Equal("Alien", Selected());

            Run("ContextMenu.Seen");
            // Running an entry closes the bar, and the change reaches the server asynchronously,
            // so the store is polled.
            Assert.True(RunUntil(() => Stored(Alien).SeenState == SeenState.Seen));
            Assert.DoesNotContain("ContextMenu.Play", Screen());
        }

        [Fact]
        public void MenuKeyOnAViewWithoutContextOpensNothing()
        {
            Home();
            // The trial notice's Close button holds the focus and has no context, so the Menu key
            // must leave both the selection and the screen unchanged.
            Assert.Contains("> Button.Close", Screen());
            Press("Menu");
            Assert.Equal("Button.Close", Selected());
            Assert.DoesNotContain("ContextMenu.Play", Screen());
        }

        [Fact]
        public void MenuKeyOnALetterOpensNothing()
        {
            Movies();
            // Left moves the focus from the media to the menu's letter column, whose first letter
            // is A.
            Press("LeftArrow");
            Assert.Equal("A", Selected());
            Press("Menu");
            Assert.Equal("A", Selected());
        }

        [Fact]
        public void TasksAndErrorsEntriesShowTheirCountsOrTheirLabels()
        {
            Movies(s => s.ScasErrors.Add(new MediaScas { Id = Guid.NewGuid() }));
            Press("Menu");
            // With no server tasks, the tasks entry shows its label. The single seeded error shows
            // as the count line "1".
            Assert.True(IndexOf(Screen(), "CrossBar.NoTasks") >= 0 && IndexOf(Screen(), "1") >= 0, Screen());
            Press("Escape");
            // The pending state poll is cancelled and a new one is scheduled with no delay, so the
            // two added tasks are read at once instead of at the next poll.
            ValvatroController.Instance.CancelInvoke("GetApplicationState");
            ServerStore.Run(s => { s.Tasks.Add(new TaskInfo { Id = "SCAS" }); s.Tasks.Add(new TaskInfo { Id = "Rescrap" }); return 0; });
            ValvatroController.Instance.Invoke("GetApplicationState", 0);
            Assert.True(RunUntil(() => ValvatroController.Instance.CurrentState.TaskCount == 2));
            Press("Menu");
            Assert.True(IndexOf(Screen(), "2") >= 0 && IndexOf(Screen(), "CrossBar.NoTasks") < 0, Screen());
            // A scan of the client's own counts with the server's tasks.
            Press("Escape");
            Select("CrossBar.SCRAP");
            Press("Return", 5);
            Press("Escape", 2);
            Press("Menu");
            // Two server tasks plus the client's own scan make 3.
            Assert.True(IndexOf(Screen(), "3") >= 0, Screen());
        }

        [Fact]
        public void EscapeOnTheTaskListGivesTheFocusBackAndTheScanGoesOn()
        {
            Movies();
            Select("CrossBar.SCRAP");
            Press("Return", 5);
            // Starting the scan shows the task list with its Cancel button focused.
            Assert.Equal("Button.Cancel", Selected());
            Press("Escape", 2);
            Assert.Equal("Alien", Selected());
            Press("DownArrow", 2);
            Assert.Equal("Brazil", Selected());
            // One client task is still counted after the list is closed, so Escape only hid the
            // list, and the scan went on.
            Assert.Equal(1, Assets.Scripts.Controllers.ClientTasksController.Instance.Count);
            // The Escapes stayed with the list and the menu, and never reached the application's
            // exit prompt.
            Assert.DoesNotContain("Messages.ExitAppli", Screen());
        }

        [Fact]
        public void FilterToggleShowsItsStateAndFlipsTheMenusFilter()
        {
            Movies(s => s.Medias.Add(Media(Casablanca, "Casablanca", SeenState.Partial)));
            // Casablanca is partly seen, so it is listed while the Ongoing filter is on ([x]).
            Assert.Contains("Casablanca", Screen());
            Select("[x] SortFilter.Ongoing");
            Press("Return");
            // The toggle flips in place and the bar stays open.
            Assert.Equal("[ ] SortFilter.Ongoing", Selected());
            Assert.DoesNotContain("Casablanca", Screen());
            // The menu's disabled filters are saved on the server under the menu's key, so the
            // store is polled until "Ongoing" appears among them.
            Assert.True(RunUntil(() => ServerStore.Run(s => s.MenusSortAndFilters.TryGetValue("MoviesCollectionMenu", out var f) && f.DisabledFilters.Contains("Ongoing"))));
            // Back on the redrawn menu's letters: right goes to their media.
            Press("Escape");
            Press("RightArrow");
            // The toggle still reads [ ] after the redraw, so the new filter state is kept.
            Select("[ ] SortFilter.Ongoing");
        }

        [Fact]
        public void VisibilityFollowsTrialRolesParentalStateAndOffline()
        {
            // A parental code on the server is what makes the bar offer child mode.
            Movies(s => s.Settings.ParentalControlCode = "1234");
            Press("Menu");
            string bar = Screen();
            Assert.Contains("ContextMenu.ShowSubscription", bar);
            Assert.Contains("CrossBar.EnableChildMode", bar);
            Assert.DoesNotContain("CrossBar.DisableChildMode", bar);
            // Only admins and testers may swap the collection.
            Assert.DoesNotContain("CrossBar.SwapCollection", bar);
            Press("Escape");

            // These flags are changed on the live instance without a restart, and the next bar
            // reflects them. This shows that the bar computes its entries each time it opens.
            ValvatroBusiness.Instance.IsCurrentUserInTrialMode = false;
            ValvatroBusiness.Instance.RoleNames = new[] { "Tester" };
            Press("Menu");
            bar = Screen();
            Assert.DoesNotContain("ContextMenu.ShowSubscription", bar);
            Assert.Contains("CrossBar.SwapCollection", bar);
            // The testing role also brings the Scrap entry.
            Assert.True(IndexOf(bar, "ContextMenu.Scrap") >= 0, bar);
            Press("Escape");

            // The full read-only mode hides the entries that change the item.
            ValvatroBusiness.Instance.CurrentBehaviour = ValvatroBehaviourModeEnum.FullReadOnly;
            Press("Menu");
            bar = Screen();
            foreach (string hidden in new[] { "ContextMenu.Seen", "ContextMenu.UnSeen", "ContextMenu.OnGoing", "ContextMenu.Scrap" })
            {
                Assert.True(IndexOf(bar, hidden) < 0, hidden);
            }
            // Play does not change the item, so it stays in read-only mode.
            Assert.True(IndexOf(bar, "ContextMenu.Play") >= 0, bar);
            Press("Escape");

            // Offline hides entries that need the server, while the rest stay usable.
            ValvatroBusiness.Instance.Configuration.IsOffline = true;
            Press("Menu");
            bar = Screen();
            foreach (string hidden in new[] { "ContextMenu.Seen", "ContextMenu.Delete", "CrossBar.Settings", "CrossBar.SwapCollection" })
            {
                Assert.True(IndexOf(bar, hidden) < 0, hidden);
            }
            foreach (string shown in new[] { "ContextMenu.Play", "ContextMenu.About", "CrossBar.NasStats", "CrossBar.Disconnect", "CrossBar.EnableChildMode" })
            {
                Assert.True(IndexOf(bar, shown) >= 0, shown);
            }
        }

        [Fact]
        public void ItemEntriesChangeTheSelectedItemOnTheServer()
        {
            // With a parental code already set, the allow toggle changes the flag directly and
            // asks for no code.
            Movies(s => s.Settings.ParentalControlCode = "1234");
            Run("ContextMenu.OnGoing");
            // OnGoing marks the item partly seen.
            Assert.True(RunUntil(() => Stored(Alien).SeenState == SeenState.Partial));

            Press("DownArrow");
            Assert.Equal("Brazil", Selected());
            Run("ContextMenu.UnSeen");
            Assert.True(RunUntil(() => Stored(Brazil).SeenState == SeenState.Unseen));

            Select("[x] CrossBar.AllowMovieForChildren");
            Press("Return");
            Assert.True(RunUntil(() => !Stored(Brazil).AllowedForChildren));
            // The restriction is confirmed by a message that must be closed before the bar can be
            // used again.
            Assert.True(RunUntil(() => Screen().Contains("ParentalControl.ElementHasBeenRestricted")), Screen());
            Press("Escape");
            // The menu's button took the server's new flag.
            Press("DownArrow");
            Press("DownArrow");
            Press("DownArrow");
            // Reopening the bar on the item must show the toggle unchecked, which is the value the
            // server now holds.
            Select("[ ] CrossBar.AllowMovieForChildren");
        }

        [Fact]
        public void CodeSetUpByTheAllowEntryIsStoredOnTheServerAndOffersChildModeAfterARestart()
        {
            Movies();
            Run("[x] CrossBar.AllowMovieForChildren");
            // With no parental code stored, the allow toggle first asks for one.
            Assert.True(RunUntil(() => Screen().Contains("ParentalControl.SetupParentalCode")), Screen());
            Press("type 4321");
            // One step both stores the typed code on the server and restricts the item.
            Assert.True(RunUntil(() => !Stored(Alien).AllowedForChildren && ServerStore.Run(s => s.Settings.ParentalControlCode) == "4321"), Screen());

            // After a restart the code comes from the server: child mode is offered.
            EngineHost.Reset();
            // Both the engine and the business state are cleared, so the only source of the code
            // after the restart is the server.
            ValvatroBusiness.Reset();
            StartSignedIn();
            OpenMovies();
            Select("CrossBar.EnableChildMode");
        }

        [Fact]
        public void AnimatedBackgroundToggleOfASynopsisIsStoredOnTheServer()
        {
            Movies();
            Press("Return");
            // Return opens the selected movie's synopsis, recognised by its technical info.
            Assert.True(RunUntil(() => Screen().Contains("Matroska")), Screen());
            Run("[ ] ContextMenu.ToggleIsAnimatedBackgroundEnabled");
            Assert.True(RunUntil(() => Stored(Alien).IsAnimatedBackgroundEnabled));
        }

        [Fact]
        public void DeleteAsksEntryOnlyOrEntryAndFileAndDeletesTheFileFromTheLibraryFolder()
        {
            // Real files are created under the test data path so the delete can be checked on
            // disk.
            string folder = System.IO.Path.Combine(DataPath, "library");
            System.IO.Directory.CreateDirectory(folder);
            string alien = System.IO.Path.Combine(folder, "Alien.mkv");
            string brazil = System.IO.Path.Combine(folder, "Brazil.mkv");
            System.IO.File.WriteAllText(alien, "a");
            System.IO.File.WriteAllText(brazil, "b");
            Movies();
            // The library folder of this machine, found by its storage id.
            var storageId = AbstractBrowsingHelper.Instance.GetStorageId(folder, true);
            // The folder's storage id ties it to this machine, so media paths that start with
            // "<id>" resolve into this folder.
            ValvatroBusiness.Instance.Settings.Folders.Add(new Folder { Path = folder.TrimStart('/'), StorageId = storageId, Type = FolderType.Movie });
            ServerStore.Run(s =>
            {
                // Every media path is rewritten to the storage-id form, for example
                // "<id>/Alien.mkv", so that deleting with the file targets the files created
                // above.
                s.Medias.ForEach(m => m.Path = "<" + storageId + ">/" + m.Title + ".mkv");
                return 0;
            });

            Run("ContextMenu.Delete");
            Assert.True(RunUntil(() => Screen().Contains("DeleteMedia.DeleteItemOnlyOrBoth")), Screen());
            // The safer choice, entry only, holds the focus by default.
            Assert.Equal("DeleteMedia.JustMedia", Selected());
            Press("Return");
            Assert.True(RunUntil(() => Stored(Alien) == null));
            // Entry-only deletion keeps the file on disk.
            Assert.True(System.IO.File.Exists(alien));
            Assert.True(RunUntil(() => !Screen().Contains("Alien")), Screen());

            Press("DownArrow");
            Assert.Equal("Brazil", Selected());
            Run("ContextMenu.Delete");
            Assert.True(RunUntil(() => Selected() == "DeleteMedia.JustMedia"), Screen());
            // The second choice deletes both the entry and the file, and it needs a confirmation
            // whose Cancel is focused first.
            Press("DownArrow");
            Press("Return");
            Assert.True(RunUntil(() => Screen().Contains("DeleteMedia.DeleteConfirmDisclaimer")), Screen());
            Assert.Equal("Button.Cancel", Selected());
            Press("UpArrow");
            Press("Return");
            // The store entry and the file on disk must both disappear.
            Assert.True(Wait(() => Stored(Brazil) == null && !System.IO.File.Exists(brazil)), Screen());
        }

        [Fact]
        public void ApplicationEntriesOpenTheirViewsAndDisconnectGoesBackToTheLogin()
        {
            Movies();
            // The sort entry opens the sort view, and Escape returns the focus to the movie.
            Run("Sort.ByPosition");
            Assert.True(RunUntil(() => Screen().Contains("Sort.SortTitle")), Screen());
            Press("Escape");
            Assert.True(RunUntil(() => Selected() == "Alien"), Screen());

            Run("ContextMenu.CollectionStat");
            // The statistics view takes the focus away from the movie.
            Assert.True(RunUntil(() => Selected() != "Alien"), Screen());
            Press("Escape");
            Assert.True(RunUntil(() => Selected() == "Alien"), Screen());

            // The current controller is kept so that its replacement can be detected after the
            // restart.
            var controller = ValvatroController.Instance;
            Run("CrossBar.Disconnect");
            // The application restarts on the connect view.
            Assert.True(RunUntil(() => ValvatroController.Instance != controller));
            // The restart forces the server choice, so the connect view shows instead of an
            // automatic sign-in.
            Assert.True(ValvatroBusiness.Instance.Configuration.ForceSelectServer);
            Assert.True(RunUntil(() => Screen().Contains("> Connect.Connect")), Screen());
        }
    }
}
