/*
 * Exercises the library scan end to end against a signed-in scene and a file-backed server. Each
 * test writes small but well-formed RIFF media (PCM WAV and single-stream AVI) into a per-instance
 * temporary folder. It then seeds the server file through SignIn, drives the controller's scan,
 * and reads the server's stored media back through ServerStore. The later tests call the folder
 * walk, the media analysis, the FourCC patch and the disc-structure helpers directly, with no
 * sign-in, to check each step in isolation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Assets.Scripts.Business;
using Assets.Scripts.Components;
using Assets.Scripts.Components.ClientTasks;
using Assets.Scripts.Components.Demo;
using Assets.Scripts.Components.TaskList;
using Assets.Scripts.Components.MediaInfo;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Applications;
using Assets.Scripts.Helpers;
using Assets.Scripts.Helpers.AnalyseHelpers;
using Newtonsoft.Json;
using UnityEngine;
using Valvatro.Api.Common;
using Valvatro.Api.Common.Results;
using Xunit;

namespace Valvatro.Tests
{
    public class ScanTests : SceneFixture
    {
        /// <summary>
        /// A fresh GUID per test instance keeps each test's media folder apart, so tests never see
        /// files written by another test.
        /// </summary>
        private readonly string _media = Path.Combine(Path.GetTempPath(), "valvatro-tests", "media-" + Guid.NewGuid().ToString("N"));

        public override void Dispose()
        {
            // The base fixture is disposed first, then the media folder is deleted recursively
            // when it exists.
            base.Dispose();
            if (Directory.Exists(_media)) Directory.Delete(_media, true);
        }

        // --- media files written by the tests ---

        /// <summary>A PCM WAV file (8 kHz, mono, 16 bits) of the given length.</summary>
        private string Wav(string name, int seconds)
        {
            // The fmt payload is format 1 (PCM), 1 channel, 8000 samples a second, 16000 bytes a
            // second and a block of 2 bytes of 16 bits. The data chunk of 16000 bytes a second
            // therefore lasts exactly the requested time: for 2 seconds that is 32000 bytes /
            // 16000 = 2.
            var format = Shorts(1, 1).Concat(Ints(8000, 16000)).Concat(Shorts(2, 16)).ToArray();
            return Write(name, Riff("WAVE", Chunk("fmt ", format), Chunk("data", new byte[16000 * seconds])));
        }

        /// <summary>
        /// Writes the bytes under the media folder, creating any missing subfolders first, and
        /// returns the full path so tests can compare it with stored media paths.
        /// </summary>
        private string Write(string name, byte[] bytes)
        {
            var path = Path.Combine(_media, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, bytes);
            return path;
        }

        /// <summary>A small AVI: one video stream of 25 frames a second, frames of 16 bytes.</summary>
        private string Avi(string name, int seconds = 2, string fourCC = "MJPG", int salt = 0)
        {
            // The main header's 40000 microseconds per frame and the stream's rate 25 over scale 1
            // both give 25 frames a second. The frame count is 25 times the length, so 3 seconds
            // is 75 frames and a runtime of 3.
            int frames = 25 * seconds;
            // These are the 14 fields of the AVI main header (56 bytes): frame duration, total
            // frames, one stream and a 320 by 240 frame size. The rest are zero.
            var avih = Ints(40000, 0, 0, 0, frames, 0, 1, 0, 320, 240, 0, 0, 0, 0);
            // Stream header: the type "vids" and the FourCC handler, then the flags, scale 1, rate
            // 25, length in frames and quality -1. Take(56) trims the header to its fixed 56-byte
            // size.
            var strh = Ascii("vids").Concat(Ascii(fourCC)).Concat(Ints(0, 0, 0, 1, 25, 0, frames, 0, -1, 0, 0, 0)).Take(56).ToArray();
            // The bitmap info header of 40 bytes holds size 40, 320x240, one plane of 24 bits and
            // the FourCC as compression. The FourCC therefore appears twice in the file, once here
            // and once in the stream header.
            var strf = Ints(40, 320, 240).Concat(Shorts(1, 24)).Concat(Ascii(fourCC)).Concat(Ints(0, 0, 0, 0, 0)).ToArray();
            // Every 16-byte frame holds its index and the salt. Files built with the same length
            // and salt are byte-identical, which gives them the same hash, while different salts
            // make them differ.
            var movi = Enumerable.Range(0, frames).SelectMany(i => Chunk("00dc", Ints(i, salt, 0, 0))).ToArray();
            return Write(name, Riff("AVI ", List("hdrl", Chunk("avih", avih), List("strl", Chunk("strh", strh), Chunk("strf", strf))), List("movi", movi)));
        }

        private static byte[] Ascii(string code)
        {
            return Encoding.ASCII.GetBytes(code);
        }

        /// <summary>
        /// BitConverter writes each value in the machine's byte order; the RIFF layouts built here
        /// are read as little-endian.
        /// </summary>
        private static byte[] Ints(params int[] values)
        {
            return values.SelectMany(BitConverter.GetBytes).ToArray();
        }

        private static byte[] Shorts(params short[] values)
        {
            return values.SelectMany(BitConverter.GetBytes).ToArray();
        }

        private static byte[] Chunk(string id, byte[] data)
        {
            // A RIFF chunk is the four-character id, the payload length, and the payload. A zero
            // pad byte follows when the length is odd, and the length written does not count that
            // pad: 5 bytes of data give 4+4+5+1 = 14 bytes.
            return Ascii(id).Concat(BitConverter.GetBytes(data.Length)).Concat(data).Concat(new byte[data.Length % 2]).ToArray();
        }

        private static byte[] List(string type, params byte[][] chunks)
        {
            // A LIST chunk's payload is its four-character type followed by the nested chunks, so
            // its length includes the type.
            return Chunk("LIST", Ascii(type).Concat(chunks.SelectMany(k => k)).ToArray());
        }

        private static byte[] Riff(string type, params byte[][] chunks)
        {
            // The outer RIFF chunk is built like a LIST. Its length covers the form type plus
            // every nested chunk and pad.
            return Chunk("RIFF", Ascii(type).Concat(chunks.SelectMany(k => k)).ToArray());
        }

        // --- the scene ---

        private const string Key = "11111111-1111-1111-1111-111111111111";

        /// <summary>
        /// A server with this account, one collection, the library folders (path and type) and the
        /// given media; the configuration holds the key, so the start signs in by itself.
        /// </summary>
        private void SignIn(object[] folders, bool scanAtLaunch = false, object medias = null, object scasErrors = null)
        {
            // The server data file must be written before StartScene so the server starts with
            // this account, the folders and the seeded media and identification errors. Null media
            // or error lists become empty arrays.
            File.WriteAllText(Path.Combine(ServerDataPath, "collection.json"), JsonConvert.SerializeObject(new
            {
                Account = new { Email = "me@home.net", Key },
                Collections = new[] { new { Collection = "c1", Alias = "Films" } },
                Settings = new { Email = "me@home.net", Theme = "Dark", Language = "en-US", InterfaceLanguage = "en-US", Folders = folders, ScanAtLauch = scanAtLaunch },
                Medias = medias ?? new object[0],
                ScasErrors = scasErrors ?? new object[0]
            }));
            // Storing the key in the local configuration makes the start sign in without going
            // through the connect view.
            RememberAccount("me@home.net", Key);
            StartScene();
            // Sign-in is over once the business singleton has settings and the controller exists;
            // the screen text is the failure message.
            Assert.True(RunUntil(() => ValvatroBusiness.Instance.Settings != null && ValvatroController.Instance != null, 300), Screen());
        }

        private static object Folder(string path, FolderType type)
        {
            return new { Path = path, Type = type.ToString() };
        }

        private ServerStore Server()
        {
            // Returns the server's store object itself, so tests read the server's current state
            // rather than the client's.
            return ServerStore.Run(s => s);
        }

        private bool ScanIsOver()
        {
            // Both conditions are required: the internal scan flag alone clears before queued
            // client tasks (hashing, analysis, sending) have finished.
            return !ValvatroBusiness.Instance.InternalScan && ClientTasksController.Instance.Count == 0;
        }

        private string MoviesFolder
        {
            get { return Path.Combine(_media, "Movies"); }
        }

        /// <summary>Starts a scan as the Identify entry does and runs it to its end.</summary>
        private void Scan()
        {
            // The false argument starts a scan the way the Identify entry does, not as the silent
            // scan at launch.
            ValvatroController.Instance.Scan(false);
            Assert.True(RunUntil(ScanIsOver, 1200), Screen());
        }

        // --- 1. scan ---

        [Fact]
        public void ScanSendsNewVideosAnalysedAndHashedAndRemovesVanishedOnes()
        {
            // Alien lasts 3 seconds (75 frames), and the episode lasts 2 seconds under a name
            // carrying season 1 episode 2. Their different salts keep their hashes apart.
            Avi("Movies/Alien.avi", 3, salt: 1);
            Write("Movies/notes.txt", Ascii("not a video"));
            Avi("Shows/Lost/Lost S01E02.avi", 2, salt: 2);
            var gone = Path.Combine(MoviesFolder, "Gone.avi");
            // Gone.avi is registered on the server under the Movies folder but is never written,
            // so the scan finds it missing from a reachable folder.
            SignIn(new[] { Folder(MoviesFolder, FolderType.Movie), Folder(Path.Combine(_media, "Shows"), FolderType.TvShow) },
                   medias: new[] { new { Id = Guid.NewGuid(), Path = gone, Type = "Movie", Hash = "00000000000000aa", Title = "Gone" } });

            // The task list closes when the scan is over.
            Scan();
            // The scan ends with the task list still on screen, so the test waits a few frames for
            // its title to disappear.
            Assert.True(RunUntil(() => !Screen().Contains(LocalizationComponent.TranslateText("Task.Title")), 50), Screen());

            var medias = Server().Medias;
            Assert.DoesNotContain(medias, k => k.Path == gone);
            // The expected values follow from the generated file: the hash is 16 lowercase hex
            // digits, the container is AVI, and the runtime is 3 seconds.
            var alien = Assert.Single(medias, k => k.Path == Path.Combine(MoviesFolder, "Alien.avi"));
            Assert.Equal(MediaType.Movie, alien.Type);
            Assert.Matches("^[0-9a-f]{16}$", alien.Hash);
            Assert.Equal("AVI", alien.TechnicalInfo.Container);
            Assert.Equal(3, alien.TechnicalInfo.Runtime);
            var episode = Assert.Single(medias, k => k.Type == MediaType.Series);
            // The file name S01E02 is expected to be stored as episode "1x2" with type Series.
            Assert.Equal("1x2", episode.Episode);
            Assert.Equal(2, episode.TechnicalInfo.Runtime);
            // Only the two videos remain: notes.txt is not a video, and Gone.avi was removed.
            Assert.Equal(2, medias.Count);
        }

        [Fact]
        public void OutOfTrialOnlyFilesGoneFromReachableFoldersAreRemoved()
        {
            Avi("Movies/Alien.avi", 1);
            var offline = Path.Combine(_media, "Offline");
            // Each seeded entry gets a hash built from its path length, which keeps the hashes of
            // these paths distinct.
            Func<string, object> media = path => new { Id = Guid.NewGuid(), Path = path, Type = "Movie", Hash = "h" + path.Length, Title = "t" };
            SignIn(new[] { Folder(MoviesFolder, FolderType.Movie), Folder(offline, FolderType.Movie) }, medias: new[]
            {
                media(Path.Combine(MoviesFolder, "Alien.avi")), media(Path.Combine(MoviesFolder, "Gone.avi")), media(Path.Combine(offline, "Away.avi"))
            });
            // Trial mode is switched off after sign-in, so the scan is not capped by the trial
            // allowance.
            ValvatroBusiness.Instance.IsCurrentUserInTrialMode = false;

            Scan();

            // Alien.avi is still on disk, so it stays. Gone.avi is missing from a reachable
            // folder, so it goes. Away.avi stays because its folder does not exist and cannot be
            // checked.
            Assert.Equal(new[] { "Alien.avi", "Away.avi" }, Server().Medias.Select(k => Path.GetFileName(k.Path)).OrderBy(k => k));
        }

        [Fact]
        public void NewMediaGoToTheServerInChunksOfHundred()
        {
            // 101 videos with distinct salts are one more than a full chunk of 100.
            for (int i = 0; i < 101; i++) Avi("Movies/Movie" + i + ".avi", 1, salt: i);
            SignIn(new[] { Folder(MoviesFolder, FolderType.Movie) });
            ValvatroBusiness.Instance.IsCurrentUserInTrialMode = false;

            // The scan is started without Scan() so the test can observe the server between the
            // two chunks.
            ValvatroController.Instance.Scan(false);

            // The first chunk is stored a frame before the second is sent.
            Assert.True(RunUntil(() => Server().Medias.Count > 0, 20000), Screen());
            // When the first chunk is observed exactly 100 media are stored; the 101st arrives
            // only with the second chunk at the end.
            Assert.Equal(100, Server().Medias.Count);
            Assert.True(RunUntil(ScanIsOver, 1200), Screen());
            Assert.Equal(101, Server().Medias.Count);
        }

        [Fact]
        public void ScanAtLaunchRunsSilentlyWhenTheSettingIsOn()
        {
            Avi("Movies/Alien.avi", 1);
            SignIn(new[] { Folder(MoviesFolder, FolderType.Movie) }, scanAtLaunch: true);
            // Sign-in alone starts the scan here, because the setting is on; no explicit Scan call
            // is made.
            Assert.True(RunUntil(() => Server().Medias.Count == 1 && ScanIsOver(), 1200), Screen());
            // A silent scan shows no internal scan disclaimer.
            Assert.DoesNotContain("Task.InternalScanDisclaimer", Screen());
        }

        // --- 2. trial limits ---

        [Fact]
        public void TrialScanAddsAtMostFiveMoviesAndShowsTheTrialTip()
        {
            // Seven distinct movies are more than the trial allowance.
            for (int i = 0; i < 7; i++) Avi("Movies/Movie" + i + ".avi", 1, salt: i);
            SignIn(new[] { Folder(MoviesFolder, FolderType.Movie) });
            // A freshly signed-in account is in trial mode by default.
            Assert.True(ValvatroBusiness.Instance.IsCurrentUserInTrialMode);

            Scan();

            // Only five of the seven are stored, and the overflow raises the flag that shows the
            // trial limit popup.
            Assert.Equal(5, Server().Medias.Count);
            Assert.True(ValvatroController.Instance.NeedToDisplayTrialTip);
            Assert.True(RunUntil(() => UnityEngine.Object.FindObjectsOfType<TrialLimitPopupComponent>().Any(), 50));
        }

        // --- 3. one scan at a time, cancel ---

        [Fact]
        public void SecondScanIsRefusedAndCancelStopsTheScan()
        {
            for (int i = 0; i < 3; i++) Avi("Movies/Movie" + i + ".avi", 1, salt: i);
            SignIn(new[] { Folder(MoviesFolder, FolderType.Movie) });

            // Both calls happen in the same frame; the second one must be refused while the first
            // is running.
            ValvatroController.Instance.Scan(false);
            ValvatroController.Instance.Scan(false);
            EngineHost.RunFrames(1, 0.1f);
            // Exactly one InternalScanTask is attached to the controller.
            Assert.Single(ValvatroController.Instance.GetComponents<InternalScanTask>());
            Assert.Contains(LocalizationComponent.TranslateText("Messages.AnotherIdentificationRunning"), Screen());
            // "> " marks the selected control on the rendered screen, and the double spaces of the
            // layout are removed before matching. The cancel button is therefore focused by
            // default.
            Assert.Contains("> " + LocalizationComponent.TranslateText("Button.Cancel"), Screen().Replace("  ", ""));

            // Return activates the focused Cancel button.
            Press("Return", 1);

            Assert.True(RunUntil(ScanIsOver, 100));
            Assert.False(ValvatroBusiness.Instance.InternalScan);
            // 50 more frames pass to show that no media reach the server after the cancel either.
            EngineHost.RunFrames(50, 0.1f);
            Assert.Empty(Server().Medias);
        }

        // --- 4. task list ---

        [Fact]
        public void TaskListShowsServerTasksAndClosesWhenTheyEnd()
        {
            // No library folders are needed; only a server task is tracked here.
            SignIn(new object[0]);
            ValvatroController.Instance.StartTask(TaskType.SCAS);
            var title = LocalizationComponent.TranslateText("Task.Title");
            // A started server task opens the task list with its title and the task's label.
            Assert.True(RunUntil(() => Screen().Contains(LocalizationComponent.TranslateText("Task.SCAS")), 50), Screen());
            Assert.Contains(title, Screen());

            // The server's task ends (the stand-in ends its tasks at a state poll).
            Run(ValvatroClient.GetState(null));

            Assert.True(RunUntil(() => !Screen().Contains(title), 50), Screen());
            // IsRequiredTaskOver counts a null result as not over, and a list that still holds the
            // task as not over. Only an empty task array counts as over.
            Assert.False(TaskNotificatorComponent.IsRequiredTaskOver(null));
            Assert.False(TaskNotificatorComponent.IsRequiredTaskOver(new TaskListResult { TaskArrays = new[] { new TaskInfo { Id = "SCAS" } } }));
            Assert.True(TaskNotificatorComponent.IsRequiredTaskOver(new TaskListResult { TaskArrays = new TaskInfo[0] }));
        }

        // --- 5. analysis on demand ---

        [Fact]
        public void ForceMediaInfoStoresTheFileNewTechnicalInfo()
        {
            var id = Guid.NewGuid();
            var wav = Wav("Movies/Song.wav", 2);
            // The server holds stale technical info (Matroska, 1 second) for a 2-second WAV, so
            // any change must come from analysing the file.
            SignIn(new[] { Folder(MoviesFolder, FolderType.Movie) },
                   medias: new[] { new { Id = id, Path = wav, Type = "Movie", Hash = "h", Title = "Song", TechnicalInfo = new { Container = "Matroska", Runtime = 1 } } });

            // Run drives the coroutine to its end before the server is read.
            Run(ValvatroController.Instance.ForceMediaInfoCoroutine(new Button { Id = id, Type = ButtonType.Movie }));

            var info = Server().Medias.Single().TechnicalInfo;
            Assert.Equal("Wave", info.Container);
            Assert.Equal(2, info.Runtime);
        }

        // --- 6. identification errors ---

        [Fact]
        public void ScanRemovesTheIdentificationErrorsItResolvesAndUpdatesTheCount()
        {
            var kept = Guid.NewGuid();
            Avi("Movies/Unknown.avi", 1);
            // Unknown.avi exists on disk and has an identification error. Deleted.avi has an error
            // but no file.
            SignIn(new[] { Folder(MoviesFolder, FolderType.Movie) }, scasErrors: new[]
            {
                new { Id = kept, Path = Path.Combine(MoviesFolder, "Unknown.avi"), Title = "Unknown" },
                new { Id = Guid.NewGuid(), Path = Path.Combine(MoviesFolder, "Deleted.avi"), Title = "Deleted" }
            });

            Scan();

            // The error whose file is gone is removed; the one for the existing file stays. That
            // file produces no new media entry either.
            Assert.Equal(kept, Assert.Single(Server().ScasErrors).Id);
            Assert.Empty(Server().Medias);
            var manager = ValvatroController.Instance.MediaScasErrorManagerComponent;
            // The manager's count follows the server's list after the scan: one error is left.
            Assert.Equal(1, manager.MediaScasErrorCount);

            // The application state poll reads the count again when the server's list changed.
            ServerStore.Run(s => { s.ScasErrors.Add(new MediaScas { Id = Guid.NewGuid() }); s.LastMediasScasErrorUpdate = DateTime.UtcNow; return 0; });
            Assert.True(RunUntil(() => manager.MediaScasErrorCount == 2, 100));
        }

        // --- the folder walk ---

        [Fact]
        public void ScanOptimizedSortsKnownNewAndErroneousFilesWithinTheTrialAllowance()
        {
            // The walk is called directly, so the scene is only started, with no sign-in, and the
            // controller is given a GetHashComponent by hand.
            StartScene();
            Assert.True(RunUntil(() => ValvatroController.Instance != null));
            ValvatroController.Instance.getHash = ValvatroController.Instance.gameObject.AddComponent<GetHashComponent>();
            var a = Avi("Movies/A.avi", 1, salt: 1);
            Avi("Movies/B.avi", 1, salt: 2);
            Avi("Movies/C.avi", 1, salt: 3);
            // The copy has A's salt and length, so its content and hash match A's.
            Avi("Movies/Copy of A.avi", 1, salt: 1);
            Avi("Movies/D.avi", 1, salt: 4);
            // A folder holding BDMV/STREAM is expected to be taken as one media at the Disc
            // folder, not as a loose stream file.
            Avi("Movies/Disc/BDMV/STREAM/00001.m2ts", 1, salt: 5);
            Write("Movies/notes.txt", Ascii("text"));
            // Empty sits outside the Movies folder and is used only by the final empty-folder
            // call.
            Directory.CreateDirectory(Path.Combine(_media, "Empty"));
            var folder = new Folder { Path = MoviesFolder, Type = FolderType.Movie };
            // D.avi has an identification error and exists. Gone.avi has an error but no file.
            var errors = new List<MediaScas> { new MediaScas { Path = MoviesFolder + "/D.avi" }, new MediaScas { Path = MoviesFolder + "/Gone.avi" } };

            // The helper runs the walk with a movie allowance of 3 and a known-path map. The map
            // ties B.avi to the key "known", which the walk's result is expected to hold with a
            // null value.
            Func<bool, bool, Dictionary<string, NewMediaContainer>> scan = (isTrial, isScanOfErrors) =>
            {
                ValvatroBusiness.Instance.IsCurrentUserInTrialMode = isTrial;
                var found = new Dictionary<string, NewMediaContainer>();
                var limits = new Dictionary<FolderType, int> { { FolderType.Movie, 3 } };
                var movies = new Dictionary<string, string> { { MoviesFolder + "/B.avi", "known" } };
                bool isEmpty;
                int count = 0;
                List<MediaScas> toDelete;
                ValvatroBusiness.Instance.ScanOptimized(found, movies, new Dictionary<string, string>(), new Dictionary<string, string>(), folder, MoviesFolder, MoviesFolder,
                                                        null, out isEmpty, ref count, errors, isScanOfErrors, limits, out toDelete);
                // The same checks hold for every run. The folder is not empty, and count equals
                // the non-null results. One error is to be deleted on a normal run, and two on a
                // scan of errors. The allowance drops to 0 in trial and stays 3 otherwise.
                Assert.False(isEmpty);
                Assert.Equal(found.Count(k => k.Value != null), count);
                Assert.Equal(isScanOfErrors ? 2 : 1, toDelete.Count);
                Assert.Equal(isTrial ? 0 : 3, limits[FolderType.Movie]);
                return found;
            };

            ValvatroController.Instance.NeedToDisplayTrialTip = false;
            var trial = scan(true, false);
            // In trial only A and C are new. B is known, the copy of A shares A's hash, and D is
            // left out because it has an error. The allowance still ends at 0 and raises the trial
            // tip flag.
            Assert.Null(trial["known"]);
            Assert.Equal(new[] { "/A.avi", "/C.avi" }, trial.Values.Where(k => k != null).Select(k => k.NewMedia.Path.Substring(MoviesFolder.Length)));
            // ContextualPath of the first new entry is A's full path as written.
            Assert.Equal(a, trial.Values.First(k => k != null).ContextualPath);
            Assert.True(ValvatroController.Instance.NeedToDisplayTrialTip);

            // A non-trial scan of errors also takes D.avi and the Disc structure, with no
            // allowance consumed.
            var full = scan(false, true);
            Assert.Equal(new[] { "/A.avi", "/C.avi", "/D.avi", "/Disc" }, full.Values.Where(k => k != null).Select(k => k.NewMedia.Path.Substring(MoviesFolder.Length)));

            bool empty;
            int none = 0;
            List<MediaScas> left;
            // A folder with nothing in it reports isEmpty, even with no error list and no
            // allowances.
            ValvatroBusiness.Instance.ScanOptimized(new Dictionary<string, NewMediaContainer>(), new Dictionary<string, string>(), new Dictionary<string, string>(), new Dictionary<string, string>(),
                                                    folder, Path.Combine(_media, "Empty"), MoviesFolder, null, out empty, ref none, null, false, new Dictionary<FolderType, int>(), out left);
            Assert.True(empty);
        }

        // --- media analysis ---

        [Fact]
        public void AnalysisReadsContainerCodecsResolutionAndRuntimeAndFailsOnOtherFiles()
        {
            StartScene();
            // The worker is used directly on a plain GameObject, outside any scan.
            var worker = new GameObject("Worker").AddComponent<MediaInfoWorkerComponent>();
            var results = new List<MediaInfoAnalyseResult>();
            // The four files are a 3-second WAV, a 4-second AVI, text under a video extension, and
            // a path that was never written.
            var files = new[] { Wav("sound.wav", 3), Avi("movie.avi", 4), Write("notes.avi", Ascii("just some text")), Path.Combine(_media, "missing.mkv") };
            bool over = false;
            worker.StartCoroutine(AnalyseAll(worker, files, results, () => over = true));
            Assert.True(RunUntil(() => over));

            // Results are collected in file order because AnalyseAll waits for each analysis
            // before starting the next.
            Assert.Equal("Wave", results[0].TechnicalInfo.Container);
            Assert.Equal(3, results[0].TechnicalInfo.Runtime);
            Assert.Equal("AVI", results[1].TechnicalInfo.Container);
            Assert.Equal(4, results[1].TechnicalInfo.Runtime);
            Assert.Equal("PCM", results[0].TechnicalInfo.AudioCodec);
            Assert.Null(results[0].TechnicalInfo.Resolution);
            Assert.Equal("JPEG", results[1].TechnicalInfo.VideoCodec);
            Assert.Equal("320x240", results[1].TechnicalInfo.Resolution);
            // The callback is expected to receive null for unreadable and missing files, which
            // keeps the list aligned with the input order.
            Assert.Null(results[2]);
            Assert.Null(results[3]);
        }

        private static IEnumerator AnalyseAll(MediaInfoWorkerComponent worker, string[] files, List<MediaInfoAnalyseResult> results, Action onOver)
        {
            foreach (var file in files)
            {
                // Yielding the coroutine returned by AnalyseFile suspends until that file's
                // analysis ends.
                yield return worker.AnalyseFile(file, false, results.Add);
            }
            onOver();
        }

        [Fact]
        public void FourCCPatchesDivXAviOnly()
        {
            var divx = Avi("divx.avi", 1, "DX50");
            var mjpg = Avi("mjpg.avi", 1);
            var wav = Wav("sound.wav", 1);

            // Only the DX50 AVI counts as supported. MJPG and WAV do not, and Update refuses the
            // MJPG file.
            Assert.True(FourCC.IsSupported(divx));
            Assert.False(FourCC.IsSupported(mjpg));
            Assert.False(FourCC.IsSupported(wav));
            Assert.False(FourCC.Update(mjpg));

            // Update rewrites both FourCC fields (stream header and bitmap header) to XVID. After
            // that the file no longer reports as supported.
            Assert.True(FourCC.Update(divx));
            Assert.False(FourCC.IsSupported(divx));
            var text = Encoding.ASCII.GetString(File.ReadAllBytes(divx));
            Assert.Equal(2, text.Split("XVID").Length - 1);
            Assert.DoesNotContain("DX50", text);
        }

        [Fact]
        public void DiscStructureIsPlayedThroughItsLargestStream()
        {
            Write("Disc/BDMV/STREAM/00001.m2ts", new byte[10]);
            Write("Disc/BDMV/STREAM/00002.m2ts", new byte[100]);
            Write("Folder/small.mkv", new byte[10]);
            var big = Write("Folder/sub/big.mkv", new byte[100]);
            string pathToPlay;

            // A folder containing BDMV is typed as a Blu-ray structure. An .ISO name is typed as
            // an ISO image from its name alone, and the uppercase extension is matched.
            Assert.Equal(MediaFileType.StructureBluray, AnalyseHelper.GetMediaFileTypeFromFolder(Path.Combine(_media, "Disc")));
            Assert.Equal(MediaFileType.IsoBluray, AnalyseHelper.GetMediaFileTypeFromFolder("film.ISO"));
            // In a disc structure the larger stream, 00002 at 100 bytes, wins. The helper returns
            // its clip-info path under CLIPINF, while the path to play is the disc root.
            Assert.Equal(Path.Combine(_media, "Disc", "BDMV", "CLIPINF", "00002.clpi"), AnalyseHelper.GetBestFileInStructure(Path.Combine(_media, "Disc"), out pathToPlay));
            Assert.Equal(Path.Combine(_media, "Disc"), pathToPlay);
            // In an ordinary folder the largest file is searched through subfolders too, and that
            // same file is the one played.
            Assert.Equal(big, AnalyseHelper.GetBestFileInStructure(Path.Combine(_media, "Folder"), out pathToPlay));
            Assert.Equal(big, pathToPlay);
        }
    }
}
