using System;
using System.Collections;

namespace Assets.Scripts.Framework
{
    /// <summary>
    /// The shares a computer offers on the network (Windows share enumeration).
    /// </summary>
    public class ShareCollection : IEnumerable
    {
        /// <summary>
        /// Lists the shares of computerName with the current network credentials.
        /// </summary>
        public static ShareCollection GetShares(string computerName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Whether the listing was allowed.
        /// </summary>
        public ShareAccess GetResultat()
        {
            throw new NotImplementedException();
        }

        public IEnumerator GetEnumerator()
        {
            throw new NotImplementedException();
        }

        public class Share
        {
            public string NetName { get; set; }

            public ShareType ShareType { get; set; }
        }

        public enum ShareType
        {
            DirectoryTree
        }

        public enum ShareAccess
        {
            NeedLogin
        }
    }
}
