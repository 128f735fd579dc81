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
        /// Compares the server's version and the client version it requires with this client.
        /// </summary>
        public static Compatibility IsCompatible(string serverVersion, string unityVersionRequired)
        {
            throw new NotImplementedException();
        }
    }
}
