using System;
using System.IO;
using System.Linq;
using Assets.Scripts.Business;
using Assets.Scripts.Components.Menu;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Applications;
using Assets.Scripts.Helpers.PlayerHelpers;
using UnityEngine;
using Valvatro.Api.Common;
using Xunit;
using Xunit.Abstractions;

namespace Valvatro.Tests
{
    public class ScratchPlay : SceneFixture
    {
        private readonly ITestOutputHelper _out;
        public ScratchPlay(ITestOutputHelper o) { _out = o; }

        [Fact]
        public void Scratch()
        {
            var movie = new StoredMedia { Id = Guid.NewGuid(), Title = "Ronin", Path = "/x/Ronin.mkv" };
            ServerStore.Run(s =>
            {
                s.Medias.Add(movie);
                return 0;
            });
            StartScene();
            RunUntil(() => ValvatroController.Instance != null, 100);
            ValvatroBusiness.Instance.Settings = new Settings { UseIntegratedPlayer = true };
            ValvatroBusiness.Instance.PlayType = PlayType.Remote; ValvatroRemoteControlClient.Target = "127.0.0.1";
            typeof(GameObject).GetField("_placeholder", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(ValvatroController.Instance.PopupSection, false);
            ValvatroController.Instance.PlaySelectedMedia(movie);
            var l = ValvatroController.Instance.PopupSection.GetComponentInChildren<Assets.Scripts.Components.Synopsis.SynopsisVideoLauncherComponent>();
            File.AppendAllText("/tmp/scratch.txt", "launcher " + (l == null) + " media " + (l?.Media == null) + " helper " + (AbstractPlayerHelper.Instance == null) + "\n");
            for (int i = 0; i < 400 && !Screen().Contains("Ronin"); i++) { EngineHost.RunFrame(0.1f); System.Threading.Thread.Sleep(10); }
            File.AppendAllText("/tmp/scratch.txt", "\n" + Screen());
            File.AppendAllText("/tmp/scratch.txt", "\n" + string.Join("\n", ValvatroRemoteControlClient.Presses));
        }
    }
}
