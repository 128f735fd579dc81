/*
 * Gathers technical media information for a file, a disc folder or an ISO image. ISOs are mounted
 * when asked, and their mount roots are kept until UMountAllIsos unmounts them all. Folders are
 * read through the main file of their disc structure, labelled Blu-ray or DVD.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Assets.Scripts.Components.MediaInfo;
using Assets.Scripts.Helpers.MountIsoHelpers;

namespace Assets.Scripts.Helpers.AnalyseHelpers.MediaInfoHelpers
{
    public class PcMediaInfoHelper : AbstractMediaInfoHelper
    {
        /// <summary>
        /// Mount roots not yet unmounted; every access locks on this list, so additions and the
        /// unmount pass don't interleave.
        /// </summary>
        private readonly List<string> _mountedIsos = new List<string>();

        public override void UMountAllIsos()
        {
            lock (_mountedIsos)
            {
                foreach (var mountedRoot in _mountedIsos)
                {
                    MountFactoryHelper.UnmountIso(mountedRoot);
                }
                _mountedIsos.Clear();
            }
        }

        public override MediaInfoAnalyseResult Analyse(string contextualPath, bool mountIso)
        {
            if (contextualPath == null) return null;

            var pathToRead = contextualPath;
            // The extension test ignores case. Without mountIso, an ISO is read as a plain file.
            if (mountIso && contextualPath.EndsWith(".iso", StringComparison.OrdinalIgnoreCase))
            {
                var mountedRoot = MountFactoryHelper.MountIso(contextualPath);
                // A failed mount gives null and nothing is recorded.
                if (mountedRoot == null) return null;
                lock (_mountedIsos)
                {
                    _mountedIsos.Add(mountedRoot);
                }
                pathToRead = mountedRoot;
            }

            // A file, or a path that is not a folder, goes straight to the reader with no
            // structure label.
            if (!Directory.Exists(pathToRead)) return ReadTechnicalInfo(pathToRead, null);

            // A disc structure is read through its main file.
            var isBluray = AnalyseHelper.GetMediaFileTypeFromFolder(pathToRead) == MediaFileType.StructureBluray;
            string pathToPlay;
            var bestFile = AnalyseHelper.GetBestFileInStructure(pathToRead, out pathToPlay);
            if (isBluray && bestFile != null)
            {
                // Example: BDMV/CLIPINF/00001.clpi becomes BDMV/STREAM/00001.m2ts. Both
                // replacements are case-sensitive.
                bestFile = bestFile.Replace("CLIPINF", "STREAM").Replace("clpi", "m2ts");
            }
            // Every structure that is not Blu-ray is labelled DVD.
            return ReadTechnicalInfo(bestFile, isBluray ? "Blu-ray" : "DVD");
        }
    }
}
