using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace Assets.Scripts.Business
{
    /// <summary>
    /// Blocking HTTP calls, for worker threads and short requests.
    /// </summary>
    public class WebRequestHelper
    {
        private static readonly HttpClient Client = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

        /// <summary>
        /// Timeout of GetData.
        /// </summary>
        private const int DefaultTimeoutInMilliseconds = 30000;

        /// <summary>
        /// GETs the url and returns the body.
        /// </summary>
        public byte[] GetData(string url)
        {
            return Send(url, null, null, DefaultTimeoutInMilliseconds);
        }

        /// <summary>
        /// GETs the url, or POSTs the body when one is given, and returns the answer as UTF-8 text.
        /// </summary>
        public string GetStringUtf8(string url, IDictionary<string, string> headers, byte[] body, int timeoutInMilliseconds)
        {
            var data = Send(url, headers, body, timeoutInMilliseconds);
            return data == null || data.Length == 0 ? null : Encoding.UTF8.GetString(data);
        }

        /// <summary>
        /// Sends the request and waits for the whole answer; a failed status, a refused connection
        /// or the timeout throws.
        /// </summary>
        private static byte[] Send(string url, IDictionary<string, string> headers, byte[] body, int timeoutInMilliseconds)
        {
            using (var request = new HttpRequestMessage(body == null ? HttpMethod.Get : HttpMethod.Post, url))
            using (var cancel = new System.Threading.CancellationTokenSource(timeoutInMilliseconds))
            {
                if (body != null)
                {
                    request.Content = new ByteArrayContent(body);
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/json");
                }

                if (headers != null)
                {
                    foreach (var header in headers)
                    {
                        request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                }

                using (var response = Client.SendAsync(request, cancel.Token).GetAwaiter().GetResult())
                {
                    response.EnsureSuccessStatusCode();
                    return response.Content.ReadAsByteArrayAsync(cancel.Token).GetAwaiter().GetResult();
                }
            }
        }
    }
}
