using System;
using System.Collections;
using System.IO;
using System.Linq;
using Assets.Scripts.Business;
using Valvatro.Api.Common;
using Valvatro.Api.Common.Results;
using UnityEngine;

namespace Assets.Scripts.Components.ClientTasks
{
    /// <summary>
    /// Scans the demo trailer folders: the demo trailers shipped in the streaming assets
    /// (DemoTrailers folder) are made known to the server, so they can be associated to media.
    /// </summary>
    public class DemoTrailerScanManager
    {
        private const string DemoTrailersFolder = "DemoTrailers";

        public IEnumerator ScanDemoTrailerFoldersCoroutine()
        {
            var folder = Path.Combine(Application.streamingAssetsPath, DemoTrailersFolder);
            if (!Directory.Exists(folder)) yield break;

            var demoTrailers = Directory.GetFiles(folder).OrderBy(k => k, StringComparer.Ordinal)
                .Select(k => new DemoTrailer { Id = Guid.NewGuid(), Name = Path.GetFileNameWithoutExtension(k), Path = k })
                .ToArray();
            if (demoTrailers.Length == 0) yield break;

            ErrorCodeResult result = null;
            yield return ValvatroClient.AddDemoTrailers(demoTrailers, k => result = k);
            if (result == null || result.ErrorCode != ErrorCode.None)
            {
                Debug.LogError("Impossible d'ajouter les bandes-annonces de démonstration");
            }
        }
    }
}
