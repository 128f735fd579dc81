/*
 * Drives the crossbar entries through the interface as a user would: the server data is seeded
 * with ServerStore.Run, the account is remembered, the program starts signed in, and the keys
 * pressed move the selection and run entries. Results are checked twice, in the server data
 * through Stored and on the screen through Screen and Selected, mostly inside RunUntil because the
 * server calls finish over several frames. Screen text shows translation keys, "[x]" and "[ ]" for
 * the checkbox lines of popups, and "> " before the selected line. Go, Run and Pick are layered:
 * Go moves to a line, Run opens the bar and runs an entry, and Pick confirms lines of the popup
 * that opens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Business;
using Assets.Scripts.Business.CrossBarEnums;
using Assets.Scripts.Components;
using Assets.Scripts.Components.Menu;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Applications;
using Assets.Scripts.Models.MenuBar;
using UnityEngine;
using Valvatro.Api.Common;
using Valvatro.Api.Common.Results;
using Xunit;

namespace Valvatro.Tests
{
    /// <summary>
    /// The crossbar entries on categories, groups, home modules and multi-selection, run from the
    /// bar against the server stand-in.
    /// </summary>
    public class CollectionEditTests : SceneFixture
    {
        /// <summary>
        /// Fixed ids let the tests find the seeded records in the server data and compare orders.
        /// </summary>
        static readonly Guid Alien = new Guid("40000000-0000-0000-0000-000000000001");
        static readonly Guid Brazil = new Guid("40000000-0000-0000-0000-000000000002");
        static readonly Guid Casablanca = new Guid("40000000-0000-0000-0000-000000000003");
        static readonly Guid Drama = new Guid("41000000-0000-0000-0000-000000000001");
        static readonly Guid Comedy = new Guid("41000000-0000-0000-0000-000000000002");
        static readonly Guid Classics = new Guid("42000000-0000-0000-0000-000000000001");

        /// <summary>
        /// A known account with three movies, two categories and a group: the start signs in by
        /// itself and the home shows the movies.
        /// </summary>
        void Home(Action<ServerStore> collection = null)
        {
            // Run takes a function and returns its result, so the seeding returns a throwaway 0.
            // The optional callback runs after the default data, so a test can add to it or change
            // it.
            ServerStore.Run(s =>
            {
                s.Account.Email = "me@example.com";
                s.Account.Key = Guid.NewGuid();
                s.Collections.Add(new CollectionInfo { Collection = "c1", Alias = "Films" });
                s.Medias.Add(Media(Alien, "Alien"));
                s.Medias.Add(Media(Brazil, "Brazil"));
                s.Medias.Add(Media(Casablanca, "Casablanca"));
                s.Categories.Add(new StoredCategory { Id = Drama, Name = "Drama", MediaIds = { Alien } });
                s.Categories.Add(new StoredCategory { Id = Comedy, Name = "Comedy" });
                s.Groups.Add(new StoredGroup { Id = Classics, Name = "Classics", MediaIds = { Casablanca } });
                // Movies is the showcased module at the start.
                s.ShowcasedModuleId = StoredModule.MoviesMenuId;
                collection?.Invoke(s);
                return 0;
            });
            // The remembered account is what lets the start sign in without asking for a login.
            RememberAccount("me@example.com", "server-key");
            Restart();
        }

        /// <summary>The program (again) on the same data folders: it signs in and shows the home.</summary>
        void Restart()
        {
            // Both singletons are dropped, so the next start reads the data folders and the server
            // again, as a real relaunch would.
            EngineHost.Reset();
            ValvatroBusiness.Reset();
            StartSignedIn();
            // The trial notice shows 3 s after the sign-in step; no closed tip fills that time on a restart.
            if (RunUntil(() => Screen().Contains("TrialLimitPopup.Title"), 40))
            {
                Press("Return");
            }
        }

        static StoredMedia Media(Guid id, string title)
        {
            // Every movie starts unseen and allowed for children, so any change made by a test
            // stands out.
            return new StoredMedia
            {
                Id = id, Title = title, Type = MediaType.Movie, Path = "/m/" + title + ".mkv", SeenState = SeenState.Unseen, AllowedForChildren = true,
                TechnicalInfo = new TechnicalInfo { Container = "Matroska", Runtime = 8520 }
            };
        }

        /// <summary>Goes up to the home modules row, to a module, and opens it when its first line is given.</summary>
        void Module(string module, string first = null)
        {
            // The module is searched for to the right and then to the left, at most 10 presses
            // each way, so it is found from wherever the row's selection starts.
            Press("UpArrow");
            for (int i = 0; i < 10 && Selected() != module; i++) Press("RightArrow", 2);
            for (int i = 0; i < 10 && Selected() != module; i++) Press("LeftArrow", 2);
            Assert.True(Selected() == module, Screen());
            // Without a first line, the module is only selected and not opened.
            if (first == null) return;
            Press("Return");
            Assert.True(RunUntil(() => Selected() == first), Screen());
        }

        /// <summary>Moves down, up, right or left to a line.</summary>
        void Go(string line)
        {
            // The selection moves down, then up, then right, then left, stopping as soon as it
            // reaches the line; the press limits bound the search, and a failure prints the
            // screen.
            for (int i = 0; i < 40 && Selected() != line; i++) Press("DownArrow", 2);
            for (int i = 0; i < 40 && Selected() != line; i++) Press("UpArrow", 2);
            for (int i = 0; i < 10 && Selected() != line; i++) Press("RightArrow", 2);
            for (int i = 0; i < 10 && Selected() != line; i++) Press("LeftArrow", 2);
            Assert.True(Selected() == line, Screen());
        }

        /// <summary>Opens the bar on the selected item and runs an entry.</summary>
        void Run(string entry)
        {
            // Menu opens the bar on whatever is selected, so the right item has to be selected
            // before the call.
            Press("Menu");
            Go(entry);
            Press("Return");
        }

        /// <summary>Returns on each of these lines of the open popup.</summary>
        void Pick(params string[] lines)
        {
            // In checkbox popups each Return toggles a line, so picking a line twice undoes it; a
            // final "Button.Ok" confirms.
            foreach (string line in lines)
            {
                Go(line);
                Press("Return");
            }
        }

        static T Stored<T>(Func<ServerStore, T> read)
        {
            return ServerStore.Run(read);
        }

        static StoredCategory Category(Guid id)
        {
            // Returns null once the category is deleted, which the delete tests rely on.
            return Stored(s => s.Categories.FirstOrDefault(c => c.Id == id));
        }

        /// <summary>Calls a handler of the bar as if it were opened on a holder of this context.</summary>
        static void OnContext(MenuBarContextsEnum context, Button source, Action<Assets.Scripts.Components.MenuBar.AbstractContextualBarComponent> handler)
        {
            // Builds a holder for the context with the given source button, makes it the bar's
            // Context and calls the handler directly, without navigating to such a holder.
            var holder = new GameObject("Context").AddComponent<MenuBarContextHolder>();
            holder.ContextType = context;
            holder.Source = source;
            RootController.Instance.MenuBar.Context = holder;
            handler(RootController.Instance.MenuBar);
        }

        [Fact]
        public void EditCategoryRenamesAndMoveCategoryReordersTheCategoriesMenu()
        {
            Home();
            Module("Modules.Categories", "Drama");
            Run("CustomCategory.EditCategory");
            // Five backspaces clear "Drama", which has five letters, before the new name is typed.
            for (int i = 0; i < 5; i++) Press("Backspace", 2);
            Press("type Thriller");
            Press("Return");
            Assert.True(RunUntil(() => Category(Drama).Name == "Thriller"));
            Assert.True(RunUntil(() => Screen().Contains("Thriller")), Screen());

            // Moving Comedy onto Thriller puts Comedy first, both in the stored order and on the
            // screen.
            Go("Comedy");
            Run("CustomCategory.MoveCategory");
            Pick("Thriller");
            Assert.True(RunUntil(() => Stored(s => s.Categories[0].Id) == Comedy));
            Assert.True(RunUntil(() => Screen().IndexOf("Comedy") < Screen().IndexOf("Thriller")), Screen());
        }

        [Fact]
        public void MoveCategoryIsOfferedOnlyWhileTheMenuIsSortedByPosition()
        {
            Home();
            Module("Modules.Categories", "Drama");
            // While the menu is sorted by position, MoveCategory is on offer.
            Press("Menu");
            Assert.Contains("CustomCategory.MoveCategory", Screen());
            // After the sort is switched to alphabetical, MoveCategory is no longer offered.
            Go("Sort.ByPosition");
            Press("Return");
            Pick("Sort.Alphabetical");
            Press("Menu");
            Assert.DoesNotContain("CustomCategory.MoveCategory", Screen());
        }

        [Fact]
        public void DeleteCategoryAsksFirstAndCategoryToVideoTypeFlipsBothWays()
        {
            Home();
            Module("Modules.Categories", "Drama");
            // The entry changes name with the state, so the second flip runs the
            // VideoTypeToCategory entry.
            Run("CustomCategory.CategoryToVideoType");
            Assert.True(RunUntil(() => Category(Drama).IsVideoType));
            Press("Menu");
            Go("CustomCategory.VideoTypeToCategory");
            Press("Return");
            Assert.True(RunUntil(() => !Category(Drama).IsVideoType));

            // The delete asks first; "Button.No" must keep the category, checked after ten frames
            // so that any call has had time to finish.
            Run("CustomCategory.DeleteCategory");
            Pick("Button.No");
            EngineHost.RunFrames(10, 0.1f);
            Assert.NotNull(Category(Drama));
            Run("CustomCategory.DeleteCategory");
            Pick("Button.Yes");
            Assert.True(RunUntil(() => Category(Drama) == null));
            Assert.True(RunUntil(() => !Screen().Contains("Drama")), Screen());
        }

        [Fact]
        public void CreateCategoryRefusesAnEmptyNameAndSurvivesARestart()
        {
            Home();
            // Offered in the search view.
            Press("F3");
            Assert.True(RunUntil(() => Selected() == "[_]"), Screen());
            Run("CustomCategory.CreateCategory");
            Assert.True(RunUntil(() => Screen().Contains("CustomCategory.Name")), Screen());
            // Return on an empty name leaves the name prompt open.
            Press("Return");
            Assert.Contains("CustomCategory.Name", Screen());
            Press("type Noir");
            Press("Return");
            Assert.True(RunUntil(() => Stored(s => s.Categories.Any(c => c.Name == "Noir"))));

            // After the restart the new category is still listed, so it was stored on the server.
            Restart();
            Module("Modules.Categories", "Drama");
            Assert.Contains("Noir", Screen());
        }

        [Fact]
        public void ResetCategoriesAfterConfirmationLeavesTheDefaultCategoriesAndTheirModulesGone()
        {
            // A home module tied to Comedy's id is added, so the test can check that the reset
            // also removes it.
            Home(s => s.Modules.Add(new StoredModule { Id = Comedy, Name = "Comedy" }));
            // The reset confirms with a Yes/No popup where Yes is selected; Escape cancels it and
            // both categories stay.
            OnContext(MenuBarContextsEnum.MovieCategoryButton, null, bar => bar.ResetCategories());
            Assert.True(RunUntil(() => Screen().Contains("> Button.Yes")), Screen());
            Press("Escape");
            EngineHost.RunFrames(10, 0.1f);
            Assert.Equal(2, Stored(s => s.Categories.Count));
            OnContext(MenuBarContextsEnum.MovieCategoryButton, null, bar => bar.ResetCategories());
            Assert.True(RunUntil(() => Screen().Contains("> Button.Yes")), Screen());
            Press("Return");
            // Return on Yes leaves no categories on the server and removes the Comedy module.
            Assert.True(RunUntil(() => Stored(s => s.Categories.Count == 0 && s.Modules.All(m => m.Id != Comedy))));
        }

        [Fact]
        public void EditCategoryLinksTicksTheMediasCategoriesAndEscapeChangesNothing()
        {
            Home();
            Module("Modules.Movies", "Alien");
            Run("ContextMenu.EditCategoryLinks");
            // The popup opens with Alien's current categories ticked.
            Assert.True(RunUntil(() => Screen().Contains("[x] Drama") && Screen().Contains("[ ] Comedy")), Screen());
            Pick("[ ] Comedy");
            Assert.True(RunUntil(() => Selected() == "[x] Comedy"), Screen());
            // Escape throws away the ticks, so Comedy stays empty.
            Press("Escape");
            EngineHost.RunFrames(10, 0.1f);
            Assert.Empty(Category(Comedy).MediaIds);

            Run("ContextMenu.EditCategoryLinks");
            // Drama is unticked, Comedy ticked, then Ok: Alien moves from Drama to Comedy.
            Pick("[x] Drama", "[ ] Comedy", "Button.Ok");
            Assert.True(RunUntil(() => Category(Comedy).MediaIds.SequenceEqual(new[] { Alien }) && Category(Drama).MediaIds.Count == 0));
        }

        [Fact]
        public void MultipleAddAndRemoveChangeTheCategorysMediaInOneGo()
        {
            Home();
            Module("Modules.Categories", "Drama");
            Run("Category.AddToCategory");
            // The add list leaves out Alien, which is already in Drama.
            Assert.True(RunUntil(() => Screen().Contains("[ ] Brazil")), Screen());
            Assert.DoesNotContain("[ ] Alien", Screen());
            Pick("[ ] Brazil", "[ ] Casablanca", "Button.Ok");
            // The picked movies are appended after the existing ones, in the order they were
            // picked.
            Assert.True(RunUntil(() => Category(Drama).MediaIds.SequenceEqual(new[] { Alien, Brazil, Casablanca })));

            Run("Category.RemoveFromCategory");
            // The remove list shows the category's movies unticked; a tick marks one for removal,
            // and only Brazil is left.
            Pick("[ ] Alien", "[ ] Casablanca", "Button.Ok");
            Assert.True(RunUntil(() => Category(Drama).MediaIds.SequenceEqual(new[] { Brazil })));
        }

        [Fact]
        public void ACategorysMediaOffersEditAndGroupSelectedPutsItInAChosenOrANewGroup()
        {
            Home();
            Module("Modules.Categories", "Drama");
            // Opening Drama lists its movie, Alien.
            Press("Return");
            Assert.True(RunUntil(() => Selected() == "Alien"), Screen());
            // The editor opens on the movie, and two Escapes bring back the list with Alien
            // selected.
            Run("ContextMenu.Edit");
            Assert.True(RunUntil(() => Screen().Contains("[Alien")), Screen());
            Press("Escape");
            Press("Escape");
            Assert.True(RunUntil(() => Selected() == "Alien"), Screen());
            Run("Groups.GroupItem");
            // Picking an existing group adds the movie to it.
            Pick("Classics");
            Assert.True(RunUntil(() => Stored(s => s.Groups[0].MediaIds.Contains(Alien))));

            Run("Groups.GroupItem");
            // A new group's name prompt starts with the movie's title, so typing " films" gives
            // "Alien films", and the group is created holding that movie.
            Pick("Groups.CreateGroup");
            Assert.True(RunUntil(() => Screen().Contains("Groups.Name")), Screen());
            Press("type  films");
            Press("Return");
            Assert.True(RunUntil(() => Stored(s => s.Groups.Any(g => g.Name == "Alien films" && g.MediaIds.SequenceEqual(new[] { Alien })))));
        }

        [Fact]
        public void GroupEntriesRenameAddRemoveAndTakeOutOfTheOpenGroup()
        {
            Home();
            Module("Modules.Groups", "Classics");
            // The rename prompt starts with the current name, so typing " 2" gives "Classics 2".
            Run("Groups.RenameGroup");
            Press("type  2");
            Press("Return");
            Assert.True(RunUntil(() => Screen().Contains("Classics 2")), Screen());

            Run("Groups.AddToGroup");
            Pick("[ ] Alien", "[ ] Brazil", "Button.Ok");
            // Added movies go after Casablanca, in the order they were picked.
            Assert.True(RunUntil(() => Stored(s => s.Groups[0].MediaIds.SequenceEqual(new[] { Casablanca, Alien, Brazil }))));
            Run("Groups.RemoveFromGroup");
            Pick("[ ] Brazil", "Button.Ok");
            Assert.True(RunUntil(() => Stored(s => s.Groups[0].MediaIds.SequenceEqual(new[] { Casablanca, Alien }))));

            // Return opens the group, whose first movie is Casablanca.
            Press("Return");
            Assert.True(RunUntil(() => Selected() == "Casablanca"), Screen());
            Go("Alien");
            // A movie of a group menu (or a custom video) offers it.
            OnContext(MenuBarContextsEnum.MovieButton, new Button { Id = Alien, Text = "Alien", Type = ButtonType.Movie }, bar => bar.DeleteFromGroup());
            // DeleteFromGroup takes Alien out of the open group, on the server and on the screen.
            Assert.True(RunUntil(() => Stored(s => s.Groups[0].MediaIds.SequenceEqual(new[] { Casablanca }))));
            Assert.True(RunUntil(() => !Screen().Contains("Alien")), Screen());
        }

        [Fact]
        public void ModuleEntriesAddMoveShowcaseDisableAndResetTheHomeRow()
        {
            Home();
            Module("Modules.Movies");
            // Modules.Add appends the picked group at the end of the home row.
            Run("Modules.Add");
            Pick("Classics");
            Assert.True(RunUntil(() => Stored(s => s.Modules.Last().Id == Classics)));
            Assert.True(RunUntil(() => Screen().Contains("Classics")), Screen());

            Go("Modules.Movies");
            // Moving Movies onto TvShows places Movies right after TvShows.
            Run("Modules.MoveModule");
            Pick("Modules.TvShows");
            Assert.True(RunUntil(() => Stored(s => s.Modules.FindIndex(m => m.Id == StoredModule.MoviesMenuId) == s.Modules.FindIndex(m => m.Id == StoredModule.TvShowsMenuId) + 1)));
            // Once Categories is showcased, the home shows its lines, such as Drama.
            Run("Modules.SelectShowcasedModule");
            Pick("Modules.Categories");
            Assert.True(RunUntil(() => Stored(s => s.ShowcasedModuleId == StoredModule.CategoriesMenuId)), Screen());
            Assert.True(RunUntil(() => Screen().Contains("Drama")), Screen());

            // After a restart the showcased module and the added module are still there.
            Restart();
            Assert.Contains("Drama", Screen());
            Assert.Contains("Classics", Screen());
            Module("Modules.Movies");
            Go("Classics");
            // Disabling the custom module removes it from the stored modules.
            Run("Modules.DisableModule");
            Assert.True(RunUntil(() => Stored(s => s.Modules.All(m => m.Id != Classics))));
            // A built-in module cannot be disabled.
            Go("Modules.Movies");
            Press("Menu");
            Assert.DoesNotContain("Modules.DisableModule", Screen());
            // The reset asks first; after Yes the modules match StoredModule.Defaults in order and
            // no module is showcased.
            Go("Modules.ResetModules");
            Press("Return");
            Pick("Button.Yes");
            Assert.True(RunUntil(() => Stored(s => s.Modules.Select(m => m.Id).SequenceEqual(StoredModule.Defaults().Select(m => m.Id)) && s.ShowcasedModuleId == Guid.Empty)));
        }

        [Fact]
        public void MultipleSelectionAppliesSeenStateAndChildrenFlagToTheMarkedItemsOnly()
        {
            // A parental code is set so that the children entries are on offer.
            Home(s => s.Settings.ParentalControlCode = "1234");
            Module("Modules.Movies", "Alien");
            // Only the ticked movies become seen; Brazil stays unseen.
            Run("CrossBar.MultipleSetStateAsSeenOperation");
            Pick("[ ] Alien", "[ ] Casablanca", "Button.Ok");
            Assert.True(RunUntil(() => Stored(s => s.Medias.Where(m => m.SeenState == SeenState.Seen).Select(m => m.Id).SequenceEqual(new[] { Alien, Casablanca }))));

            Run("CrossBar.MultipleSetStateAsUnseenOperation");
            Pick("[ ] Casablanca", "Button.Ok");
            Assert.True(RunUntil(() => Stored(s => s.Medias.Single(m => m.Id == Casablanca).SeenState == SeenState.Unseen)));

            Run("CrossBar.MultipleRemoveForChildrenOperation");
            // Alien is ticked and then unticked, and Escape cancels anyway, so every movie stays
            // allowed for children.
            Pick("[ ] Brazil", "[ ] Alien", "[x] Alien");
            Press("Escape");
            EngineHost.RunFrames(10, 0.1f);
            Assert.True(Stored(s => s.Medias.All(m => m.AllowedForChildren)));
            Run("CrossBar.MultipleRemoveForChildrenOperation");
            // Only Brazil is removed from child mode, and the add entry then allows it again.
            Pick("[ ] Brazil", "Button.Ok");
            Assert.True(RunUntil(() => Stored(s => s.Medias.Where(m => !m.AllowedForChildren).Select(m => m.Id).SequenceEqual(new[] { Brazil }))));
            Run("CrossBar.MultipleAddForChildrenOperation");
            Pick("[ ] Brazil", "Button.Ok");
            Assert.True(RunUntil(() => Stored(s => s.Medias.All(m => m.AllowedForChildren))));
        }

        [Fact]
        public void AShowsEntriesActOnItsEpisodes()
        {
            // Two episodes of "Show" in the same folder, each with a picture named after its
            // episode, so the show's entries have two items to change.
            Func<string, StoredMedia> episode = e => new StoredMedia { Id = Guid.NewGuid(), Title = "Episode " + e, Type = MediaType.Series, Path = "/t/Show/" + e + ".mkv",
                Episode = e, AllowedForChildren = true, Pictures = { new PictureResult { Hash = "p" + e } } };
            // True when exactly two series items pass the test, that is, both episodes.
            Func<Func<StoredMedia, bool>, bool> both = test => Stored(s => s.Medias.Where(m => m.Type == MediaType.Series).Count(test) == 2);
            Home(s =>
            {
                s.Settings.ParentalControlCode = "1234";
                s.Medias.AddRange(new[] { episode("1x1"), episode("1x2") });
            });
            Module("Modules.TvShows", "Show");
            // The show's entries act on every episode: both become seen.
            Run("ContextMenu.Seen");
            Assert.True(RunUntil(() => both(m => m.SeenState == SeenState.Seen)));
            Run("ContextMenu.EditCategoryLinks");
            // Linking the show to Comedy adds both episodes to it.
            Pick("[ ] Comedy", "Button.Ok");
            Assert.True(RunUntil(() => Category(Comedy).MediaIds.Count == 2));
            Run("ContextMenu.ChangePicture");
            // The chosen poster is one episode's picture, and it is applied to both.
            Pick("SetPicture.Poster p1x2");
            Assert.True(RunUntil(() => both(m => m.Poster == "p1x2")));
            // Its path is its folder; the episodes take the title given.
            Run("ContextMenu.Scrap");
            Assert.True(RunUntil(() => Screen().Contains("/t/Show\n")), Screen());
            Press("Return");
            Pick("Rescrap.Validate");
            Assert.True(RunUntil(() => both(m => m.Title == "Show " + m.Episode)));
            // Its button carries its episodes' children flag.
            Run("[x] CrossBar.AllowTvShowForChildren");
            // The checkbox entry reflects the episodes' flag; running it takes both out of child
            // mode.
            Assert.True(RunUntil(() => both(m => !m.AllowedForChildren)));
            Press("Escape");
            Go("Show");
            // Deleting the show removes both episodes, which leaves the three movies.
            Run("ContextMenu.Delete");
            Assert.True(RunUntil(() => Stored(s => s.Medias.Count == 3)));
        }
    }
}
