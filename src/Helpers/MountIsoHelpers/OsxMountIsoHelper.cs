/*
 * Mounts and detaches disk images on macOS by running hdiutil, with a mount point under /Volumes
 * derived from the image file name. The static Instance is set in Start, so callers must wait
 * until the component has started.
 */
using System;
using System.Text.RegularExpressions;
using System.Diagnostics;
using UnityEngine;
using System.IO;

namespace Assets.Scripts.Helpers.MountIsoHelpers
{
    public class OsxMountIsoHelper : MonoBehaviour
    {
        public static OsxMountIsoHelper Instance;

        void Start()
        {
            Instance = this;
        }

        public string MountIso(string isoPath)
        {
            string mountPoint = GetMountPointFromIsoPath(isoPath);

            // The mount point needs no quoting in the arguments because it holds only letters and
            // digits; double quotes inside the image path are escaped with a backslash.
            Process mountProcess = Process.Start(new System.Diagnostics.ProcessStartInfo()
            {
                CreateNoWindow = true,
                UseShellExecute = false,
                FileName = "hdiutil",
                WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden,
                Arguments = "attach \"" + isoPath.Replace("\"", "\\\"") + "\"" + " -mountpoint " + mountPoint,
                RedirectStandardOutput = true
            });

            // Reading standard output to its end keeps the call blocked until hdiutil closes the
            // stream, so the directory check below sees the finished attach.
            while (!mountProcess.StandardOutput.EndOfStream)
            {
                mountProcess.StandardOutput.ReadLine();
            }
            // Success is judged only by the mount point directory existing, not by hdiutil's exit
            // code or output.
            if (Directory.Exists(mountPoint))
                return mountPoint;
            return null;
        }

        /// <summary>
        /// Takes the mount point returned by MountIso and blocks until hdiutil detach exits.
        /// </summary>
        public void UMountIso(string mountPoint)
        {
            using Process mountProcess = Process.Start(new System.Diagnostics.ProcessStartInfo()
            {
                CreateNoWindow = true,
                UseShellExecute = false,
                FileName = "hdiutil",
                WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden,
                Arguments = "detach \"" + mountPoint.Replace("\"", "\\\"") + "\""
            });
            mountProcess.WaitForExit();
        }

        public static string GetMountPointFromIsoPath(string isoPath)
        {
            // Keeps only ASCII letters and digits, so "My Film.iso" mounts at "/Volumes/MyFilm"; a
            // name with none of them mounts at "/Volumes/Iso", never at the volumes folder itself.
            string name = Regex.Replace(Path.GetFileNameWithoutExtension(isoPath), "[^a-zA-Z0-9]", "");
            return "/Volumes/" + (name.Length > 0 ? name : "Iso");
        }
    }
}
