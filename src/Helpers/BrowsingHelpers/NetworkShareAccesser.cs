/*
 * Opens and closes an authenticated Windows connection to a remote host's shares. It also converts
 * share passwords to and from the form in which the folders store them. AccessByIpOrHostname
 * decrypts the stored password, calls WNetAddConnection2 and returns an accesser whose Dispose
 * cancels the connection. CryptPassword and DecryptPassword share one AES setup, so only text
 * produced by CryptPassword can be decrypted.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace Assets.Scripts.Helpers.BrowsingHelpers
{
    /// <summary>
    /// An authenticated connection to a remote host's shares (Windows networking); Dispose closes
    /// it. With no host the folder is on this machine: nothing is connected.
    /// </summary>
    public class NetworkShareAccesser : IDisposable
    {
        /// <summary>
        /// RESOURCETYPE_DISK, for NetResource.dwType; 1219 is the credential-conflict code accepted
        /// below.
        /// </summary>
        private const int ResourceTypeDisk = 1;
        private const int ErrorSessionCredentialConflict = 1219;

        /// <summary>
        /// Serves as both key and IV in CreateAes.
        /// </summary>
        private static readonly byte[] PasswordKey = Encoding.ASCII.GetBytes("FoldersManager16");

        /// <summary>
        /// Null when nothing was connected, which makes Dispose do nothing.
        /// </summary>
        private string _remoteUncName;

        public string RemoteComputerName { get; private set; }

        /// <summary>
        /// Connects to \\hostOrIp with the user and the crypted password.
        /// </summary>
        public static NetworkShareAccesser AccessByIpOrHostname(string hostOrIp, string user, string cryptedPassword)
        {
            if (string.IsNullOrEmpty(hostOrIp))
            {
                // Local case: no connection is made, and the name reported is this machine's.
                return new NetworkShareAccesser { RemoteComputerName = Environment.MachineName };
            }

            // Example: \\nas\ gives RemoteComputerName nas and the UNC name \\nas.
            var accesser = new NetworkShareAccesser
            {
                RemoteComputerName = hostOrIp.Trim('\\'),
                _remoteUncName = @"\\" + hostOrIp.Trim('\\')
            };
            var resource = new NetResource { dwType = ResourceTypeDisk, lpRemoteName = accesser._remoteUncName };
            // The password is decrypted only for this call. A value not produced by CryptPassword
            // throws here, before any connection is made.
            int result = WNetAddConnection2(resource, DecryptPassword(cryptedPassword), user, 0);
            // A connection already open with other credentials is used as it is.
            if (result != 0 && result != ErrorSessionCredentialConflict)
            {
                // On failure no accesser is returned, so there is nothing to dispose.
                throw new Win32Exception(result);
            }
            return accesser;
        }

        /// <summary>
        /// The form in which the folders keep a share password.
        /// </summary>
        public static string CryptPassword(string password)
        {
            // Null and empty pass through unchanged, and DecryptPassword returns them as they
            // were.
            if (string.IsNullOrEmpty(password))
            {
                return password;
            }
            using (Aes aes = CreateAes())
            {
                byte[] bytes = Encoding.UTF8.GetBytes(password);
                // The output is the Base64 of the AES ciphertext. With the fixed key and IV, a
                // given password always gives the same text.
                return Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(bytes, 0, bytes.Length));
            }
        }

        private static string DecryptPassword(string cryptedPassword)
        {
            if (string.IsNullOrEmpty(cryptedPassword))
            {
                return cryptedPassword;
            }
            using (Aes aes = CreateAes())
            {
                byte[] bytes = Convert.FromBase64String(cryptedPassword);
                return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(bytes, 0, bytes.Length));
            }
        }

        /// <summary>
        /// Both directions build the same AES settings here, which is what makes decryption undo
        /// encryption.
        /// </summary>
        private static Aes CreateAes()
        {
            Aes aes = Aes.Create();
            aes.Key = PasswordKey;
            aes.IV = PasswordKey;
            return aes;
        }

        public void Dispose()
        {
            if (_remoteUncName != null)
            {
                // force true closes the connection even with files still open on it. Clearing the
                // name makes a second Dispose do nothing.
                WNetCancelConnection2(_remoteUncName, 0, true);
                _remoteUncName = null;
            }
        }

        /// <summary>
        /// A class, so it is passed by reference as the NETRESOURCE pointer; the field order must
        /// match that struct.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private class NetResource
        {
            public int dwScope;
            public int dwType;
            public int dwDisplayType;
            public int dwUsage;
            public string lpLocalName;
            public string lpRemoteName;
            public string lpComment;
            public string lpProvider;
        }

        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        private static extern int WNetAddConnection2(NetResource netResource, string password, string username, int flags);

        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        private static extern int WNetCancelConnection2(string name, int flags, bool force);
    }
}
