using System;
using System.IO;
using Assets.Scripts.Business;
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

        protected static string Screen()
        {
            return EngineHost.RenderScreen();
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
