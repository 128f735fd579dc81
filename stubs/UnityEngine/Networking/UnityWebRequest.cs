// Stand-in for the Unity engine: UnityWebRequest (real HTTP through HttpClient; file:// URLs and local paths read the file).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbHEAD = "HEAD";
        public const string kHttpVerbPOST = "POST";

        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError,
            DataProcessingError
        }

        private static readonly HttpClient Client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = true }) { Timeout = Timeout.InfiniteTimeSpan };

        private readonly Dictionary<string, string> _requestHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string> _responseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private volatile bool _isDone;
        private volatile string _error;
        private Result _result = Result.InProgress;
        private long _responseCode;
        private CancellationTokenSource _cancel;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
            : this(url, method)
        {
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public string url { get; set; }

        public string method { get; set; }

        public DownloadHandler downloadHandler { get; set; }

        public UploadHandler uploadHandler { get; set; }

        /// <summary>Seconds; 0 waits without limit.</summary>
        public int timeout { get; set; }

        public bool isDone => _isDone;

        public string error => _error;

        public long responseCode => _responseCode;

        public Result result => _result;

        public bool isNetworkError => _result == Result.ConnectionError;

        public bool isHttpError => _result == Result.ProtocolError;

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        }

        public static UnityWebRequest Head(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbHEAD, new DownloadHandlerBuffer(), null);
        }

        /// <summary>A form post: the data is sent URL-encoded, as the engine does.</summary>
        public static UnityWebRequest Post(string uri, string postData)
        {
            UploadHandlerRaw upload = new UploadHandlerRaw(System.Text.Encoding.UTF8.GetBytes(Uri.EscapeDataString(postData ?? string.Empty)));
            upload.contentType = "application/x-www-form-urlencoded";
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), upload);
        }

        public void SetRequestHeader(string name, string value)
        {
            // There is no check that the request was already sent, unlike Unity, which throws
            // InvalidOperationException when headers are changed after SendWebRequest.
            _requestHeaders[name] = value;
        }

        public string GetResponseHeader(string name)
        {
            lock (_responseHeaders)
            {
                return _responseHeaders.TryGetValue(name, out string value) ? value : null;
            }
        }

        /// <summary>Starts the request on a worker thread; the operation (and isDone) turns done when it ends.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // Nothing stops a second call, which starts another worker on the same object, unlike
            // Unity, which throws InvalidOperationException when a request is sent twice.
            _cancel = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource();
            CancellationToken token = _cancel.Token;
            Task.Run(() => Run(token));
            return new UnityWebRequestAsyncOperation(this);
        }

        private async Task Run(CancellationToken token)
        {
            try
            {
                if (IsLocalFile(url, out string path))
                {
                    ReadFile(path);
                }
                else
                {
                    await SendHttp(token);
                }
            }
            catch (OperationCanceledException)
            {
                Fail(Result.ConnectionError, "Request timeout");
            }
            catch (HttpRequestException e)
            {
                // Every HttpRequestException, including a host name that can't be resolved, gives
                // this one message, unlike Unity, which reports an unresolved host as "Cannot
                // resolve destination host".
                Fail(Result.ConnectionError, "Cannot connect to destination host");
            }
            catch (Exception e)
            {
                Fail(Result.ConnectionError, e.Message);
            }
            finally
            {
                _isDone = true;
            }
        }

        private static bool IsLocalFile(string address, out string path)
        {
            path = null;
            if (address.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
            {
                path = new Uri(address).LocalPath;
                return true;
            }
            if (!address.Contains("://") && Path.IsPathRooted(address))
            {
                path = address;
                return true;
            }
            return false;
        }

        private void ReadFile(string path)
        {
            if (!File.Exists(path))
            {
                Fail(Result.ConnectionError, "Cannot connect to destination host");
                return;
            }
            downloadHandler?.Receive(File.ReadAllBytes(path));
            _result = Result.Success;
        }

        private async Task SendHttp(CancellationToken token)
        {
            using (HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method), url))
            {
                if (uploadHandler != null)
                {
                    request.Content = new ByteArrayContent(uploadHandler.data ?? new byte[0]);
                    if (!string.IsNullOrEmpty(uploadHandler.contentType))
                    {
                        request.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType);
                    }
                }
                foreach (KeyValuePair<string, string> header in _requestHeaders)
                {
                    if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value) && request.Content != null)
                    {
                        request.Content.Headers.Remove(header.Key);
                        request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                }
                using (HttpResponseMessage response = await Client.SendAsync(request, token))
                {
                    _responseCode = (long)response.StatusCode;
                    lock (_responseHeaders)
                    {
                        foreach (KeyValuePair<string, IEnumerable<string>> header in response.Headers)
                        {
                            _responseHeaders[header.Key] = string.Join(", ", header.Value);
                        }
                        foreach (KeyValuePair<string, IEnumerable<string>> header in response.Content.Headers)
                        {
                            _responseHeaders[header.Key] = string.Join(", ", header.Value);
                        }
                    }
                    byte[] body = await response.Content.ReadAsByteArrayAsync(token);
                    downloadHandler?.Receive(body);
                    if (_responseCode >= 400)
                    {
                        Fail(Result.ProtocolError, "HTTP/1.1 " + _responseCode + " " + response.ReasonPhrase);
                    }
                    else
                    {
                        _result = Result.Success;
                    }
                }
            }
        }

        private void Fail(Result failure, string message)
        {
            _error = message;
            _result = failure;
        }

        public void Dispose()
        {
            // The token source is disposed without being cancelled, so a running request goes on
            // in the background, unlike Unity, where Dispose aborts a request still in progress.
            _cancel?.Dispose();
            downloadHandler?.Dispose();
            uploadHandler?.Dispose();
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            webRequest = request;
        }

        public UnityWebRequest webRequest { get; }

        public override bool isDone => webRequest.isDone;
    }
}
