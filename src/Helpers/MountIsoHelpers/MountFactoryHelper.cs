using System;
using System.IO;
using UnityEngine;

namespace Assets.Scripts.Helpers.MountIsoHelpers
{
    public class MountFactoryHelper
    {
        /// <summary>
        /// Returns the mounted root, or null after logging when mounting throws.
        /// </summary>
        public static string MountIso(string contextualFilePath)
        {
            try
            {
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
                // "E:\film.iso" gives "E:", the form UMountIso expects.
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
