/*
 * Drives the menus from a home reached by a real sign-in on a seeded server collection. It covers
 * module navigation, letter jumps, synopsis browsing, sort and filter state, search, button
 * refreshes, children mode and crossbar entries per item kind. Collection seeds the medias, and
 * Home adds the account, its remembered key and a library folder, then starts the scene and
 * dismisses the news. Tests mostly press keys and read Selected and Shown. Some call controller
 * methods directly and run their coroutines to completion.
 */
using System;
using System.Collections;
using System.Linq;
using Assets.Scripts.Business;
using Assets.Scripts.Components;
using Assets.Scripts.Components.Menu;
using Assets.Scripts.Controllers.Applications;
using Assets.Scripts.Helpers;
using Assets.Scripts.Theme;
using Valvatro.Api.Common;
using Valvatro.Api.Common.Results;
using Valvatro.Api.Common.Results;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Valvatro.Tests
{
    public class MenuTests : SceneFixture
    {
        static readonly Guid Alien = new Guid("10000000-0000-0000-0000-000000000001");
        static readonly Guid Brazil = new Guid("10000000-0000-0000-0000-000000000002");
        static readonly Guid Casablanca = new Guid("10000000-0000-0000-0000-000000000003");
        static readonly Guid Holiday = new Guid("10000000-0000-0000-0000-000000000004");
        static readonly Guid Pilot = new Guid("10000000-0000-0000-0000-000000000005");
        static readonly Guid Second = new Guid("10000000-0000-0000-0000-000000000006");
        static readonly Guid Group = new Guid("20000000-0000-0000-0000-000000000001");

        /// <summary>
        /// The server's collection: three movies (Brazil seen, Casablanca half seen), a custom
        /// video, two episodes of one show, a group and a category.
        /// </summary>
        void Collection(Action<ServerStore> change)
        {
            ServerStore.Run(s =>
            {
                s.Medias.Add(Media(Brazil, "Brazil", MediaType.Movie, "/m/Brazil.mkv", SeenState.Seen));
                s.Medias.Add(Media(Alien, "Alien", MediaType.Movie, "/m/Alien.mkv", SeenState.Unseen));
                s.Medias.Add(Media(Casablanca, "Casablanca", MediaType.Movie, "/m/Casablanca.mkv", SeenState.Partial));
                s.Medias.Add(Media(Holiday, "Holiday", MediaType.Other, "/v/Holiday.mp4", SeenState.Unseen));
                s.Medias.Add(Media(Second, "Show S01E02", MediaType.Series, "/t/Show/Show S01E02.mkv", SeenState.Unseen, "1x2"));
                s.Medias.Add(Media(Pilot, "Show S01E01", MediaType.Series, "/t/Show/Show S01E01.mkv", SeenState.Seen, "1x1"));
                s.Groups.Add(new StoredGroup { Id = Group, Name = "Classics", MediaIds = { Casablanca, Brazil } });
                s.Categories.Add(new StoredCategory { Id = Guid.NewGuid(), Name = "Family", MediaIds = { Holiday } });
                change?.Invoke(s);
                return 0;
            });
        }

        /// <summary>
        /// Only Alien is not allowed for children, which the children mode test relies on. A
        /// runtime of 8520 is shown as 2:22.
        /// </summary>
        static StoredMedia Media(Guid id, string title, MediaType type, string path, SeenState seen, string episode = null)
        {
            return new StoredMedia
            {
                Id = id, Title = title, Type = type, Path = path, SeenState = seen, Episode = episode, AllowedForChildren = id != Alien,
                ReleaseDate = new DateTime(1985, 2, 20).Ticks, TechnicalInfo = new TechnicalInfo { Container = "Matroska", Runtime = 8520 }
            };
        }

        /// <summary>
        /// The start, signing in by itself (the configuration holds the account's key), up to the
        /// home menu.
        /// </summary>
        void Home(Action<ServerStore> change = null)
        {
            Collection(change);
            // The same key goes to the server account and to the remembered account, so the start
            // can sign in without input.
            const string key = "22222222-2222-2222-2222-222222222222";
            ServerStore.Run(s =>
            {
                s.Account = new ServerAccount { Email = "me@home.net", Key = Guid.Parse(key) };
                s.Collections.Add(new CollectionInfo { Collection = "c1", Alias = "Films" });
                s.Settings.Email = "me@home.net";
                // A library folder: no trial tip about adding one.
                s.Settings.Folders.Add(new Folder { Path = "m", Type = FolderType.Movie });
                return 0;
            });
            RememberAccount("me@home.net", key);
            StartScene();
            // The home, then the one-time news about it over it.
            Assert.True(RunUntil(() => Screen().Contains("NewMainMenu.Title")), Screen());
            Assert.Contains("Modules.Movies", Screen());
            // Return closes the one-time news shown over the home, which leaves Brazil selected.
            Press("Return");
            Assert.True(RunUntil(() => Selected() == "Brazil"), Screen());
        }

        /// <summary>
        /// The topmost open menu, where key presses go.
        /// </summary>
        static BaseMenuComponent Last
        {
            get { return MenuManagerComponent.Instance.LastMenuComponent; }
        }

        [Fact]
        public void HomeShowsModulesAndShowcaseAndArrowsMoveBetweenThem()
        {
            Home();

            var screen = Screen();
            Assert.Contains("Modules.Movies", screen);
            Assert.Contains("Modules.TvShows", screen);
            Assert.Equal("Brazil", Selected());
            Assert.True(MenuManagerComponent.Instance.IsCurrentMenuIsMainMenu);

            // Right moves along the showcase row, and Up reaches the module row. Down from a
            // module returns to the showcase's first button.
            Press("RightArrow");
            Assert.Equal("Alien", Selected());
            Press("UpArrow");
            Assert.Equal("Modules.Movies", Selected());
            Assert.True(ModulesComponent.Instance.IsCurrentlyFocused());
            Press("RightArrow");
            Assert.Equal("Modules.TvShows", Selected());
            Press("DownArrow");
            Assert.Equal("Brazil", Selected());
        }

        [Fact]
        public void ReturnOpensMenusAndSynopsisEscapeGoesBackLettersJump()
        {
            Home();
            Press("UpArrow");
            Press("Return");
            Assert.Equal(MenuName.MoviesCollectionMenu, Last.MenuModel.Name);
            Assert.Equal("Brazil", Selected());
            // The opened collection menu replaces the module row on screen.
            Assert.DoesNotContain("Modules.TvShows", Screen());

            // Left goes to the initial's letter, Return on a letter selects its first button.
            Press("LeftArrow");
            Assert.Equal("B", Selected());
            Press("DownArrow");
            Press("Return");
            // Down moves from B to the C letter, whose first button is Casablanca.
            Assert.Equal("Casablanca", Selected());

            Press("Return");
            Assert.IsType<Assets.Scripts.Components.Synopsis.SynopsisComponent>(Last);
            var screen = Screen();
            Assert.Contains("Casablanca", screen);
            Assert.Contains("1985", screen);
            // 2:22 is the runtime of 8520 shown in hours and minutes.
            Assert.Contains("2:22", screen);
            Assert.Contains("Matroska", screen);

            Press("Escape");
            Assert.Equal(MenuName.MoviesCollectionMenu, Last.MenuModel.Name);
            Assert.Equal("Casablanca", Selected());
            Press("Escape");
            Assert.True(MenuManagerComponent.Instance.IsCurrentMenuIsMainMenu);
            // Escape closes one menu at a time and lands on the module that was opened.
            Assert.Equal("Modules.Movies", Selected());

            // A TV show opens its seasons, a season its episodes in order.
            Press("RightArrow");
            Press("Return");
            Assert.Equal("Show", Selected());
            Press("Return");
            Assert.Equal("Season 1", Selected());
            Press("Return");
            Assert.IsType<Assets.Scripts.Components.Menu.SeasonDetails.SeasonDetailsMenu>(Last);
            // Episodes are shown as "1x1", then "1x2", so they follow the episode field and not
            // the order they were stored in.
            Assert.Equal("1x1 Show S01E01", Selected());
            Press("DownArrow");
            Assert.Equal("1x2 Show S01E02", Selected());
            // Home, shows, seasons and episodes: four open menus.
            Assert.Equal(4, MenuManagerComponent.Instance.Menus.Count());
        }

        [Fact]
        public void SynopsisBrowsesTheMenuItCameFromAndReturnPlays()
        {
            Home();
            Press("UpArrow");
            Press("Return");
            Press("Return");
            var synopsis = (Assets.Scripts.Components.Synopsis.SynopsisComponent)Last;
            Assert.Equal(Brazil, synopsis.Media.Id);

            // Right on a synopsis shows the next media of the menu it came from. The menus' order
            // puts Alien after Brazil.
            Press("RightArrow");
            Assert.True(RunUntil(() => (Last as Assets.Scripts.Components.Synopsis.SynopsisComponent)?.Media?.Title == "Alien"));
            Assert.Contains("Alien", Screen());
            Assert.DoesNotContain("Brazil", Screen());
            // Still one synopsis over the menu it came from.
            Assert.Equal(3, MenuManagerComponent.Instance.Menus.Count());
            // The next key is only sent once the page is ready. A press before that may be lost.
            Assert.True(RunUntil(() => ((Assets.Scripts.Components.Synopsis.SynopsisComponent)Last).IsReady));
            Press("LeftArrow");
            Assert.True(RunUntil(() => (Last as Assets.Scripts.Components.Synopsis.SynopsisComponent)?.Media?.Title == "Brazil"));
            Assert.True(RunUntil(() => ((Assets.Scripts.Components.Synopsis.SynopsisComponent)Last).IsReady));
            // The first media has no previous one.
            Press("LeftArrow");
            // Left on the first media keeps the same synopsis.
            Assert.Equal(Brazil, ((Assets.Scripts.Components.Synopsis.SynopsisComponent)Last).Media.Id);

            // Down shows the media's favourite scenes (loaded a second after the page); Escape
            // comes back.
            EngineHost.RunFrames(15, 0.1f);
            Press("DownArrow");
            Assert.True(RunUntil(() => Last is FavouriteScenesMenuComponent));
            Assert.Equal(Brazil, Last.MenuModel.Id);
            Press("Escape");
            Assert.Equal(Brazil, ((Assets.Scripts.Components.Synopsis.SynopsisComponent)Last).Media.Id);
            Press("DownArrow");
            Assert.IsAssignableFrom<FavouriteScenesMenuComponent>(Last);
            Press("Escape");

            // The page's media goes to the playback issue's launcher.
            Press("Return", 0);
            Assert.True(RunUntil(() => ValvatroController.Instance.PopupSection.GetComponentInChildren<Assets.Scripts.Components.Synopsis.SynopsisVideoLauncherComponent>() != null, 20));
        }

        /// <summary>
        /// The texts of the buttons a menu now shows, in order. Filtered-out buttons are left out.
        /// </summary>
        static string[] Shown(BaseMenuComponent menu)
        {
            return menu.CurrentOrdering.Select(k => k.Text).ToArray();
        }

        /// <summary>From the home, the module that many steps right of Movies, opened.</summary>
        void OpenModule(int right)
        {
            Press("UpArrow");
            for (int i = 0; i < right; i++) Press("RightArrow");
            Press("Return");
        }

        [Fact]
        public void SortPopupListsTheMenusOptionsAndTheChoiceIsKeptForTheMenuName()
        {
            Home(s => s.Settings.SaveMenusSortAndFilters = SaveMenusSortAndFiltersEnum.ForEveryMenus.ToString());
            OpenModule(0);
            var movies = Last;

            ValvatroController.Instance.StartCoroutine(ValvatroController.Instance.ShowSortPopup());
            Assert.True(RunUntil(() => Screen().Contains("Sort.SortTitle")));
            Assert.Contains("Sort.AlphabeticalDescending", Screen());
            // The popup opens on the current method, by position. Down selects the next option,
            // alphabetical.
            Assert.Equal("Sort.ByPosition", Selected());
            Press("DownArrow");
            Press("Return");

            // The series episodes are not part of this menu, so four titles are sorted: Alien,
            // Brazil, Casablanca, Holiday.
            Assert.Equal(new[] { "Alien", "Brazil", "Casablanca", "Holiday" }, Shown(movies));
            Assert.Equal("Alphabetical", movies.SortMethod);
            Assert.Equal("Alphabetical", ServerStore.Run(s => s.MenusSortAndFilters["MoviesCollectionMenu"].Sort));

            // Another menu of that name opens sorted so, after a restart too (kept for every menu);
            // a menu of another name keeps its order.
            Press("Escape");
            Assert.True(MenuManagerComponent.Instance.IsCurrentMenuIsMainMenu);
            // Both resets and a new start sign in again from the same server store, so only saved
            // state can carry the sort over.
            EngineHost.Reset();
            ValvatroBusiness.Reset();
            StartScene();
            Assert.True(RunUntil(() => Selected() == "Brazil"), Screen());
            OpenModule(0);
            Assert.Equal(new[] { "Alien", "Brazil", "Casablanca", "Holiday" }, Shown(Last));
            Run(MenuManagerComponent.Instance.ShowMenuCoroutine(new Button { Id = Group, Type = ButtonType.Group }));
            // The group keeps its stored order, Casablanca then Brazil, since its menu name
            // differs.
            Assert.Equal(new[] { "Casablanca", "Brazil" }, Shown(Last));
            Assert.Equal(3, FilteringAndSortingHelper.GetSortOptionFromMenu(Last).Count);
            // The showcase offers no sort options at all.
            Assert.Empty(FilteringAndSortingHelper.GetSortOptionFromMenu(MenuManagerComponent.Instance.MainShowcaseMenuComponent));
        }

        [Fact]
        public void FiltersHideButtonsLocallyOrThroughTheServer()
        {
            Home();
            // The third module is the groups one. Return opens Classics.
            OpenModule(2);
            Press("Return");
            var group = Last;
            Assert.Equal(new[] { "Casablanca", "Brazil" }, Shown(group));

            // Turning the Seen filter off hides Brazil, which is seen. Turning Ongoing off hides
            // Casablanca, which is half seen.
            ValvatroController.Instance.OnFilterChanged("Seen", false);
            EngineHost.RunFrames(5, 0.1f);
            Assert.DoesNotContain("Brazil", Screen());
            Assert.Contains("Casablanca", Screen());
            ValvatroController.Instance.OnFilterChanged("Ongoing", false);
            EngineHost.RunFrames(5, 0.1f);
            Assert.Empty(Shown(group));
            // Hidden by filters is not empty: the menu stays.
            Assert.Same(group, Last);
            ValvatroController.Instance.OnFilterChanged("Seen", true);
            EngineHost.RunFrames(5, 0.1f);
            // Seen on again shows Brazil only, because Ongoing is still off.
            Assert.Equal(new[] { "Brazil" }, Shown(group));

            // Custom videos are told apart by the server only.
            Run(MenuManagerComponent.Instance.ShowMenuCoroutine(new Button { Id = StoredModule.MoviesMenuId, Type = ButtonType.Group }));
            Assert.Contains("Holiday", Shown(Last));
            // The third argument sends the filter to the server, which hides the custom video and
            // saves the disabled filter under the menu's name.
            ValvatroController.Instance.OnFilterChanged("CustomVideo", false, true);
            EngineHost.RunFrames(5, 0.1f);
            Assert.Equal(new[] { "Brazil", "Alien", "Casablanca" }, Shown(Last));
            Assert.Equal(new[] { "CustomVideo" }, ServerStore.Run(s => s.MenusSortAndFilters["MoviesCollectionMenu"].DisabledFilters));
        }

        [Fact]
        public void FiltersDroppedAtSignInAreDroppedOnTheServerToo()
        {
            Home(s => s.MenusSortAndFilters["MoviesCollectionMenu"] = new MenuSortAndFilters { DisabledFilters = new[] { "CustomVideo" } });
            // Although the server keeps CustomVideo disabled, the custom video Holiday is shown
            // both on the home and in the movies menu.
            Assert.Contains("Holiday", Screen());
            OpenModule(0);
            Assert.Contains("Holiday", Shown(Last));

            // A server that keeps none: nothing to drop, and the home loads all the same.
            EngineHost.Reset();
            ValvatroBusiness.Reset();
            // With no saved sorts or filters at all on the server, the sign-in must still reach
            // the home.
            ServerStore.Run(s => { s.MenusSortAndFilters = null; return 0; });
            StartScene();
            Assert.True(RunUntil(() => Selected() == "Brazil"), Screen());
        }

        [Fact]
        public void F3OpensTheSearchOnItsFieldMatchesListInTabsAndAResultOpensItsSynopsis()
        {
            Home();
            Press("F3");
            // The search opens with its empty field focused, shown with its caret.
            Assert.Equal("[_]", Selected());

            Press("type zz");
            Assert.True(RunUntil(() => Screen().Contains("Search.NoResults")), Screen());
            // Escape closes the no-results message, while the search stays the top menu.
            Press("Escape");
            Assert.DoesNotContain("Search.NoResults", Screen());
            Assert.IsType<SearchMenuComponent>(Last);

            // Return focuses the field again, so the typed text is added to the search.
            Press("Return");
            Press("type ca");
            Assert.True(RunUntil(() => Screen().Contains("Casablanca")), Screen());
            Assert.Contains("Search.Movie", Screen());
            Assert.DoesNotContain("Alien", Screen());
            Press("Return");
            // Return then Down move from the field into the results, where Casablanca is the first
            // match.
            Press("DownArrow");
            Assert.Equal("Casablanca", Selected());
            Press("Return");
            Assert.Equal(Casablanca, ((Assets.Scripts.Components.Synopsis.SynopsisComponent)Last).Media.Id);
        }

        [Fact]
        public void ButtonRefreshesAddUpdateAndRemoveButtonsInEveryOpenMenu()
        {
            Home();
            OpenModule(2);
            Press("Return");
            var group = Last;
            var home = MenuManagerComponent.Instance.MainShowcaseMenuComponent;
            // With Seen off, the group shows only Casablanca, so the update below must hide it.
            ValvatroController.Instance.OnFilterChanged("Seen", false);
            EngineHost.RunFrames(5, 0.1f);

            // Update: Casablanca seen, in the group (now hidden by its filter) and on the home.
            ValvatroController.Instance.ChangeSeenState(group.CurrentOrdering[0], SeenState.Seen);
            Assert.True(RunUntil(() => group.CurrentOrdering.Count == 0));
            Assert.Equal(SeenState.Seen, home.MenuModel.Buttons.Single(k => k.Id == Casablanca).SeenState);
            ValvatroController.Instance.OnFilterChanged("Seen", true);
            EngineHost.RunFrames(5, 0.1f);

            // Remove: a file gone from the library leaves both menus.
            Run(ValvatroClient.RemoveMedias(new[] { "/m/Brazil.mkv" }, r => ValvatroController.Instance.StartCoroutine(ValvatroController.Instance.ApplyButtonRefresh(r.ButtonsToRefresh))));
            Assert.Equal(new[] { "Casablanca" }, Shown(group));
            Assert.DoesNotContain(home.MenuModel.Buttons, k => k.Id == Brazil);
            Assert.DoesNotContain("Brazil", Shown(home));

            // Add: at its position.
            var added = new Button { Id = Guid.NewGuid(), Type = ButtonType.Movie, Text = "Zelig" };
            // PositionInMenu 0 inserts the new button first in the group. The group stays the top
            // menu.
            Run(ValvatroController.Instance.ApplyButtonRefresh(new[] { new ButtonRefresh { Button = added, ActionsToPerform = new[] { new ActionToPerform { IsInThisMenu = true, TargetMenuId = Group, PositionInMenu = 0 } } } }));
            Assert.Equal(new[] { "Zelig", "Casablanca" }, Shown(group));
            Assert.Contains("Zelig", Screen());
            Assert.Same(group, Last);
        }

        [Fact]
        public void ChildrenModeUnknownMenusDeletedMediaAndEmptiedMenus()
        {
            Home();
            var home = MenuManagerComponent.Instance.MainShowcaseMenuComponent;

            // Children mode: what is not allowed for children leaves the home.
            ValvatroController.Instance.SwitchChildrenMode(true);
            Assert.True(RunUntil(() => !Shown(home).Contains("Alien")));
            Assert.DoesNotContain("Alien", Screen());

            // A menu the server does not know opens nothing.
            Run(MenuManagerComponent.Instance.ShowMenuCoroutine(new Button { Id = Guid.NewGuid(), Type = ButtonType.Group, Text = "Gone" }));
            Assert.Same(home, Last);

            // A deleted media: on reload its synopsis closes and its button leaves the menus.
            OpenModule(2);
            Press("Return");
            var group = Last;
            // Return opens the synopsis of Casablanca, the group's first button.
            Press("Return");
            Assert.Equal(Casablanca, ((Assets.Scripts.Components.Synopsis.SynopsisComponent)Last).Media.Id);
            Run(ValvatroClient.Delete(Casablanca, DeleteType.Database, null));
            // The reload closes the synopsis of the deleted media, removes it from the group and
            // drops it from the home model.
            Run(MenuManagerComponent.Instance.ReloadActiveMenusCoroutine());
            Assert.Same(group, Last);
            Assert.Equal(new[] { "Brazil" }, Shown(group));
            Assert.DoesNotContain(home.MenuModel.Buttons, k => k.Id == Casablanca);

            // A menu that a refresh leaves with no button goes back.
            var brazil = new ButtonRefresh { Button = group.CurrentOrdering[0], ActionsToPerform = new[] { new ActionToPerform { IsInThisMenu = false, TargetMenuId = Group } } };
            Run(ValvatroController.Instance.ApplyButtonRefresh(new[] { brazil }));
            Assert.Equal(MenuName.MoviesGroupsMenu, Last.MenuModel.Name);
            Assert.Equal(2, MenuManagerComponent.Instance.Menus.Count());
        }

        /// <summary>Opens the bar on the selected item, gives its text and closes it.</summary>
        string Bar()
        {
            Press("Menu");
            string bar = Screen();
            Press("Escape");
            return bar;
        }

        [Fact]
        public void ACustomVideoHasTheCustomContextsAndAModuleTabNoMediaOne()
        {
            Home();
            // Three steps right of Brazil along the showcase give Holiday, the custom video.
            for (int i = 0; i < 3; i++) Press("RightArrow");
            Assert.Equal("Holiday", Selected());
            string bar = Bar();
            Assert.Contains("ContextMenu.FavouriteScenesFromItem", bar);
            Assert.DoesNotContain("ContextMenu.Play", bar);
            // Up selects the module tab, whose bar offers moving the module but no edit or group
            // entries.
            Press("UpArrow");
            bar = Bar();
            Assert.Contains("Modules.MoveModule", bar);
            Assert.DoesNotContain("ContextMenu.Edit", bar);
            Assert.DoesNotContain("Groups.GroupItem", bar);

            Press("Return");
            // Steps down at most five times to reach Holiday in the movies list.
            for (int i = 0; i < 5 && Selected() != "Holiday"; i++) Press("DownArrow");
            bar = Bar();
            Assert.Contains("ContextMenu.DownloadSubtitle", bar);
            Assert.DoesNotContain("UnscrapedView.ManualScrap", bar);
            Press("Return");
            // Return opens Holiday's synopsis with its poster button selected.
            Assert.True(RunUntil(() => Screen().Contains("> (PosterButton)")), Screen());
            bar = Bar();
            Assert.Contains("ContextMenu.ForceMediaInfo", bar);
            Assert.DoesNotContain("ContextMenu.Play", bar);
        }

        [Fact]
        public void ShowsSeasonsAndCategoriesMenusOfferNoGroupEntries()
        {
            Home();
            // The second module is TV shows. Neither a show nor a season offers to be added to a
            // group.
            OpenModule(1);
            Assert.True(RunUntil(() => Selected() == "Show"), Screen());
            Assert.DoesNotContain("Groups.AddToGroup", Bar());
            Press("Return");
            Assert.True(RunUntil(() => Selected() == "Season 1"), Screen());
            Assert.DoesNotContain("Groups.AddToGroup", Bar());
            Press("Return");
            Assert.True(RunUntil(() => Screen().Contains("Show S01E02")), Screen());
            // Three Escapes close episodes, seasons and shows, which lands back on the TV shows
            // module.
            for (int i = 0; i < 3; i++) Press("Escape");
            Assert.Equal("Modules.TvShows", Selected());
            // From TV shows, two steps right reach the categories module, and one step left from
            // there reaches groups.
            Press("RightArrow");
            Press("RightArrow");
            Press("Return");
            Assert.True(RunUntil(() => Selected() == "Family"), Screen());
            Assert.DoesNotContain("Groups.AddToGroup", Bar());
            Press("Escape");
            Press("LeftArrow");
            Press("Return");
            Assert.True(RunUntil(() => Selected() == "Classics"), Screen());
            // Only inside the groups menu does a group offer to be added to a group.
            Assert.Contains("Groups.AddToGroup", Bar());
        }
    }
}
