using System;
using Assets.Scripts.Helpers.UpdateHelpers;
using UnityEngine;

namespace Assets.Scripts.Components.Update
{
    /// <summary>
    /// The view that downloads and installs a new version of the application.
    /// </summary>
    public class UpdaterViewComponent : MonoBehaviour
    {
        public void StartUpdateDownload(VersionInfo version, UpdateHelper updateHelper)
        {
            throw new NotImplementedException();
        }
    }
}
