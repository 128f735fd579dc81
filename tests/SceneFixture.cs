using System;
using System.Collections;
using System.IO;
using System.Linq;
using Assets.Scripts.Business;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Applications;
using UnityEngine;

namespace Valvatro.Tests
{
    /// <summary>
    /// Base of the tests that drive the program: a clean scene, and the persistent and server data
    /// folders in a temporary folder of the test's own.
    /// </summary>
    public abstract class SceneFixture : IDisposable
    {
        protected readonly string DataPath;
        protected readonly string ServerDataPath;

        protected SceneFixture()
        {
            string root = Path.Combine(Path.GetTempPath(), "valvatro-tests", Guid.NewGuid().ToString("N"));
            DataPath = Path.Combine(root, "data");
            ServerDataPath = Path.Combine(root, "server");
            Directory.CreateDirectory(DataPath);
            Directory.CreateDirectory(ServerDataPath);
            Environment.SetEnvironmentVariable("VALVATRO_DATA", DataPath);
            Environment.SetEnvironmentVariable("VALVATRO_SERVER_DATA", ServerDataPath);
            EngineHost.Reset();
            ValvatroBusiness.Reset();
        }

        /// <summary>Builds the scene as the start does.</summary>
        protected GameObject StartScene()
        {
            return Valvatro.Start.Program.BuildScene();
        }

        /// <summary>Queues a key name or "type text", as typed on the start's standard input.</summary>
        protected void Press(string line, int frames = 30)
        {
            Assert(Valvatro.Start.Program.QueueLine(line), "unknown key " + line);
            EngineHost.RunFrames(frames, 0.1f);
        }

        protected bool RunUntil(Func<bool> condition, int maxFrames = 600)
        {
            EngineHost.RunUntil(condition, maxFrames, 0.1f);
            return condition();
        }

        /// <summary>Runs frames in real time until the condition holds, letting outside processes and threads work.</summary>
        protected static bool RunUntilReal(Func<bool> condition, int seconds = 20)
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            while (!condition() && watch.Elapsed < TimeSpan.FromSeconds(seconds))
            {
                EngineHost.RunFrame();
                System.Threading.Thread.Sleep(2);
            }
            return condition();
        }

        protected static string Screen()
        {
            return EngineHost.RenderScreen();
        }

        /// <summary>
        /// Saves a configuration that holds this account's key and its collection "c1", as a past
        /// sign-in leaves it, with the test's own changes: the next start signs in by itself.
        /// </summary>
        protected static void RememberAccount(string email, string key, Action<Configuration> change = null)
        {
            var configuration = ValvatroBusiness.Instance.Configuration;
            configuration.LastCultureUsed = "en-US";
            configuration.Email = email;
            configuration.AuthKey = key;
            configuration.KnowedUsers[email] = key;
            configuration.LastCollectionUsed = "c1";
            configuration.LastCollectionUsedAlias = "Films";
            configuration.ServerName = "Server";
            configuration.Ip = "127.0.0.1";
            change?.Invoke(configuration);
            ValvatroBusiness.Instance.SaveConfiguration();
            ValvatroBusiness.Reset();
        }

        /// <summary>Builds the scene and waits until the sign-in sequence has ended, confirming its notice where one shows.</summary>
        protected void StartSignedIn()
        {
            StartScene();
            Func<bool> done = () => ValvatroController.Instance != null && !ReferenceEquals(ValvatroController.Instance.AuthSequence, null)
                && ValvatroController.Instance.AuthSequence == null;
            if (Wait(() => done() || Screen().Contains("> Button.Ok")) && !done())
            {
                Press("Return");
            }
            Xunit.Assert.True(Wait(done), Screen());
            EngineHost.RunFrames(10, 0.1f);
        }

        /// <summary>Runs a coroutine on the scene's root until it ends.</summary>
        protected void Run(IEnumerator routine)
        {
            bool over = false;
            RootController.Instance.StartCoroutine(Wrap(routine, () => over = true));
            Xunit.Assert.True(RunUntil(() => over), Screen());
            EngineHost.RunFrames(3, 0.1f);
        }

        protected static IEnumerator Wrap(IEnumerator routine, Action onOver)
        {
            yield return routine;
            onOver();
        }

        /// <summary>The line that the screen marks selected.</summary>
        protected static string Selected()
        {
            return Screen().Split('\n').FirstOrDefault(k => k.StartsWith("> "))?.Substring(2).Trim();
        }

        /// <summary>Runs frames in real time until the condition holds: work on other threads goes on.</summary>
        protected static bool Wait(Func<bool> condition)
        {
            for (int i = 0; i < 1500 && !condition(); i++)
            {
                EngineHost.RunFrame(0.01f);
                System.Threading.Thread.Sleep(2);
            }

            return condition();
        }

        private static void Assert(bool condition, string message)
        {
            if (!condition)
            {
                throw new InvalidOperationException(message);
            }
        }

        public virtual void Dispose()
        {
            EngineHost.Reset();
            ValvatroBusiness.Reset();
        }
    }
}
