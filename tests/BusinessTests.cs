/*
 * Tests of the business layer, run against the data folders and scene that SceneFixture provides:
 * configuration saving and reloading, DbVersion migrations, languages, the parental code, roles,
 * version compatibility, picture download and caching, and the HTTP and worker-thread helpers.
 * Most tests seed files under DataPath or ServerDataPath first and only then touch
 * ValvatroBusiness.Instance, because the instance reads configuration.dat and runs migrations when
 * it is created. ValvatroBusiness.Reset drops that singleton so the next access reads the disk
 * again. The tests share these singletons and the same folders, which is why the assembly turns
 * off parallel test runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Assets.Scripts.Business;
using Assets.Scripts.Business.Pictures;
using Assets.Scripts.Business.Results;
using Assets.Scripts.Components;
using Assets.Scripts.Controllers;
using Assets.Scripts.Framework;
using Assets.Scripts.Helpers;
using Assets.Scripts.Helpers.AnalyseHelpers;
using Newtonsoft.Json;
using UnityEngine;
using Valvatro.Api.Common;
using Valvatro.Api.Common.Results;
using Xunit;

namespace Valvatro.Tests
{
    /// <summary>
    /// DataPath, ServerDataPath, StartScene, RunUntil, Screen and Run come from SceneFixture.
    /// </summary>
    public class BusinessTests : SceneFixture
    {
        /// <summary>
        /// This value is both the configuration's AuthKey and the folder name under DataPath where
        /// the per-collection cache lives (see PrepareUserFolder).
        /// </summary>
        private const string Key = "0f3c";
        private const string Collection = "c1";

        /// <summary>
        /// The stored configuration is plain JSON, so tests can write it or break it directly and
        /// read it back with Json.NET.
        /// </summary>
        private string ConfigurationPath
        {
            get { return Path.Combine(DataPath, "configuration.dat"); }
        }

        /// <summary>
        /// Reads the file rather than the in-memory object, to check that a change was actually
        /// persisted.
        /// </summary>
        private Configuration StoredConfiguration()
        {
            return JsonConvert.DeserializeObject<Configuration>(File.ReadAllText(ConfigurationPath));
        }

        // --- 1. Configuration ---

        [Fact]
        public void ConfigurationSavedIsReadBackByTheNextStart()
        {
            // Every persisted field gets a non-default value, so a field lost by the save or the
            // load fails its own assertion after the reload.
            var configuration = ValvatroBusiness.Instance.Configuration;
            configuration.LastCultureUsed = "fr-FR";
            configuration.LastCollectionUsed = Collection;
            configuration.LastCollectionUsedAlias = "Films";
            configuration.Email = "a@b.c";
            configuration.AuthKey = Key;
            configuration.IsOffline = true;
            configuration.LastGlobalAlertIndex = 12;
            configuration.ThemeVariation = "Dark_Blue";
            // Only "MainMenu" is marked done; "Synopsis" is never set, so it must read back as not
            // done.
            configuration.UpdateSequenceState("MainMenu", true);
            // The key is a UNC-style path with backslashes, which checks that such dictionary keys
            // survive the JSON round trip.
            configuration.Credentials["\\\\nas\\Videos"] = new Credential { User = "u", CryptedPassword = "p" };
            configuration.GetCollectionDate(Collection).DateLastSynchro = 42;
            // The save has to happen before Reset; without it the reloaded instance would see
            // whatever file was there before.
            ValvatroBusiness.Instance.SaveConfiguration();

            // After Reset the next Instance access builds a new business object from
            // configuration.dat.
            ValvatroBusiness.Reset();
            var read = ValvatroBusiness.Instance;

            Assert.Equal("fr-FR", read.Configuration.LastCultureUsed);
            // Collection and AuthKey on the business object are checked here; they must come back
            // from LastCollectionUsed and AuthKey in the configuration.
            Assert.Equal(Collection, read.Collection);
            Assert.Equal("Films", read.Configuration.LastCollectionUsedAlias);
            Assert.Equal("a@b.c", read.Configuration.Email);
            Assert.Equal(Key, read.AuthKey);
            Assert.True(read.Configuration.IsOffline);
            Assert.Equal(12, read.Configuration.LastGlobalAlertIndex);
            Assert.Equal("Dark_Blue", read.Configuration.ThemeVariation);
            Assert.True(read.Configuration.IsSequenceDone("MainMenu"));
            Assert.False(read.Configuration.IsSequenceDone("Synopsis"));
            Assert.Equal("u", read.Configuration.Credentials["\\\\nas\\Videos"].User);
            Assert.Equal(42, read.Configuration.GetCollectionDate(Collection).DateLastSynchro);
        }

        /// <summary>
        /// With null no file is written; the other row is malformed JSON. Both must give a fresh
        /// configuration rather than an exception.
        /// </summary>
        [Theory]
        [InlineData(null)]
        [InlineData("{ not json")]
        public void MissingOrUnreadableConfigurationGivesANewOneWithNothingToMigrate(string content)
        {
            // Null stands for "no configuration file at all".
            if (content != null)
            {
                File.WriteAllText(ConfigurationPath, content);
            }

            var configuration = ValvatroBusiness.Instance.Configuration;

            Assert.Null(configuration.LastCultureUsed);
            Assert.Null(configuration.AuthKey);
            // A new configuration starts at DbVersion 3, the version the migration tests end at,
            // so there is nothing left to migrate.
            Assert.Equal(3, configuration.DbVersion);
        }

        // --- 2. Migrations ---

        private string PrepareUserFolder(int dbVersion, params string[] cacheLines)
        {
            // Writes a configuration at the given DbVersion and a LocalCacheDB.dat holding the
            // given lines, then returns the cache path. DateLastSynchro is 99 so a test can tell
            // whether a migration reset it; credential "a" has an empty User and "b" a full one.
            var configuration = new Configuration { DbVersion = dbVersion, AuthKey = Key, LastCollectionUsed = Collection };
            configuration.GetCollectionDate(Collection).DateLastSynchro = 99;
            configuration.Credentials["a"] = new Credential { User = "", CryptedPassword = "RKq7+6j7504WnWWdZVjzfR==" };
            configuration.Credentials["b"] = new Credential { User = "me", CryptedPassword = "secret" };
            File.WriteAllText(ConfigurationPath, JsonConvert.SerializeObject(configuration));
            // Migrations look for the cache at DataPath/AuthKey/collection, so the folder has to
            // match Key and Collection.
            var folder = Path.Combine(DataPath, Key, Collection);
            Directory.CreateDirectory(folder);
            var cache = Path.Combine(folder, "LocalCacheDB.dat");
            File.WriteAllLines(cache, cacheLines);
            return cache;
        }

        [Fact]
        public void MigrationsFromVersionZeroDropTheCacheAndClearPlaceholderCredentials()
        {
            // From version 0 every migration runs: the cache file is deleted, the sync date goes
            // back to 0 and the credential with an empty user is cleared.
            var cache = PrepareUserFolder(0, "a.mkv");

            var configuration = ValvatroBusiness.Instance.Configuration;

            Assert.False(File.Exists(cache));
            Assert.Equal(0, configuration.GetCollectionDate(Collection).DateLastSynchro);
            // Only the entry with an empty User is cleared, down to null for both fields; "b"
            // keeps its user and password unchanged.
            Assert.Null(configuration.Credentials["a"].User);
            Assert.Null(configuration.Credentials["a"].CryptedPassword);
            Assert.Equal("me", configuration.Credentials["b"].User);
            Assert.Equal("secret", configuration.Credentials["b"].CryptedPassword);
            // The migrated configuration is written back with DbVersion 3, so the migrations do
            // not run again on the next start.
            var stored = StoredConfiguration();
            Assert.Equal(3, stored.DbVersion);
            Assert.Null(stored.Credentials["a"].CryptedPassword);
        }

        [Fact]
        public void MigrationFromVersionOneOnlyDropsTheIsoLines()
        {
            // From version 1 only the later step runs: lines ending in .iso are removed in any
            // letter case ("b.ISO" and "c.iso"), the other lines keep their order, and the sync
            // date stays at 99.
            var cache = PrepareUserFolder(1, "a.mkv", "b.ISO", "c.iso", "d.avi");

            var configuration = ValvatroBusiness.Instance.Configuration;

            Assert.Equal(new[] { "a.mkv", "d.avi" }, File.ReadAllLines(cache));
            Assert.Equal(99, configuration.GetCollectionDate(Collection).DateLastSynchro);
            Assert.Equal(3, StoredConfiguration().DbVersion);
        }

        [Fact]
        public void MigrationsAtTheStoredVersionDoNotRun()
        {
            // At version 3 nothing runs: the cache keeps even an .iso line, and the empty user is
            // not turned into null.
            var cache = PrepareUserFolder(3, "b.iso");

            var configuration = ValvatroBusiness.Instance.Configuration;

            Assert.True(File.Exists(cache));
            Assert.Equal("", configuration.Credentials["a"].User);
        }

        // --- 3. Languages ---

        [Theory]
        [InlineData(null)]
        [InlineData("{\"ServicePort\":9111}")] // an older one, saved before the first sign-in: no key
        public void FirstStartUsesEnglishAndOffersTheLanguages(string content)
        {
            // Null means no file; the other row is an older configuration that has no AuthKey.
            // Both must be treated as a first start.
            if (content != null)
            {
                File.WriteAllText(ConfigurationPath, content);
            }

            // On a first start the language choice is offered, so the test waits until French
            // appears in that list.
            StartScene();

            Assert.True(RunUntil(() => Screen().Contains("français (France)")), Screen());
            // The culture stays en-US until the user picks another language.
            Assert.Equal("en-US", LanguageContext.Instance.Culture.Name);
            Assert.Contains("English (United States)", Screen());
            Assert.Contains("Deutsch (Deutschland)", Screen());
            // The start leaves DbVersion at 3 in both cases.
            Assert.Equal(3, ValvatroBusiness.Instance.Configuration.DbVersion);
        }

        [Fact]
        public void TranslateTextShowsTheKeyFormattedInTheCultureSet()
        {
            // The resources have to be loaded before a culture is set and before any text is
            // translated.
            LanguageLoader.LoadRessource();
            LanguageLoader.SetCultureInfo(CultureInfo.CreateSpecificCulture("fr-FR"));

            Assert.Equal("fr-FR", LanguageContext.Instance.Culture.Name);
            // A key with no translation comes back unchanged.
            Assert.Equal("Button.Yes", "Button.Yes".TranslateText());
            // The arguments go through string.Format after the lookup: "{0}" takes 3 and the
            // doubled braces become "{1}", giving "3 of {1}".
            Assert.Equal("3 of {1}", "{0} of {{1}}".TranslateText(3));
            // This overload takes its culture as an argument instead of using the one set in
            // LanguageContext.
            Assert.Equal("Button.No", LocalizationComponent.TranslateText("Button.No", CultureInfo.CreateSpecificCulture("de-DE")));
            // English comes first in the quick-access order of languages.
            Assert.Equal("en-US", LanguageDictionary.GetQuickAccessOrderLanguages().First().Name);
        }

        // --- 4. Parental code ---

        [Fact]
        public void ParentalCodeIsCheckedAndAClearedCodeLeavesChildModeUnconfigured()
        {
            var business = ValvatroBusiness.Instance;
            // A fresh Settings object has no parental code, so control starts unconfigured.
            business.Settings = new Settings();
            Assert.False(business.IsParentalControlConfigured);

            // Child mode can be switched on before any code is set.
            business.ActiveParentalControl(true);
            Assert.True(business.IsParentalControlActive);

            business.SetParentalCode("1234");
            Assert.True(business.IsParentalControlConfigured);
            // Only the exact code that was set passes the check.
            Assert.False(business.CheckParentalCode("0000"));
            Assert.True(business.CheckParentalCode("1234"));
            business.ActiveParentalControl(false);
            Assert.False(business.IsParentalControlActive);

            // Setting a null code returns parental control to unconfigured.
            business.SetParentalCode(null);
            Assert.False(business.IsParentalControlConfigured);
        }

        // --- 5. Roles and mode ---

        [Theory]
        [InlineData(new string[0], false, false)]
        [InlineData(new[] { "Tester" }, false, true)]
        [InlineData(new[] { "Admin" }, true, true)]
        public void RolesOfTheAuthAnswerDecideAdminAndTester(string[] roles, bool isAdmin, bool isAdminOrTester)
        {
            // The Auth call reads its answer from collection.json on the server side; only
            // Account.RoleNames matters to this test.
            File.WriteAllText(Path.Combine(ServerDataPath, "collection.json"),
                JsonConvert.SerializeObject(new { Account = new { RoleNames = roles } }));
            AuthResult auth = null;
            // Auth returns an enumerator; running MoveNext until it ends completes the call on
            // this thread, and its callback stores the result.
            var call = ValvatroClient.Auth("a@b.c", null, k => auth = k);
            while (call.MoveNext())
            {
            }

            // The roles are copied onto the business object by hand, as a sign-in would do.
            ValvatroBusiness.Instance.RoleNames = auth.RoleNames;

            // "Tester" counts only for admin-or-tester, while "Admin" counts for both; no roles
            // gives neither. The behaviour mode stays Standalone in every case.
            Assert.Equal(isAdmin, ValvatroBusiness.Instance.IsAdminUser);
            Assert.Equal(isAdminOrTester, ValvatroBusiness.Instance.IsCurrentUserAdminOrTester);
            Assert.Equal(ValvatroBehaviourModeEnum.Standalone, ValvatroBusiness.Instance.CurrentBehaviour);
        }

        // --- 6. Version check ---

        [Theory]
        [InlineData("1.0", "1.0", Compatibility.Ok)]
        [InlineData("1.0.7", "0.9", Compatibility.Ok)]
        [InlineData("1.0", "1.1", Compatibility.UpdateUnityNeeded)]
        [InlineData("0.9", "1.0", Compatibility.UpdateServerNeeded)]
        [InlineData(null, "1.0", Compatibility.NotReachable)]
        [InlineData("1.0", "", Compatibility.NotReachable)]
        public void ServerAndRequiredVersionsAreComparedWithThisClient(string server, string required, Compatibility expected)
        {
            // This client reports "1.0". Server 1.0 with required 1.1 means this client is too old
            // (UpdateUnityNeeded); server 0.9 with required 1.0 means the server is too old; a
            // null server or an empty required version gives NotReachable.
            Assert.Equal("1.0", UnityVersion.Version);
            Assert.Equal(expected, NetworkAnalyse.IsCompatible(server, required));
        }

        // --- 7. Pictures ---

        private static byte[] Png(int width, int height)
        {
            // Builds just enough of a PNG header for the picture code to read its size: width at
            // offset 16 and height at offset 20 as big-endian ints. Reverse turns BitConverter's
            // little-endian bytes around on a little-endian host, so a width of 40 becomes 00 00
            // 00 28.
            var png = new byte[32];
            new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }.CopyTo(png, 0);
            BitConverter.GetBytes(width).Reverse().ToArray().CopyTo(png, 16);
            BitConverter.GetBytes(height).Reverse().ToArray().CopyTo(png, 20);
            return png;
        }

        [Fact]
        public void GetSpriteDownloadsFromTheServerCachesAndThenReadsTheCache()
        {
            // The server serves a picture from Pictures under its hash with a .jpg name.
            Directory.CreateDirectory(Path.Combine(ServerDataPath, "Pictures"));
            File.WriteAllBytes(Path.Combine(ServerDataPath, "Pictures", "h1.jpg"), Png(40, 20));
            StartScene();
            // Two frames give the scene's components time to start before the first download is
            // asked for.
            EngineHost.RunFrames(2, 0.1f);

            Sprite sprite = null;
            // The picture arrives with its size, is stored as DataPath/Background/h1.jpg, and
            // nothing is left behind in DownloadCache.
            Run(ValvatroBusiness.Instance.GetSprite("h1", PictureTypeEnum.Background, 40, 20, k => sprite = k, true));

            Assert.Equal(40, sprite.texture.width);
            Assert.Equal(20, sprite.texture.height);
            var cached = Path.Combine(DataPath, "Background", "h1.jpg");
            Assert.True(File.Exists(cached));
            Assert.Empty(Directory.GetFiles(Path.Combine(DataPath, "DownloadCache")));

            // With the server copy gone, the second call can only get its sprite from the local
            // cache.
            File.Delete(Path.Combine(ServerDataPath, "Pictures", "h1.jpg"));
            sprite = null;
            Run(ValvatroBusiness.Instance.GetSprite("h1", PictureTypeEnum.Background, 40, 20, k => sprite = k, false));
            Assert.NotNull(sprite);

            bool called = false;
            // For an unknown hash the callback is still called, with a null sprite, so callers are
            // never left waiting.
            Run(ValvatroBusiness.Instance.GetSprite("none", PictureTypeEnum.Thumbnail, 40, 20, k => { called = true; sprite = k; }, false));
            Assert.True(called);
            Assert.Null(sprite);
        }

        [Fact]
        public void ResetManagerDropsThePendingDownloads()
        {
            StartScene();
            EngineHost.RunFrames(2, 0.1f);
            var manager = ValvatroPictureDownloadManager.Instance;
            var destination = Path.Combine(DataPath, "Thumbnail", "h2.jpg");
            Directory.CreateDirectory(Path.Combine(ServerDataPath, "Pictures"));
            File.WriteAllBytes(Path.Combine(ServerDataPath, "Pictures", "h2.jpg"), Png(4, 4));

            // Two requests for the same hash and destination are both left pending: their first
            // MoveNext returns true.
            var first = manager.AskDownloadFavouriteSceneThumbnail("h2", destination, false);
            var second = manager.AskDownloadFavouriteSceneThumbnail("h2", destination, false);
            Assert.True(first.MoveNext());
            Assert.True(second.MoveNext());
            // ResetManager ends both enumerators and drops their downloads, so nothing is written
            // even after more frames.
            manager.ResetManager();

            Assert.False(first.MoveNext());
            Assert.False(second.MoveNext());
            EngineHost.RunFrames(5, 0.1f);
            Assert.False(File.Exists(destination));
        }

        [Fact]
        public void TheStartEmptiesTheDownloadCache()
        {
            // A leftover partial file simulates a download that a previous run did not finish.
            var cache = Path.Combine(DataPath, "DownloadCache");
            Directory.CreateDirectory(cache);
            File.WriteAllText(Path.Combine(cache, "partial"), "x");

            StartScene();

            // The scene start has to empty DownloadCache.
            Assert.True(RunUntil(() => Directory.GetFiles(cache).Length == 0));
        }

        [Fact]
        public void StructureTypeIsBdmvForABluRayFolder()
        {
            var movie = Path.Combine(DataPath, "Movie");
            Directory.CreateDirectory(movie);
            // A folder counts as Simple until it contains a BDMV subfolder.
            Assert.Equal(StructureType.Simple, ValvatroBusiness.Instance.GetStructureType(movie));
            Directory.CreateDirectory(Path.Combine(movie, "BDMV"));
            Assert.Equal(StructureType.BDMV, ValvatroBusiness.Instance.GetStructureType(movie));
        }

        [Fact]
        public void TitleIsCleanedIntoAFileName()
        {
            // The title is trimmed, the colon, question mark and trailing dots are dropped, the
            // resulting double space becomes one, and "e" followed by a combining grave accent is
            // composed into "è".
            Assert.Equal("Alien Le huitième passager", PathHelper.NormalizeAndCleanTitle(" Alien : Le huitie\u0300me passager?... "));
        }

        // --- 8. HTTP and worker threads ---

        private static int FreePort()
        {
            // Port 0 lets the system pick a free port; the listener is stopped right away so the
            // HttpListener can bind to that port.
            var listener = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void WebRequestHelperGetsPostsAndTimesOut()
        {
            int port = FreePort();
            var prefix = "http://127.0.0.1:" + port + "/";
            // The server answers with the method, the body, the X-Test header and an "é", so the
            // replies also check UTF-8 decoding. "/slow" waits 1500 ms and "/missing" answers 404.
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(prefix);
                listener.Start();
                var server = new Thread(() =>
                {
                    while (listener.IsListening)
                    {
                        HttpListenerContext context;
                        try
                        {
                            // GetContext throws once the listener is stopped or disposed, and that
                            // ends the server thread.
                            context = listener.GetContext();
                        }
                        catch (HttpListenerException)
                        {
                            return;
                        }
                        catch (ObjectDisposedException)
                        {
                            return;
                        }

                        var body = new StreamReader(context.Request.InputStream).ReadToEnd();
                        if (context.Request.Url.AbsolutePath == "/slow")
                        {
                            Thread.Sleep(1500);
                        }
                        var answer = Encoding.UTF8.GetBytes(context.Request.HttpMethod + " " + body + " " + context.Request.Headers["X-Test"] + " é");
                        // Write errors are ignored because the client may already have given up,
                        // as the 200 ms "/slow" call does.
                        try
                        {
                            context.Response.StatusCode = context.Request.Url.AbsolutePath == "/missing" ? 404 : 200;
                            context.Response.OutputStream.Write(answer, 0, answer.Length);
                            context.Response.Close();
                        }
                        catch (Exception)
                        {
                        }
                    }
                }) { IsBackground = true };
                server.Start();

                var helper = new WebRequestHelper();
                // A GET with no body and no header answers "GET", then an empty body and an empty
                // header, each after a space, then " é".
                Assert.Equal("GET   é", Encoding.UTF8.GetString(helper.GetData(prefix + "a")));
                // The extra headers and the body are sent, and the 2000 ms timeout leaves plenty
                // of time.
                Assert.Equal("POST {} 1 é", helper.GetStringUtf8(prefix + "a", new Dictionary<string, string> { { "X-Test", "1" } }, Encoding.UTF8.GetBytes("{}"), 2000));
                // A 404 status has to surface as an exception.
                Assert.ThrowsAny<Exception>(() => helper.GetStringUtf8(prefix + "missing", null, null, 2000));
                // The 200 ms timeout ends before the 1500 ms sleep, so the call is cancelled.
                Assert.ThrowsAny<OperationCanceledException>(() => helper.GetStringUtf8(prefix + "slow", null, null, 200));
                listener.Stop();
            }
        }

        [Fact]
        public void ThreadedMethodRunsOnAWorkerThreadAndReportsExceptionAndTimeout()
        {
            // The worker id starts equal to the caller's, so an unchanged value would mean the
            // method ran on the calling thread.
            int caller = Thread.CurrentThread.ManagedThreadId;
            int worker = caller;
            var run = new ThreadedMethod(() => worker = Thread.CurrentThread.ManagedThreadId);
            // WaitThreadOver is an enumerator that keeps yielding until the thread is over; the
            // short sleeps keep the loop from spinning.
            var wait = run.WaitThreadOver();
            while (wait.MoveNext())
            {
                Thread.Sleep(1);
            }
            Assert.NotEqual(caller, worker);
            Assert.Null(run.Exception);

            // The exception is captured in Exception instead of being thrown to the waiter.
            var failing = new ThreadedMethod(() => throw new IOException("disk"));
            wait = failing.WaitThreadOver();
            while (wait.MoveNext())
            {
                Thread.Sleep(1);
            }
            Assert.Equal("disk", failing.Exception.Message);

            // The 50 ms limit is much shorter than the 2000 ms sleep, so the wait ends with
            // HasTimedOut set.
            var slow = new ThreadedMethod(() => Thread.Sleep(2000), TimeSpan.FromMilliseconds(50));
            wait = slow.WaitThreadOver();
            while (wait.MoveNext())
            {
                Thread.Sleep(1);
            }
            Assert.True(slow.HasTimedOut);
        }
    }
}
