/*
 * Drives the views that act on one movie from a signed-in home built on the server store. Each
 * test seeds two movie files, a group and a trailer, then opens a view through a controller method
 * or the crossbar. It acts with key presses and checks both the screen text and the stored server
 * data. Small helpers select lines by stepping down, wait on conditions (in frames, or also in
 * real time for threaded work) and stop the state poll before planting a running task. Order
 * matters: Home must run before any helper that reads the screen or the controller.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using Assets.Scripts.Business;
using Assets.Scripts.Components.Menu;
using Assets.Scripts.Components.RescrapView;
using Assets.Scripts.Controllers.Applications;
using Assets.Scripts.Helpers.BrowsingHelpers;
using Valvatro.Api.Common;
using Valvatro.Api.Common.Results;
using UnityEngine;
using Xunit;

namespace Valvatro.Tests
{
    /// <summary>
    /// The views that act on one media, opened through ValvatroController's methods as the
    /// crossbar entries do: edit, picture, rescrap, subtitles, soundtrack, identification errors.
    /// </summary>
    public class MediaViewsTests : SceneFixture
    {
        /// <summary>
        /// Fixed ids, so stored medias and groups can be looked up across the store and the
        /// buttons.
        /// </summary>
        static readonly Guid Alien = new Guid("10000000-0000-0000-0000-000000000001");
        static readonly Guid Brazil = new Guid("10000000-0000-0000-0000-000000000002");
        static readonly Guid Group = new Guid("20000000-0000-0000-0000-000000000001");
        static readonly Guid Trailer = new Guid("30000000-0000-0000-0000-000000000001");

        /// <summary>
        /// A sibling of the data path. Movie files written here are real files the views can find
        /// and read.
        /// </summary>
        string MoviesFolder
        {
            get { return Path.Combine(DataPath, "..", "movies"); }
        }

        /// <summary>
        /// A known account with two movies (files in a local folder), a group of both with Brazil
        /// as saga, a demo trailer: the start signs in by itself and the home shows the movies.
        /// </summary>
        void Home(Action<ServerStore> change = null)
        {
            Directory.CreateDirectory(MoviesFolder);
            string alienPath = Path.GetFullPath(Path.Combine(MoviesFolder, "Alien.mkv"));
            string brazilPath = Path.GetFullPath(Path.Combine(MoviesFolder, "Brazil.mkv"));
            File.WriteAllText(alienPath, "video");
            File.WriteAllText(brazilPath, "video");
            ServerStore.Run(s =>
            {
                s.Account.Email = "me@example.com";
                s.Collections.Add(new CollectionInfo { Collection = "c1", Alias = "Films" });
                s.Medias.Add(Media(Brazil, "Brazil (1985)", brazilPath));
                s.Medias.Add(Media(Alien, "Alien (1979)", alienPath));
                s.Groups.Add(new StoredGroup { Id = Group, Name = "Classics", MediaIds = { Brazil, Alien }, SagaMediaId = Brazil });
                s.DemoTrailers.Add(new DemoTrailer { Id = Trailer, Name = "Dolby", Path = "/d/dolby.mkv" });
                s.ShowcasedModuleId = StoredModule.MoviesMenuId;
                change?.Invoke(s);
                return 0;
            });
            RememberAccount("me@example.com", "server-key");
            StartSignedIn();
            // A trial limit popup may cover the home. Return closes it so later presses reach the
            // menus.
            if (Screen().Contains("TrialLimitPopup.Title")) Press("Return");
        }

        /// <summary>
        /// The hash ends in the id's last hex digit, so Alien gets "h1". The pictures take the
        /// title's initial: "posterA" and "backA" for Alien. A runtime of 8520 is shown as 2:22,
        /// that is 142 minutes.
        /// </summary>
        static StoredMedia Media(Guid id, string title, string path)
        {
            return new StoredMedia
            {
                Id = id, Title = title, Type = MediaType.Movie, Path = path, Hash = "h" + id.ToString("N").Substring(31),
                ReleaseDate = new DateTime(1985, 2, 20).Ticks, TechnicalInfo = new TechnicalInfo { Container = "Matroska", Runtime = 8520 },
                Pictures = { new PictureResult { Hash = "poster" + title[0] }, new PictureResult { Hash = "back" + title[0], IsBackground = true } }
            };
        }

        /// <summary>
        /// Builds the button the menus would hold for a stored media. First throws if the id is not
        /// stored, so only seeded ids may be passed.
        /// </summary>
        static Button ButtonOf(Guid id)
        {
            return ServerStore.Run(s => s.Medias.Where(m => m.Id == id).Select(m => new Button
            {
                Id = m.Id, Type = ButtonType.Movie, Text = m.Title, PersonalSoundtrackId = m.PersonalSoundtrackId
            }).First());
        }

        /// <summary>
        /// Reads the media again from the store on every call, so each check sees the server's
        /// latest state. It returns null once the media is gone.
        /// </summary>
        static StoredMedia Stored(Guid id)
        {
            return ServerStore.Run(s => s.Medias.FirstOrDefault(m => m.Id == id));
        }

        /// <summary>
        /// Hides the base Selected. The line marked "&gt; " is the selection. Dropping the caret
        /// lets "[1985_]" compare as "[1985]". It returns null when no line is marked.
        /// </summary>
        static new string Selected()
        {
            // A focused field shows its caret.
            return Screen().Split('\n').FirstOrDefault(k => k.StartsWith("> "))?.Substring(2).Trim().Replace("_]", "]");
        }

        /// <summary>Moves down until the selected line is the one given.</summary>
        void Down(string line)
        {
            // Stops at the first match and gives up after 10 presses. The assert then shows which
            // line was reached instead.
            for (int i = 0; i < 10 && Selected() != line; i++) Press("DownArrow");
            Assert.Equal(line, Selected());
        }

        /// <summary>Runs frames until the condition holds; on failure, shows the screen.</summary>
        void Until(Func<bool> condition)
        {
            Assert.True(RunUntil(condition), Screen());
            // After the condition holds, three more frames let the follow-up work of that change
            // settle before the next press.
            EngineHost.RunFrames(3, 0.1f);
        }

        /// <summary>As Until, in real time: for work done on another thread.</summary>
        void UntilRead(Func<bool> condition)
        {
            // At most 500 rounds of one frame and a 10 ms sleep, about five seconds of real time,
            // for results that come from another thread.
            for (int i = 0; i < 500 && !condition(); i++)
            {
                EngineHost.RunFrames(1, 0.1f);
                System.Threading.Thread.Sleep(10);
            }
            Until(condition);
        }

        /// <summary>Opens the movies module from the home and selects the movie.</summary>
        void Movies(string title)
        {
            // Up moves from the showcase to the module row. Return opens the focused module.
            Press("UpArrow");
            Press("Return");
            Down(title);
        }

        /// <summary>Opens the crossbar on the selected item and runs the entry.</summary>
        void Bar(string entry)
        {
            Press("Menu");
            Down(entry);
            Press("Return");
        }

        /// <summary>A task runs on the server: the state poll, which ends the stand-in's tasks, is stopped first.</summary>
        void TaskRuns(string id)
        {
            // The poll is cancelled and frames run before the task is added. Otherwise a pending
            // poll could end the task before the view checks it.
            Controller.CancelInvoke("GetApplicationState");
            EngineHost.RunFrames(3, 0.1f);
            ServerStore.Run(s => { s.Tasks.Add(new TaskInfo { Id = id }); return 0; });
        }

        static ValvatroController Controller
        {
            get { return ValvatroController.Instance; }
        }

        [Fact]
        public void EditShowsFieldsSavesTitleAndYearAndEscapeChangesNothing()
        {
            Home();
            Controller.EditSelected(ButtonOf(Alien));
            // The title field shows as "[Alien (1979)" with its caret, so this waits until the
            // edit view has loaded the media.
            Until(() => Screen().Contains("[Alien (1979)"));
            var screen = Screen();
            Assert.Contains("[1985]", screen);
            Assert.Contains("EditMedia.Duration 2:22", screen);
            Assert.Contains("EditMedia.TechnicalInfo Matroska", screen);
            Assert.Contains("[ ] Dolby", screen);

            // "type " is followed by a leading space, so the text is appended as " Director's Cut"
            // to the title already in the field.
            Press("type  Director's Cut");
            Press("Return");
            Down("[1985]");
            // One backspace removes the last digit of 1985. Typing 6 makes the year 1986.
            Press("Backspace");
            Press("type 6");
            Press("Return");
            Down("[ ] Dolby");
            // Return ticks the demo trailer box. On save this becomes the single association
            // between Alien and the trailer.
            Press("Return");
            Down("Button.Save");
            Press("Return");
            EngineHost.RunFrames(30, 0.1f);
            Assert.Equal("Alien (1979) Director's Cut", Stored(Alien).Title);
            Assert.Equal(1986, new DateTime(Stored(Alien).ReleaseDate).Year);
            Assert.Equal(new[] { Trailer }, ServerStore.Run(s => s.DemoTrailerAssociations.Where(a => a.MediaId == Alien).Select(a => a.DemoTrailerId).ToArray()));
            Until(() => Screen().Contains("Alien (1979) Director's Cut") && !Screen().Contains("Button.Save"));

            Controller.EditSelected(ButtonOf(Brazil));
            Until(() => Screen().Contains("[Brazil (1985)"));
            Press("type  changed");
            Press("Return");
            // Escape closes the view without saving, so Brazil's stored title keeps its old value.
            Press("Escape");
            Assert.DoesNotContain("Button.Save", Screen());
            Assert.Equal("Brazil (1985)", Stored(Brazil).Title);
        }

        [Fact]
        public void EditSavingAnUnchangedYearKeepsTheReleaseDate()
        {
            Home();
            // A media the server no longer holds opens nothing and leaves the views free.
            Controller.EditSelected(new Button { Id = Guid.NewGuid(), Type = ButtonType.Movie });
            EngineHost.RunFrames(10, 0.1f);
            Controller.EditSelected(ButtonOf(Brazil));
            Until(() => Screen().Contains("[1985]"));
            Press("type  2");
            Press("Return");
            Down("[1985]");
            // Return on the year field leaves 1985 untouched. The checks below show that saving
            // then keeps the full release date, not only its year.
            Press("Return");
            Down("Button.Save");
            Press("Return");
            Until(() => Stored(Brazil).Title == "Brazil (1985) 2");
            Assert.Equal(new DateTime(1985, 2, 20).Ticks, Stored(Brazil).ReleaseDate);
        }

        [Fact]
        public void PictureViewListsServerPicturesAndSetsPosterOrBackgroundOrGroupPicture()
        {
            Home();
            Movies("Alien (1979)");
            Bar("ContextMenu.ChangePicture");
            Until(() => Screen().Contains("SetPicture.Background backA"));
            Assert.Contains("SetPicture.Poster posterA", Screen());
            Down("SetPicture.Background backA");
            Press("Return");
            // Choosing the background sets only the background. The poster stays null.
            Until(() => Stored(Alien).Background == "backA");
            Assert.Null(Stored(Alien).Poster);

            // From saga: the group's picture is chosen among its saga's pictures.
            Run(MenuManagerComponent.Instance.ShowMenuCoroutine(new Button { Id = Group, Type = ButtonType.Group }));
            Down("Alien (1979)");
            Bar("Groups.SetPictureFromSaga");
            Until(() => Screen().Contains("SetPicture.Poster posterA"));
            Down("SetPicture.Poster posterA");
            Press("Return");
            Until(() => ServerStore.Run(s => s.Groups[0].Poster) == "posterA");
            // Taking a picture from Alien's saga also makes Alien the group's saga media in place
            // of Brazil.
            Assert.Equal(Alien, ServerStore.Run(s => s.Groups[0].SagaMediaId));

            // This as group picture.
            Bar("Groups.SetThisAsGroupPicture");
            Until(() => ServerStore.Run(s => s.Groups[0].PictureMediaId) == Alien);
        }

        [Fact]
        public void PictureViewWithNoPictureShowsItsMessage()
        {
            // s.Medias[1] is Alien, so Alien is left with no pictures.
            Home(s => s.Medias[1].Pictures.Clear());
            Controller.SetPictureSelected(ButtonOf(Alien));
            Until(() => Screen().Contains("Messages.NoPictureAvailable"));
            Assert.DoesNotContain("SetPicture.", Screen());
        }

        [Fact]
        public void RescrapStoresTypedTitleAndManualScrapResetsToFileName()
        {
            Home();
            // A media whose path the server cannot give opens nothing and leaves the views free.
            Controller.ReScrapSelected(new Button { Id = Guid.NewGuid(), Type = ButtonType.Movie });
            EngineHost.RunFrames(10, 0.1f);
            Movies("Alien (1979)");
            Bar("ContextMenu.Scrap");
            Until(() => Screen().Contains("[Alien (1979)"));
            // "Alien (1979)" has 12 characters, so 12 presses clear the field before the new title
            // is typed.
            for (int i = 0; i < 12; i++) Press("Backspace", 2);
            Press("type Alien Resurrection");
            Press("Return");
            Down("Rescrap.Validate");
            Press("Return");
            EngineHost.RunFrames(30, 0.1f);
            Assert.Equal("Alien Resurrection", Stored(Alien).Title);
            Assert.DoesNotContain("Rescrap.Validate", Screen());

            Bar("UnscrapedView.ManualScrap");
            // Manual scrap resets the title to the file name without its extension: Alien.mkv
            // gives "Alien".
            Until(() => Stored(Alien).Title == "Alien");
        }

        [Fact]
        public void RescrapIsRefusedWhileAnIdentificationTaskRuns()
        {
            Home();
            // The running task makes both the rescrap view and the manual scrap refuse to act. The
            // title checked at the end stays unchanged.
            TaskRuns("Rescrap");
            Movies("Alien (1979)");
            Bar("ContextMenu.Scrap");
            Until(() => Screen().Contains("Messages.AnotherIdentificationRunning"));
            Assert.Null(UnityEngine.Object.FindObjectOfType<RescrapViewComponent>());
            Bar("UnscrapedView.ManualScrap");
            EngineHost.RunFrames(20, 0.1f);
            Assert.Equal("Alien (1979)", Stored(Alien).Title);
        }

        [Fact]
        public void RescrapOfANasFileAsksItsTypeAndAnEmptyTitleIsRefused()
        {
            // s.Medias[1] is Alien, now moved to a network share path, so the rescrap first asks
            // for the media's type.
            Home(s => s.Medias[1].Path = @"\\nas\Videos\Alien.mkv");
            // Closed with no choice: the type is kept and the file is not moved.
            Controller.ReScrapSelected(ButtonOf(Alien));
            Until(() => Screen().Contains("ItemType.TvShow"));
            Press("Escape");
            Until(() => UnityEngine.Object.FindObjectOfType<RescrapViewComponent>() != null);
            var view = UnityEngine.Object.FindObjectOfType<RescrapViewComponent>();
            Assert.Equal(ItemType.Movie, view.Media.Type);
            Assert.False(view.MoveFileBeforeRescrap);
            // Return then Escape closes the rescrap view without validating.
            Press("Return");
            Press("Escape");
            Until(() => UnityEngine.Object.FindObjectOfType<RescrapViewComponent>() == null);

            Controller.ReScrapSelected(ButtonOf(Alien));
            Until(() => Screen().Contains("ItemType.TvShow"));
            Down("ItemType.TvShow");
            Press("Return");
            Until(() => UnityEngine.Object.FindObjectOfType<RescrapViewComponent>() != null);
            view = UnityEngine.Object.FindObjectOfType<RescrapViewComponent>();
            Assert.Equal(ItemType.TvShow, view.Media.Type);
            Assert.True(view.MoveFileBeforeRescrap);

            // 14 presses are more than the title's 12 characters, so the field is surely empty.
            for (int i = 0; i < 14; i++) Press("Backspace", 2);
            Press("Return");
            Down("Rescrap.Validate");
            Press("Return");
            // The empty title is refused with a message, and the stored title is unchanged.
            Until(() => Screen().Contains("Rescrap.EmptyTitle"));
            Assert.Equal("Alien (1979)", Stored(Alien).Title);
        }

        [Fact]
        public void SubtitleViewListsFoundSubtitlesAndSavesTheChosenBesideTheFile()
        {
            Home();
            // The movies folder is a library folder of this machine, found by its storage id.
            string folder = Path.GetFullPath(MoviesFolder);
            // The media path is rewritten as "<storageId>/Alien.mkv", so the view must resolve it
            // through the library folder with that storage id.
            var storageId = AbstractBrowsingHelper.Instance.GetStorageId(folder, true);
            ValvatroBusiness.Instance.Settings.Folders.Add(new Folder { Path = folder.TrimStart('/'), StorageId = storageId, Type = FolderType.Movie });
            ServerStore.Run(s => s.Medias[1].Path = "<" + storageId + ">/Alien.mkv");
            Directory.CreateDirectory(Path.Combine(ServerDataPath, "Subtitles", "en"));
            File.WriteAllText(Path.Combine(ServerDataPath, "Subtitles", "en", "Alien.srt"), "1\n00:00:01,000 --> 00:00:02,000\nHello\n");
            // A second file for Brazil lets the test check that only subtitles matching the
            // media's own file name are listed.
            File.WriteAllText(Path.Combine(ServerDataPath, "Subtitles", "en", "Brazil.srt"), "x");
            Movies("Alien (1979)");
            Bar("ContextMenu.DownloadSubtitle");
            Until(() => Screen().Contains("en/Alien.srt"));
            Assert.DoesNotContain("en/Brazil.srt", Screen());
            Down("en/Alien.srt");
            Press("Return");
            // The chosen subtitle is saved beside the movie, with the language before the
            // extension: Alien.en.srt.
            string saved = Path.Combine(MoviesFolder, "Alien.en.srt");
            // The file is written on another thread, so the wait runs in real time.
            UntilRead(() => Screen().Contains("Messages.SubtitleDownloaded"));
            Assert.Contains("Hello", File.ReadAllText(saved));
            // The chosen language is remembered for the current collection.
            Assert.Equal("en", ValvatroBusiness.Instance.Configuration.GetCollectionDate(ValvatroBusiness.Instance.Collection).SubtitleLanguage);

            Controller.DownloadSubtitlesSelected(ButtonOf(Brazil));
            Until(() => Screen().Contains("en/Brazil.srt"));
            Press("Escape");
            File.Delete(Path.Combine(ServerDataPath, "Subtitles", "en", "Brazil.srt"));
            // Once Brazil's subtitle file is deleted, the same call finds nothing and shows the
            // not-found message.
            Controller.DownloadSubtitlesSelected(ButtonOf(Brazil));
            Until(() => Screen().Contains("Messages.SubtitleNotFound"));
        }

        [Fact]
        public void SoundtrackAfterTermsBecomesPersonalPlaysWhileSelectedAndDeleteRemovesIt()
        {
            Home();
            string sound = Path.Combine(MoviesFolder, "theme.ogg");
            File.WriteAllText(sound, "sound");
            Movies("Brazil (1985)");

            // Declining the terms opens nothing; accepting saves them in the settings.
            Bar("ContextMenu.AddSoundtrackToItem");
            Until(() => Screen().Contains("SoundtrackTos.Disclaimer"));
            // Return on the button selected by default declines the terms, and the soundtrack view
            // does not open.
            Press("Return");
            Assert.DoesNotContain("Soundtrack.FilePath", Screen());
            Bar("ContextMenu.AddSoundtrackToItem");
            Until(() => Screen().Contains("SoundtrackTos.Disclaimer"));
            Press("UpArrow");
            Assert.Equal("Button.Accept", Selected());
            Press("Return");
            Until(() => Screen().Contains("Soundtrack.FilePath"));
            // Accepting the terms is saved in the server settings as well.
            Until(() => ServerStore.Run(s => s.Settings.SoundtrackTos));

            Press("type " + sound);
            Press("Return");
            Down("Soundtrack.Add");
            Press("Return");
            Until(() => Stored(Brazil).PersonalSoundtrackId != null);
            string id = Stored(Brazil).PersonalSoundtrackId;
            // The sound file is copied under the soundtrack folder, named by the new personal
            // soundtrack id.
            Assert.Equal("sound", File.ReadAllText(Path.Combine(BusinessPath.SoundtrackPath, id)));
            UntilRead(() => Controller.SoundtrackHelper.PlayingSoundtrackId == id);
            Assert.True(Controller.SoundtrackHelper.GetComponent<AudioSource>().isPlaying);

            // Another item selected: the soundtrack stops.
            Press("RightArrow");
            Assert.Null(Controller.SoundtrackHelper.PlayingSoundtrackId);
            // These keys bring the selection back to Brazil, and its soundtrack plays again.
            Press("LeftArrow");
            Press("DownArrow");
            Press("Return");
            Assert.Equal("Brazil (1985)", Selected());
            UntilRead(() => Controller.SoundtrackHelper.PlayingSoundtrackId == id);

            Bar("ContextMenu.DeletePersonalSoundtrack");
            Until(() => Stored(Brazil).PersonalSoundtrackId == null);
            // Deleting clears the media's id, removes the copied file and stops playback.
            Until(() => !File.Exists(Path.Combine(BusinessPath.SoundtrackPath, id)));
            Until(() => Controller.SoundtrackHelper.PlayingSoundtrackId == null);
        }

        [Fact]
        public void DeletingASoundtrackFromTheHomeOrASynopsisRefreshesTheirButton()
        {
            // Each soundtrack id is the title's initial: "B" for Brazil and "A" for Alien. Files
            // with those names are written so both can play.
            Home(s => s.Medias.ForEach(m => m.PersonalSoundtrackId = m.Title.Substring(0, 1)));
            Directory.CreateDirectory(BusinessPath.SoundtrackPath);
            foreach (string id in new[] { "A", "B" }) File.WriteAllText(Path.Combine(BusinessPath.SoundtrackPath, id), "sound");
            Assert.Equal("Brazil (1985)", Selected());
            Bar("ContextMenu.DeletePersonalSoundtrack");
            Until(() => Stored(Brazil).PersonalSoundtrackId == null);
            Press("Menu");
            // Once deleted, the crossbar of the refreshed home button no longer offers the delete
            // entry.
            Assert.DoesNotContain("ContextMenu.DeletePersonalSoundtrack", Screen());
            Press("Escape");

            Press("RightArrow");
            // Right moves to Alien and Return opens its synopsis, where its soundtrack "A" plays.
            Press("Return");
            UntilRead(() => Controller.SoundtrackHelper.PlayingSoundtrackId == "A");
            Bar("ContextMenu.DeletePersonalSoundtrack");
            Until(() => Controller.SoundtrackHelper.PlayingSoundtrackId == null);
            Press("Menu");
            // On the synopsis too, after deletion the bar drops the entry.
            Assert.DoesNotContain("ContextMenu.DeletePersonalSoundtrack", Screen());
        }

        [Fact]
        public void ErrorsPopupListsPagesAndChoosingOneRescrapsIt()
        {
            Home(s =>
            {
                // Two-digit numbers keep names distinct as text: "Unknown01" through "Unknown12",
                // so "Unknown1" matches none by mistake.
                for (int i = 1; i <= 12; i++)
                    s.ScasErrors.Add(new MediaScas { Id = Guid.NewGuid(), Path = Path.Combine(MoviesFolder, "Unknown" + i.ToString("00") + ".mkv"), Hash = "e" + i, Type = ItemType.MediaScas });
            });
            // The crossbar entry is labelled with the error count, 12 here.
            Bar("12");
            // A page holds ten errors: Unknown01 to Unknown10 are shown, Unknown11 is not.
            Until(() => Screen().Contains("Unknown10"));
            Assert.DoesNotContain("Unknown11", Screen());
            Down("ScasError.NextPage");
            Press("Return");
            // Page two holds the last two, 11 and 12, and offers a way back.
            Until(() => Screen().Contains("Unknown12") && !Screen().Contains("Unknown01"));
            Assert.Contains("ScasError.PreviousPage", Screen());

            Down("Unknown12");
            Press("Return");
            Until(() => Screen().Contains("[Unknown12"));
            // "Unknown12" has 9 characters, so 9 presses clear the field.
            for (int i = 0; i < 9; i++) Press("Backspace", 2);
            Press("type Metropolis");
            Press("Return");
            Down("Rescrap.Validate");
            Press("Return");
            Until(() => ServerStore.Run(s => s.Medias.Any(m => m.Title == "Metropolis" && m.Path.EndsWith("Unknown12.mkv"))));
            // The identified file becomes a media with that title and path, and the error list
            // drops from 12 to 11.
            Assert.Equal(11, ServerStore.Run(s => s.ScasErrors.Count));
        }

        [Fact]
        public void ErrorsPopupShowsBusyMessageWhileAScanRuns()
        {
            Home(s => s.ScasErrors.Add(new MediaScas { Id = Guid.NewGuid(), Path = "/m/Unknown.mkv" }));
            // A running scan task makes the popup show the busy message instead of the error list.
            TaskRuns("SCAS");
            Bar("1");
            Until(() => Screen().Contains("Messages.AnotherIdentificationRunning"));
            Assert.DoesNotContain("Unknown", Screen());
        }
    }
}
