using System;
using System.Collections;

namespace Assets.Scripts.Helpers.UpdateHelpers
{
    /// <summary>
    /// The client self-updater.
    /// </summary>
    public class UpdateHelper
    {
        private static UpdateHelper _instance;

        public static UpdateHelper Instance
        {
            get { return _instance ?? (_instance = new UpdateHelper()); }
        }

        public IEnumerator CheckUpdateCoroutine()
        {
            throw new NotImplementedException();
        }

        public IEnumerator GetAllVersions(Action<AvailableVersionResult> onResult)
        {
            throw new NotImplementedException();
        }

        public VersionInfo GetLastVersion(VersionChannel channel, AvailableVersionResult availableVersions)
        {
            throw new NotImplementedException();
        }

        public void SetVersionChannel(VersionChannel channel)
        {
            throw new NotImplementedException();
        }

        public IEnumerator AskUpdateUnity(VersionInfo version, bool isMandatory, Action<bool> onUpdateStarted)
        {
            throw new NotImplementedException();
        }
    }
}
