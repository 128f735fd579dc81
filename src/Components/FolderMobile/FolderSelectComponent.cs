using System;
using UnityEngine;

namespace Assets.Scripts.Components.FolderMobile
{
    /// <summary>
    /// The folder picker.
    /// </summary>
    public class FolderSelectComponent : MonoBehaviour
    {
        /// <summary>
        /// Display name of the entry that lists the players' shares.
        /// </summary>
        public static string RvolutionShareDrives
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Display name of the entry that lists the local drives.
        /// </summary>
        public static string LocalDrives
        {
            get { throw new NotImplementedException(); }
        }
    }
}
