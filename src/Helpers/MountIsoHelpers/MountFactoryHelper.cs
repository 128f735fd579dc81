/*
 * Routes ISO mounting and unmounting to the macOS or Windows helper according to
 * Application.platform; every platform other than macOS goes to the Windows helper. Failures,
 * including an unset helper Instance, are caught and logged, and MountIso then returns null.
 */
using System;
using System.IO;
using UnityEngine;

namespace Assets.Scripts.Helpers.MountIsoHelpers
{
    public class MountFactoryHelper
    {
        public static string MountIso(string contextualFilePath)
        {
            try
            {
                if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
                    return OsxMountIsoHelper.Instance.MountIso(contextualFilePath);
                return WindowsMountIsoHelper.Instance.MountIso(contextualFilePath);
            }
            catch (Exception e)
            {
                Debug.LogError("MountIso of " + contextualFilePath + " failed => " + e.Message);
            }
            return null;
        }

        public static void UnmountIso(string contextualFilePath)
        {
            try
            {
                // On macOS the path is the mount point that MountIso gave.
                if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
                {
                    OsxMountIsoHelper.Instance.UMountIso(contextualFilePath);
                    return;
                }
                // Turns a mounted path into the drive letter the Windows helper expects:
                // "E:\Movie\a.mkv" has root "E:\", which becomes "E:".
                string driveLetter = Path.GetPathRoot(contextualFilePath).Replace("\\", "");
                WindowsMountIsoHelper.Instance.UMountIso(driveLetter);
                return;
            }
            catch (Exception e)
            {
                Debug.LogError("UnmountIso of " + contextualFilePath + " failed => " + e.Message);
            }
        }
    }
}
