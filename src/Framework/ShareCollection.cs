/*
 * Lists the shares a computer offers, through the Windows NetShareEnum call, and keeps the
 * outcome. GetShares makes one level-1 call and copies each returned entry into a Share. It then
 * frees the native buffer and records whether the listing was granted, needs a login, or failed.
 * Callers enumerate the collection for the shares and read GetResultat to tell an empty listing
 * from a refused one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Assets.Scripts.Framework
{
    /// <summary>
    /// The shares a computer offers on the network (Windows share enumeration).
    /// </summary>
    public class ShareCollection : IEnumerable
    {
        /// <summary>
        /// Win32 codes returned by NetShareEnum; only these two are told apart from other failures.
        /// </summary>
        private const int ErrorAccessDenied = 5;
        private const int ErrorMoreData = 234;
        /// <summary>
        /// -1 asks the API to allocate one buffer large enough for every entry.
        /// </summary>
        private const int MaxPreferredLength = -1;

        private readonly List<Share> _shares = new List<Share>();
        /// <summary>
        /// Stays NeedLogin only when the call answers access denied.
        /// </summary>
        private ShareAccess _resultat = ShareAccess.NeedLogin;

        /// <summary>
        /// Lists the shares of computerName with the current network credentials.
        /// </summary>
        public static ShareCollection GetShares(string computerName)
        {
            var collection = new ShareCollection();
            // Both nas and \\nas\ become \\nas; a null name throws here.
            string server = @"\\" + computerName.Trim('\\');
            IntPtr buffer = IntPtr.Zero;
            int resumeHandle = 0;
            // Only one call is made and the resume handle is not reused, so on ERROR_MORE_DATA
            // only the entries already returned are listed.
            int result = NetShareEnum(server, 1, out buffer, MaxPreferredLength, out int entriesRead, out int totalEntries, ref resumeHandle);
            try
            {
                if (result == 0 || result == ErrorMoreData)
                {
                    // Entries lie back to back in the buffer: entry i starts at the buffer address
                    // plus i times the struct size.
                    int size = Marshal.SizeOf(typeof(ShareInfo1));
                    for (int i = 0; i < entriesRead; i++)
                    {
                        // Worked masking: a type of 0x80000000 keeps only its low byte, 0, and is
                        // listed as DirectoryTree.
                        var info = (ShareInfo1)Marshal.PtrToStructure(new IntPtr(buffer.ToInt64() + i * size), typeof(ShareInfo1));
                        // The high bits mark special and temporary shares; the low byte is the kind.
                        collection._shares.Add(new Share { NetName = info.NetName, ShareType = (ShareType)(info.ShareType & 0xFF) });
                    }
                    collection._resultat = ShareAccess.Granted;
                }
                else if (result != ErrorAccessDenied)
                {
                    collection._resultat = ShareAccess.Failed;
                }
            }
            finally
            {
                // Sits in finally, so the buffer is freed even when copying an entry throws.
                if (buffer != IntPtr.Zero)
                {
                    NetApiBufferFree(buffer);
                }
            }
            // Failure is never thrown; an empty collection marked Failed or NeedLogin is returned
            // instead.
            return collection;
        }

        /// <summary>
        /// Whether the listing was allowed.
        /// </summary>
        public ShareAccess GetResultat()
        {
            return _resultat;
        }

        /// <summary>
        /// Non-generic, so items come out as object and must be cast to Share.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return _shares.GetEnumerator();
        }

        public class Share
        {
            public string NetName { get; set; }

            public ShareType ShareType { get; set; }
        }

        public enum ShareType
        {
            DirectoryTree = 0,
            PrintQueue = 1,
            Device = 2,
            Ipc = 3
        }

        public enum ShareAccess
        {
            NeedLogin,
            Granted,
            Failed
        }

        /// <summary>
        /// Field order and Unicode strings follow SHARE_INFO_1, the level requested above; Remark
        /// is read but not kept.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct ShareInfo1
        {
            public string NetName;
            public uint ShareType;
            public string Remark;
        }

        [DllImport("netapi32.dll", CharSet = CharSet.Unicode)]
        private static extern int NetShareEnum(string serverName, int level, out IntPtr buffer, int preferredMaxLength, out int entriesRead, out int totalEntries, ref int resumeHandle);

        [DllImport("netapi32.dll")]
        private static extern int NetApiBufferFree(IntPtr buffer);
    }
}
