using System;
using System.Collections.Generic;

namespace Assets.Scripts.Business
{
    /// <summary>
    /// Blocking HTTP calls, for worker threads and short requests.
    /// </summary>
    public class WebRequestHelper
    {
        /// <summary>
        /// GETs the url and returns the body.
        /// </summary>
        public byte[] GetData(string url)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// GETs the url, or POSTs the body when one is given, and returns the answer as UTF-8 text.
        /// </summary>
        public string GetStringUtf8(string url, IDictionary<string, string> headers, byte[] body, int timeoutInMilliseconds)
        {
            throw new NotImplementedException();
        }
    }
}
