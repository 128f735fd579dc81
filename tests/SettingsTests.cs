/*
 * UI-level checks of the settings screens, account changes, licence, themes, tool views and child
 * mode, driven through the controller on a signed-in scene. Each test seeds the server's data file
 * as raw JSON, starts the scene, then finds controls by label, focuses them through the event
 * system and sends key presses. Results are checked on the rendered screen text, on the client
 * configuration, and by reparsing the server file after each change. Several tests depend on the
 * controller being rebuilt after a change, which they detect by comparing instances.
 */
using System;
using System.IO;
using System.Linq;
using Assets.Scripts.Business;
using Assets.Scripts.Controllers.Applications;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Valvatro.Tests
{
    /// <summary>
    /// Settings, account, licence, theme, the tool views and the child mode, opened through
    /// ValvatroController's methods on a signed-in scene.
    /// </summary>
    public class SettingsTests : SceneFixture
    {
        private const string Key = "11111111-1111-1111-1111-111111111111";

        /// <summary>
        /// A server with this account, two collections and the given settings and media; the
        /// configuration holds the key and collection, so the start signs in by itself.
        /// </summary>
        private void SignIn(string settings = "", string medias = "[]", string notifications = "[]")
        {
            // The JSON is concatenated by hand. The settings argument must start with a comma,
            // because it is appended inside the Settings object after the language fields. The
            // media and notification arguments must be JSON arrays.
            File.WriteAllText(Path.Combine(ServerDataPath, "collection.json"),
                "{\"Account\":{\"Email\":\"me@home.net\",\"Key\":\"" + Key + "\"}," +
                "\"Collections\":[{\"Collection\":\"c1\",\"Alias\":\"Films\"},{\"Collection\":\"c2\",\"Alias\":\"Kids\"}]," +
                "\"Settings\":{\"Email\":\"me@home.net\",\"Theme\":\"Dark\",\"Language\":\"en-US\",\"InterfaceLanguage\":\"en-US\"" + settings + "}," +
                "\"Medias\":" + medias + ",\"Notifications\":" + notifications + "}");
            // The callback also records a second known user with key "k2", so the email change can
            // show that other entries are kept.
            RememberAccount("me@home.net", Key, c => c.KnowedUsers["old@home.net"] = "k2");
            StartScene();
            Assert.True(RunUntil(() => ValvatroBusiness.Instance.Settings != null && ValvatroController.Instance != null, 300), Screen());
            // A few more frames let the home screen settle before the test sends any input.
            EngineHost.RunFrames(5, 0.1f);
        }

        private JObject Server()
        {
            // The file is parsed again on every call, so each read sees the server's latest save.
            return JObject.Parse(File.ReadAllText(Path.Combine(ServerDataPath, "collection.json")));
        }

        /// <summary>Selects the control shown with this text (or named so) and presses Return on it.</summary>
        private void Submit(string label)
        {
            Select(label);
            Press("Return", 10);
        }

        private void Select(string label)
        {
            // Only active components that take Submit events are considered. A control matches by
            // its GameObject name or by any child Text, and the last match in the
            // FindObjectsOfType order is used.
            var control = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>()
                .Where(c => c is ISubmitHandler && c.isActiveAndEnabled)
                .Select(c => c.gameObject)
                .LastOrDefault(go => go.name == label || go.GetComponentsInChildren<Text>().Any(t => t.text == label));
            Assert.True(control != null, "no control " + label + "\n" + Screen());
            // Selecting through the event system moves the focus as navigation would. Two frames
            // let the selection take effect before a key is pressed.
            EventSystem.current.SetSelectedGameObject(control);
            EngineHost.RunFrames(2, 0.1f);
        }

        /// <summary>Types into the focused field once it has taken the focus.</summary>
        private void Type(string text)
        {
            // The two frames let a field opened by the previous step take the focus before the
            // text is sent.
            EngineHost.RunFrames(2, 0.1f);
            Press("type " + text);
        }

        private void Open(Action show, string expected)
        {
            // The view is shown, then the test waits until the expected text is rendered, plus two
            // frames for its focus to settle.
            show();
            Assert.True(RunUntil(() => Screen().Contains(expected), 100), Screen());
            EngineHost.RunFrames(2, 0.1f);
        }

        [Fact]
        public void SettingsShowSectionsAndSaveTheirChangeOnTheServer()
        {
            // The seeded four-digit code makes parental control start switched on.
            SignIn(",\"ParentalControlCode\":\"1234\"");
            Open(ValvatroController.Instance.ShowSettings, "AccountConfigView.Header");
            string screen = Screen();
            foreach (string row in new[] { "SettingsTabOptions.Theme", "Dark", "me@home.net", "Server", "Films", "[x] SettingsTabOptions.ActiveParentalControl", "AccountConfigView.TokenAdded" })
            {
                Assert.Contains(row, screen);
            }

            // The parental toggle turned off clears the code; closing saves the settings on the server.
            Submit("SettingsTabOptions.ActiveParentalControl");
            Assert.Contains("[ ] SettingsTabOptions.ActiveParentalControl", Screen());
            Press("Escape");
            // The save happens only when the settings close, so the test waits for the server file
            // to hold a null code.
            Assert.True(RunUntil(() => Server()["Settings"]["ParentalControlCode"].Type == JTokenType.Null, 50));
            Assert.DoesNotContain("AccountConfigView.Header", Screen());
        }

        [Fact]
        public void ParentalToggleRegistersAFourDigitCode()
        {
            SignIn();
            Open(ValvatroController.Instance.ShowSettings, "AccountConfigView.Header");
            // With no code configured, switching the toggle on asks for a code to set up.
            Submit("SettingsTabOptions.ActiveParentalControl");
            Assert.True(RunUntil(() => Screen().Contains("ParentalControl.SetupParentalCode"), 50), Screen());
            Type("4321");
            // The four typed digits become the settings' code at once, with no confirmation step.
            Assert.Equal("4321", ValvatroBusiness.Instance.Settings.ParentalControlCode);
            Assert.True(ValvatroBusiness.Instance.IsParentalControlConfigured);
        }

        [Fact]
        public void ThemeSelectorListsPreviewsAndAppliesTheChosenTheme()
        {
            SignIn();
            Open(ValvatroController.Instance.ShowSettings, "SettingsTabOptions.Theme");
            var controller = ValvatroController.Instance;
            Submit("Dark");
            // The focus enters the list: the first theme is focused and previewed under its name; Return applies it.
            Assert.True(RunUntil(() => Selected() == "Dark" && Screen().Split('\n').Count(k => k.Trim() == "Dark" || k.Trim() == "> Dark") == 3, 50), Screen());
            // Its entries refer to the selector that holds them: none makes a second one.
            EngineHost.RunFrames(5, 0.1f);
            Assert.Single(UnityEngine.Object.FindObjectsOfType<Assets.Scripts.Components.Settings.Theme.ThemeSelectorComponent>());
            Press("Return");
            // Applying a theme saves it on the server and rebuilds the controller, which the
            // changed instance shows.
            Assert.True(RunUntil(() => (string)Server()["Settings"]["Theme"] == "Dark" && ValvatroController.Instance != controller, 100));
        }

        [Fact]
        public void ChangeEmailGoesThroughTheValidationCodeAndUpdatesKnownUsers()
        {
            SignIn();
            Open(ValvatroController.Instance.ShowSettings, "AccountConfigView.ChangeEmail");
            Submit("AccountConfigView.ChangeEmail");
            // The new-address field shows either its label or the empty field marker "[_]".
            Assert.True(RunUntil(() => Screen().Contains("AccountConfigView.NewEmail") || Screen().Contains("[_]"), 50), Screen());
            // The address is typed in mixed case; the check below expects it stored in lowercase.
            Type("New@Home.net");
            Press("Return");
            Assert.True(RunUntil(() => Screen().Contains("ValidationCode.Title"), 50), Screen());
            // The validation code is taken as the second space-separated word of the cloud mail
            // file.
            string code = File.ReadAllText(Path.Combine(ServerDataPath, "cloud-mail.txt")).Split(' ')[1];
            // A wrong code asks again; the right one applies the change.
            Type((code == "0000" ? "1111" : "0000"));
            Assert.True(RunUntil(() => Screen().Contains("ValidationCode.Title"), 50), Screen());
            Type(code);
            Assert.True(RunUntil(() => ValvatroBusiness.Instance.Configuration.Email == "new@home.net", 100), Screen());
            var users = ValvatroBusiness.Instance.Configuration.KnowedUsers;
            // The known-users map moves the key to the new address, drops the old address and
            // leaves the other user untouched.
            Assert.Equal(Key, users["new@home.net"]);
            Assert.False(users.ContainsKey("me@home.net"));
            Assert.Equal("k2", users["old@home.net"]);
            // The rebuilt controller signs the account in again under its new address.
            Assert.True(RunUntil(() => ValvatroBusiness.Instance.Settings?.Email == "new@home.net", 300), Screen());
        }

        [Fact]
        public void SameOrMalformedAddressIsRefused()
        {
            SignIn();
            Open(ValvatroController.Instance.ShowSettings, "AccountConfigView.ChangeEmail");
            // The first address differs only in case from the current one, so it counts as the
            // same. The second has no valid form. Neither may reach the validation step.
            foreach (string address in new[] { "ME@home.net", "not-an-address" })
            {
                Submit("AccountConfigView.ChangeEmail");
                Assert.True(RunUntil(() => Screen().Contains("[_]"), 50), Screen());
                Type(address);
                Press("Return");
                EngineHost.RunFrames(10, 0.1f);
                Assert.DoesNotContain("ValidationCode.Title", Screen());
            }
            // The configuration still holds the original address.
            Assert.Equal("me@home.net", ValvatroBusiness.Instance.Configuration.Email);
        }

        [Fact]
        public void DisconnectReturnsToTheConnectView()
        {
            SignIn();
            Open(ValvatroController.Instance.ShowSettings, "AccountConfigView.Disconnect");
            var controller = ValvatroController.Instance;
            Submit("AccountConfigView.Disconnect");
            // The controller is rebuilt on a configuration that forces the connect view.
            Assert.True(RunUntil(() => ValvatroController.Instance != controller, 20));
            // The rebuilt controller's configuration has ForceSelectServer set, which is what
            // brings up the connect view.
            Assert.True(ValvatroBusiness.Instance.Configuration.ForceSelectServer);
            // The new controller starts on the connect view, on the last account, its server and collection.
            Assert.True(RunUntil(() => Screen().Contains("> Connect.Connect"), 100), Screen());
            Assert.Contains("me@home.net", Screen());
            Assert.Contains(" - Connect.ServerOk", Screen());
            Assert.Contains("Films", Screen());
        }

        [Fact]
        public void LicenceTokensAndSubscriptionAreRefusedAndTrialStays()
        {
            SignIn();
            Open(ValvatroController.Instance.ShowSettings, "AccountConfigView.TokenButton");
            Submit("AccountConfigView.TokenButton");
            Assert.True(RunUntil(() => Screen().Contains("AccountConfigView.NewToken"), 50), Screen());
            // The token view does not offer a change of account.
            Assert.DoesNotContain("AccountConfigView.ChangeAccount", Screen());
            Type("ABCD-EFGH");
            Submit("Button.Validate");
            EngineHost.RunFrames(10, 0.1f);
            // No token row under the token list title: the cloud refused it.
            Assert.DoesNotContain(Screen().Split('\n'), k => k.Trim() == "ABCD-EFGH");
            Press("Escape");

            Open(ValvatroController.Instance.ShowSubscriptionPopup, "Subscription.InvalidToken");
            Submit("Button.Subscribe");
            Type("ABCD-EFGH");
            Submit("Button.Validate");
            EngineHost.RunFrames(10, 0.1f);
            // Refused: the popup stays open until closed, and answers unpaid.
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<Assets.Scripts.Components.Demo.SubscriptionControllerComponent>());
            Press("Escape");
            Assert.True(RunUntil(() => UnityEngine.Object.FindObjectOfType<Assets.Scripts.Components.Demo.SubscriptionControllerComponent>() == null, 50));
            // Both refusals leave the user in trial mode, and the trial tip can still be shown
            // with no delay.
            Assert.True(ValvatroBusiness.Instance.IsCurrentUserInTrialMode);

            ValvatroController.Instance.StartTrialTipWithDelay(0);
            Assert.True(RunUntil(() => Screen().Contains("TrialLimitPopup.Title"), 50), Screen());
        }

        [Fact]
        public void LicenceCheckPutsTheUserBackInTrialMode()
        {
            SignIn();
            // The flag is cleared only locally; the next state poll is expected to set it again.
            ValvatroBusiness.Instance.IsCurrentUserInTrialMode = false;
            // The state poll checks the licence again: the cloud lists no token.
            Assert.True(RunUntil(() => ValvatroBusiness.Instance.IsCurrentUserInTrialMode, 100));
        }

        [Fact]
        public void ToolViewsShowVersionCountsNotificationsAndNasSpace()
        {
            // There are two movies and three episodes spread over two show folders, Show and
            // Other. The stats should therefore read 2 movies, 2 shows and 3 episodes.
            string medias = "[{\"Type\":\"Movie\",\"Path\":\"/m/a.mkv\"},{\"Type\":\"Movie\",\"Path\":\"/m/b.mkv\"}," +
                "{\"Type\":\"Series\",\"Path\":\"/s/Show/e1.mkv\"},{\"Type\":\"Series\",\"Path\":\"/s/Show/e2.mkv\"},{\"Type\":\"Series\",\"Path\":\"/s/Other/e1.mkv\"}]";
            // The first folder is the data path, which exists; its backslashes are doubled for
            // JSON. The second does not exist, so the storage view should report it unreachable.
            SignIn(",\"Folders\":[{\"Path\":\"" + DataPath.Replace("\\", "\\\\") + "\"},{\"Path\":\"/nonexistent/share/films\"}]", medias, "[{\"Message\":\"Scan done\"}]");
            Open(ValvatroController.Instance.ShowAbout, "About.Version " + Application.version);
            Press("Escape");

            // Calling the state poll first refreshes the counts that the statistics view shows.
            ValvatroController.Instance.Invoke("GetApplicationState", 0);
            Open(ValvatroController.Instance.ShowCollectionStat, "CollectionStats.Movies 2");
            Assert.Contains("CollectionStats.TvShows 2", Screen());
            Assert.Contains("CollectionStats.Episodes 3", Screen());
            Press("Escape");

            Open(ValvatroController.Instance.ShowNotificationsCenter, "Scan done");
            Press("Escape");
            // The reachable folder is listed as its path followed by its free space in GB.
            Open(ValvatroController.Instance.ShowValvatroNasStats, DataPath + ": ");
            Assert.Contains("GB NasStats.Free", Screen());
            Assert.Contains("/nonexistent/share/films: NasStats.Unreachable", Screen());
            Press("Escape");
            Open(ValvatroController.Instance.ShowRestrictMode, "RestrictMode.Disclaimer");
            Press("Escape");
            Open(ValvatroController.Instance.ShowGetValvatroScreen, "GetValvatro.Disclaimer");
            Press("Escape");
            Assert.DoesNotContain("GetValvatro.Disclaimer", Screen());

            // The on-screen remote is hidden until shown, and hides again from its button.
            ValvatroController.Instance.StartCoroutine(ValvatroController.Instance.InstanciateVirtualRemote());
            // The remote is created inactive and is only activated by ShowVirtualRemote.
            Assert.True(RunUntil(() => ValvatroController.Instance.VirtualRemote != null, 20));
            Assert.False(ValvatroController.Instance.VirtualRemote.gameObject.activeSelf);
            ValvatroController.Instance.ShowVirtualRemote();
            Assert.True(ValvatroController.Instance.VirtualRemote.gameObject.activeSelf);
            EngineHost.RunFrames(2, 0.1f);
            Submit("_hideButton");
            Assert.False(ValvatroController.Instance.VirtualRemote.gameObject.activeSelf);
        }

        [Fact]
        public void CacheManagerShowsTheCacheAndClearsAllButTheConfiguration()
        {
            SignIn();
            // A 1 MiB cache file should be shown as 1.0 MB.
            File.WriteAllBytes(Path.Combine(DataPath, "menus.cache"), new byte[1024 * 1024]);
            Directory.CreateDirectory(Path.Combine(DataPath, "Poster"));
            File.WriteAllText(Path.Combine(DataPath, "Poster", "p.jpg"), "x");
            Open(ValvatroController.Instance.ShowCacheManager, "CacheManager.Size 1.0 MB");
            Submit("CacheManager.Clear");
            Assert.True(RunUntil(() => !File.Exists(Path.Combine(DataPath, "menus.cache")), 100));
            // Clearing removes menus.cache and the poster files, while configuration.dat is kept.
            Assert.True(Wait(() => Screen().Contains("CacheManager.Size 0.0 MB (1)")), Screen());
            Assert.True(File.Exists(Path.Combine(DataPath, "configuration.dat")));
            Assert.Empty(Directory.GetFiles(Path.Combine(DataPath, "Poster")));
        }

        [Fact]
        public void OverscanFromTheSettingsSetsSavesScalesAndResetsTheRatio()
        {
            SignIn();
            Open(ValvatroController.Instance.ShowSettings, "SettingsTabOptions.ConfigureOverscan");
            Submit("SettingsTabOptions.ConfigureOverscan");
            // The ratio starts at 100%, and one press of "-" lowers it by one percent to 0.99.
            Assert.True(RunUntil(() => Screen().Contains("Overscan.Ratio 100%"), 50), Screen());
            Submit("-");
            Assert.Contains("Overscan.Ratio 99%", Screen());
            Assert.Equal(0.99f, ValvatroBusiness.Instance.Configuration.OverscanRatio, 3);
            // The application's sections take the ratio, and the next start gives it to them again.
            Assert.Equal(0.99f, ValvatroController.Instance.MenuSection.transform.localScale.x, 3);
            ValvatroController.Instance.ApplyOverscanRatio(0.9f);
            Assert.True(RunUntil(() => Math.Abs(ValvatroBusiness.Instance.Configuration.OverscanRatio - 0.9f) < 0.001f, 20));
            // Both the engine and the business singleton are reset, so the new start reads the
            // ratio only from configuration.dat.
            EngineHost.Reset();
            ValvatroBusiness.Reset();
            StartScene();
            Assert.True(RunUntil(() => ValvatroController.Instance != null && Math.Abs(ValvatroController.Instance.PopupSection.transform.localScale.y - 0.9f) < 0.001f, 50));
            ValvatroController.Instance.ResetOverscanRatio();
            Assert.True(RunUntil(() => ValvatroBusiness.Instance.Configuration.OverscanRatio == 1f, 20));
            // After the reset the saved file holds a ratio of 1, checked with spaces stripped.
            Assert.Contains("\"OverscanRatio\":1", File.ReadAllText(Path.Combine(DataPath, "configuration.dat")).Replace(" ", ""));
        }

        [Fact]
        public void ButtonAppearanceStoresTheChosenVariation()
        {
            SignIn();
            // A second variation of the theme among the scene's assets.
            var blue = ScriptableObject.CreateInstance<Assets.Scripts.Theme.ThemeSettings>();
            blue.name = "Dark_Blue";
            blue.AssetsPackageName = "Dark";
            blue.MenuSettings = ValvatroBusiness.Instance.ThemeSettings.MenuSettings;
            blue.MovieSynopsisSettings = ValvatroBusiness.Instance.ThemeSettings.MovieSynopsisSettings;
            EngineHost.AddAsset("ThemeSettings/Dark_Blue", blue);
            var controller = ValvatroController.Instance;
            Open(ValvatroController.Instance.ShowButtonAppearanceManager, "Dark_Blue");
            Assert.Contains("[x] Dark_Default", Screen());
            Submit("Dark_Blue");
            // Choosing a variation rebuilds the controller and stores ThemeVariation in
            // configuration.dat.
            Assert.True(RunUntil(() => ValvatroController.Instance != controller, 50));
            Assert.Contains("\"ThemeVariation\":\"Dark_Blue\"", File.ReadAllText(Path.Combine(DataPath, "configuration.dat")));
        }

        [Fact]
        public void SwapCollectionListsTheCollectionsAndReconnectsToTheChosenOne()
        {
            SignIn(medias: "[{\"Id\":\"" + Guid.NewGuid() + "\",\"Title\":\"Alien\",\"Type\":\"Movie\",\"Path\":\"/m/Alien.mkv\"}]");
            // Only the first collection has the seeded Alien media. The wait ends when it is shown
            // outside the sign-in views.
            Assert.True(RunUntil(() => Screen().Contains("Alien") && !Screen().Contains("AuthView."), 300), Screen());
            var controller = ValvatroController.Instance;
            Open(ValvatroController.Instance.SwapCollection, "Kids");
            Assert.Contains("Films", Screen());
            Submit("Kids");
            // Swapping records the chosen collection's id and alias and rebuilds the controller.
            Assert.True(RunUntil(() => ValvatroBusiness.Instance.Configuration.LastCollectionUsed == "c2" && ValvatroController.Instance != controller, 100), Screen());
            Assert.Equal("Kids", ValvatroBusiness.Instance.Configuration.LastCollectionUsedAlias);
            // The sign-in sequence on the new collection ends on the home, which shows its own, empty, content.
            Assert.True(RunUntil(() => Screen().Contains("Modules.Movies") && !Screen().Contains("AuthView."), 300), Screen());
            // The second collection's home does not show Alien; swapping back shows it again.
            Assert.DoesNotContain("Alien", Screen());
            Open(ValvatroController.Instance.SwapCollection, "Films");
            Submit("Films");
            Assert.True(RunUntil(() => Screen().Contains("Alien") && !Screen().Contains("AuthView."), 300), Screen());
        }

        [Fact]
        public void OfflineModeCachesTheCollectionAndRestartsOffline()
        {
            SignIn();
            ValvatroController.Instance.ShowOfflineDialog();
            Assert.True(RunUntil(() => Screen().Contains("OfflineMode.OfflinePopupTitle"), 50), Screen());
            // The first confirmation caches the current collection and its key. The second
            // switches the configuration to offline.
            Submit("Button.Yes");
            Assert.True(RunUntil(() => Screen().Contains("OfflineMode.SwitchToOffline"), 200), Screen());
            Assert.Equal("c1", ValvatroBusiness.Instance.Configuration.CacheCollection);
            Assert.Equal(Key, ValvatroBusiness.Instance.Configuration.CacheAuthKey);
            Submit("Button.Yes");
            Assert.True(RunUntil(() => ValvatroBusiness.Instance.Configuration.IsOffline, 50));
        }

        [Fact]
        public void NewMenuInfoShowsOnceAndRecordsItsSequence()
        {
            SignIn();
            ValvatroController.Instance.StartCoroutine(ValvatroController.Instance.ShowNewMenuInfo());
            Assert.True(RunUntil(() => Screen().Contains("NewMainMenu.Title"), 20), Screen());
            Submit("Button.Ok");
            // Confirming marks the NewHomeMenu sequence as done in the configuration.
            Assert.True(RunUntil(() => ValvatroBusiness.Instance.Configuration.IsSequenceDone("NewHomeMenu"), 20), Screen());
            // A restart or a controller rebuild reads configuration.dat again.
            ValvatroBusiness.Reset();
            ValvatroController.Instance.StartCoroutine(ValvatroController.Instance.ShowNewMenuInfo());
            EngineHost.RunFrames(5, 0.1f);
            Assert.DoesNotContain("NewMainMenu.Title", Screen());
        }

        [Fact]
        public void ChildModeNeedsNoCodeToStartAndTheRightCodeToStop()
        {
            // The seeded code is 1234. One film is allowed for children and the other is not.
            SignIn(",\"ParentalControlCode\":\"1234\"", "[{\"Id\":\"00000000-0000-0000-0000-0000000000a1\",\"Type\":\"Movie\",\"Title\":\"Kid film\",\"AllowedForChildren\":true}," +
                "{\"Id\":\"00000000-0000-0000-0000-0000000000a2\",\"Type\":\"Movie\",\"Title\":\"Adult film\"}]");
            Assert.True(RunUntil(() => Screen().Contains("Adult film"), 100), Screen());
            // Switching on asks for no code.
            ValvatroController.Instance.SwitchChildrenMode(true);
            // The home reloads without the items not allowed for children.
            Assert.True(RunUntil(() => !Screen().Contains("Adult film") && Screen().Contains("Kid film"), 100), Screen());
            // Child mode outlasts a restart.
            EngineHost.Reset();
            ValvatroBusiness.Reset();
            StartScene();
            Assert.True(RunUntil(() => Screen().Contains("Kid film"), 300), Screen());
            Assert.DoesNotContain("Adult film", Screen());
            Assert.True(ValvatroBusiness.Instance.IsParentalControlActive);

            // Switching off asks for the PIN. A wrong code shows an error and leaves child mode
            // on; the right code turns it off and the adult film returns.
            ValvatroController.Instance.SwitchChildrenMode(false);
            Assert.True(RunUntil(() => Screen().Contains("ParentalControl.EnterPin"), 50), Screen());
            Type("9999");
            Assert.True(Screen().Contains("ParentalControl.WrongCode"), Screen());
            Assert.True(ValvatroBusiness.Instance.IsParentalControlActive);
            Type("1234");
            Assert.False(ValvatroBusiness.Instance.IsParentalControlActive);
            Assert.DoesNotContain("ParentalControl.EnterPin", Screen());
            Assert.True(RunUntil(() => Screen().Contains("Adult film"), 100), Screen());
        }
    }
}
