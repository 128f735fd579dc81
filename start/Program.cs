using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Threading;
using Assets.Scripts.Components;
using Assets.Scripts.Components.Menu;
using Assets.Scripts.Components.StatusMessage;
using Assets.Scripts.Components.TaskList;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Applications;
using Assets.Scripts.Helpers;
using Assets.Scripts.Helpers.AnalyseHelpers.MediaInfoHelpers;
using Assets.Scripts.Helpers.BrowsingHelpers;
using Assets.Scripts.Helpers.DeviceHelpers;
using Assets.Scripts.Helpers.MountIsoHelpers;
using Assets.Scripts.Helpers.PathHelpers;
using Assets.Scripts.Helpers.PlayerHelpers;
using Assets.Scripts.Theme;
using UnityEngine;

namespace Valvatro.Start
{
    /// <summary>
    /// Plays the Unity player's part: builds the scene's objects, feeds the typed keys to the input
    /// queue, runs the frame loop and prints the screen once input has settled.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The scene: a root object (a placeholder, as the scene file would hold its references)
        /// with RootController, the PC platform helpers, the theme manager, the request API, the
        /// UI singletons and one blank animated background.
        /// </summary>
        public static GameObject BuildScene()
        {
            var root = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Scene/Root"));
            root.name = "Root";
            root.AddComponent<RvolutionPCDeviceHelper>();
            root.AddComponent<PcPathHelper>();
            root.AddComponent<WinPlayerHelper>();
            root.AddComponent<PCBrowsingHelper>();
            root.AddComponent<PcMediaInfoHelper>();
            root.AddComponent<WindowsMountIsoHelper>();
            var dark = ScriptableObject.CreateInstance<ThemeDefinition>();
            dark.name = "Dark";
            dark.ThemeName = "Dark";
            dark.Available = true;
            dark.MovieSynopsis = Resources.Load<GameObject>("Themes/Dark/MovieSynopsis");
            dark.SearchRootMenu = Resources.Load<GameObject>("Themes/Dark/SearchRootMenu");
            root.AddComponent<ValvatroVideoThemeManager>().SetThemes(new[] { dark });
            var darkSettings = ScriptableObject.CreateInstance<ThemeSettings>();
            darkSettings.name = "Dark_Default";
            darkSettings.AssetsPackageName = "Dark";
            darkSettings.MenuSettings = new Assets.Scripts.Models.MenuSettings[0];
            darkSettings.MovieSynopsisSettings = new Assets.Scripts.Models.SynopsisSettings();
            EngineHost.AddAsset("ThemeSettings/Dark_Default", darkSettings);
            root.AddComponent<Prefabs>();
            root.AddComponent<NotificatorComponent>();
            root.AddComponent<NoInternetWarnerComponent>();
            root.AddComponent<WatermarkComponent>();
            root.AddComponent<TaskNotificatorComponent>();
            root.AddComponent<NavigationController>();
            root.AddComponent<InputsController>();
            root.AddComponent<MenuManagerComponent>();
            root.AddComponent<ModulesComponent>();
            // The request API's class is internal to the scripts' assembly, as a scene holds it.
            root.AddComponent(typeof(RootController).Assembly.GetType("Assets.Scripts.Components.Service.ValvatroService"));
            var rootController = root.AddComponent<RootController>();
            // The player device's status page, which the request API's /PlaybackInformation reads.
            DeviceStatusPage.Start();
            // The application controller's prefab holds its ValvatroController disabled: RootController
            // enables it once the application has started (after the language choice).
            // Its sections are canvases, which the screensaver hides, and plain containers.
            var applicationPrefab = Resources.Load<GameObject>("Scene/ValvatroController");
            var application = applicationPrefab.AddComponent<ValvatroController>();
            application.enabled = false;
            // One blank animated background, as the scene ships its animated backgrounds.
            application.AnimatedBackgroundManager.AnimatedBackgrounds = new[] { Resources.Load<GameObject>("AnimatedBackgrounds/Blank") };
            foreach (var section in new[] { application.PopupSection, application.MenuSection, application.ForegroundSection, application.ModulesSection })
            {
                section.AddComponent<Canvas>();
                section.AddComponent<CanvasGroup>();
                EngineHost.HoldInFull(section);
            }
            typeof(RootController).GetField("_valvatroControllerPrefab", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(rootController, applicationPrefab);
            return root;
        }

        /// <summary>
        /// A line is a key name (UpArrow, Return, Escape, Menu, ...) or "type text"; anything else
        /// is reported and skipped.
        /// </summary>
        public static bool QueueLine(string line)
        {
            line = line.Trim();
            if (line.StartsWith("type ", StringComparison.Ordinal))
            {
                Input.QueueText(line.Substring(5));
                return true;
            }
            KeyCode key;
            if (Enum.TryParse(line, true, out key))
            {
                Input.QueueKey(key);
                return true;
            }
            return false;
        }

        /// <summary>Runs frames until the input queue is empty and a few quiet frames have passed.</summary>
        public static void Settle(int frames = 120)
        {
            for (int i = 0; i < frames && !EngineHost.QuitRequested; i++)
            {
                EngineHost.RunFrame();
                Thread.Sleep(5);
            }
        }

        public static void Main(string[] args)
        {
            // The player device is this machine.
            ValvatroRemoteControlClient.Target = "127.0.0.1";
            BuildScene();
            Settle();
            Console.WriteLine(EngineHost.RenderScreen());
            // Standard input is read on its own thread, so frames (and the request API's handlers,
            // which run on the main thread) go on while no key is typed.
            var lines = new BlockingCollection<string>();
            var reader = new Thread(() =>
            {
                string read;
                while ((read = Console.ReadLine()) != null)
                {
                    lines.Add(read);
                }
                lines.CompleteAdding();
            });
            reader.IsBackground = true;
            reader.Start();
            while (!EngineHost.QuitRequested && !lines.IsCompleted)
            {
                string line;
                if (!lines.TryTake(out line, 16))
                {
                    EngineHost.RunFrame();
                    continue;
                }
                if (line.Trim().Length == 0)
                {
                    continue;
                }
                if (!QueueLine(line))
                {
                    Console.WriteLine("unknown key: " + line.Trim());
                    continue;
                }
                Settle();
                Console.WriteLine("----");
                Console.WriteLine(EngineHost.RenderScreen());
            }
        }
    }
}
