/*
 * Mounts and dismounts disk images on Windows by running PowerShell scripts passed as
 * Base64-encoded commands. Mounting returns the new volume's drive letter with a colon, and
 * dismounting takes that same value; paths are embedded as single-quoted PowerShell literals. The
 * static Instance is set in Start.
 */
using System;
using System.Diagnostics;
using System.Text;
using UnityEngine;

namespace Assets.Scripts.Helpers.MountIsoHelpers
{
    public class WindowsMountIsoHelper : MonoBehaviour
    {
        public static WindowsMountIsoHelper Instance;

        void Start()
        {
            Instance = this;
        }

        public string MountIso(string isoPath)
        {
            string driveLetter = string.Empty;

            // The script mounts the image with -PassThru, pipes it to Get-Volume and prints the
            // drive letter, e.g. E, which is returned as "E:".
            Process mountProcess = Process.Start(new System.Diagnostics.ProcessStartInfo()
            {
                CreateNoWindow = true,
                UseShellExecute = false,
                FileName = "PowerShell.exe",
                WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden,
                Arguments = EncodeCommand("$MountIso = Mount-DiskImage -ImagePath " + QuoteLiteral(isoPath) + " -PassThru\n$LetterIso = ($MountISO | Get-Volume).DriveLetter\necho $LetterIso"),
                RedirectStandardOutput = true
            });

            // Only the first output line is read; no letter means the mount failed.
            driveLetter = mountProcess.StandardOutput.ReadLine();

            mountProcess.WaitForExit();
            return string.IsNullOrWhiteSpace(driveLetter) ? null : driveLetter + ":";
        }

        public void UMountIso(string driveLetter)
        {
            // The device path built here is \\.\ followed by the letter, e.g. \\.\E:; output is
            // drained before waiting so the process is not left blocked on a full pipe.
            Process mountProcess = Process.Start(new System.Diagnostics.ProcessStartInfo()
            {
                CreateNoWindow = true,
                UseShellExecute = false,
                FileName = "PowerShell.exe",
                WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden,
                Arguments = EncodeCommand("Dismount-DiskImage -DevicePath " + QuoteLiteral("\\\\.\\" + driveLetter)),
                RedirectStandardOutput = true
            });

            while (!mountProcess.StandardOutput.EndOfStream)
            {
                mountProcess.StandardOutput.ReadLine();
            }

            mountProcess.WaitForExit();
        }

        /// <summary>
        /// Wraps the value in single quotes and doubles every single quote, including the
        /// typographic variants PowerShell also treats as quotes, so It's.iso becomes 'It''s.iso'
        /// and the literal cannot end early.
        /// </summary>
        private static string QuoteLiteral(string value)
        {
            StringBuilder builder = new StringBuilder("'");
            foreach (char c in value)
            {
                if (c == '\'' || c == '\u2018' || c == '\u2019' || c == '\u201A' || c == '\u201B')
                    builder.Append(c);
                builder.Append(c);
            }
            return builder.Append('\'').ToString();
        }

        private static string EncodeCommand(string script)
        {
            // -EncodedCommand expects Base64 of UTF-16LE text, which Encoding.Unicode provides, so
            // the script needs no command-line quoting.
            return "-EncodedCommand " + Convert.ToBase64String(Encoding.Unicode.GetBytes(script));
        }
    }
}
