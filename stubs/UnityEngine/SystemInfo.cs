// Stand-in for the Unity engine: SystemInfo.
using System;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class SystemInfo
    {
        /// <summary>
        /// Always PC here; Unity reports the device's model.
        /// </summary>
        public static string deviceModel => "PC";


        public static string operatingSystem => RuntimeInformation.OSDescription + (Environment.Is64BitOperatingSystem ? " 64bit" : string.Empty);
    }
}
