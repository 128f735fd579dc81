using System;

namespace Assets.Scripts.Helpers.BrowsingHelpers
{
    /// <summary>
    /// An authenticated connection to a remote host's shares; Dispose closes it.
    /// </summary>
    public class NetworkShareAccesser : IDisposable
    {
        public string RemoteComputerName { get; private set; }

        /// <summary>
        /// Connects to \\hostOrIp with the user and the crypted password.
        /// </summary>
        public static NetworkShareAccesser AccessByIpOrHostname(string hostOrIp, string user, string cryptedPassword)
        {
            throw new NotImplementedException();
        }

        public void Dispose()
        {
            throw new NotImplementedException();
        }
    }
}
