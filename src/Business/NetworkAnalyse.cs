using System;
using Assets.Scripts.Business.Results;

namespace Assets.Scripts.Business
{
    /// <summary>
    /// Checks a server against this client.
    /// </summary>
    public static class NetworkAnalyse
    {
        /// <summary>
        /// Compares the server's version and the client version it requires with this client:
        /// a client older than required needs an update; a server older (major.minor) than this
        /// client needs one; a server that gives no readable version is not reachable.
        /// </summary>
        public static Compatibility IsCompatible(string serverVersion, string unityVersionRequired)
        {
            Version server;
            Version required;
            Version client;
            if (!Version.TryParse(serverVersion, out server) || !Version.TryParse(unityVersionRequired, out required) || !Version.TryParse(UnityVersion.Version, out client))
            {
                return Compatibility.NotReachable;
            }

            if (client < required)
            {
                return Compatibility.UpdateUnityNeeded;
            }

            if (new Version(server.Major, server.Minor) < new Version(client.Major, client.Minor))
            {
                return Compatibility.UpdateServerNeeded;
            }

            return Compatibility.Ok;
        }
    }
}
