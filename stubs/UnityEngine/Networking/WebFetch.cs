// Stand-in plumbing for WWW and UnityWebRequest: one GET done for real off the frame loop.
// http(s) goes through System.Net.Http and the body is kept as it arrives; file://, jar:file:// and plain
// paths are read from disk. The frame loop only polls Done.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    internal sealed class WebFetch
    {
        private static readonly HttpClient _client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        private readonly object _lock = new object();
        private readonly CancellationTokenSource _cancel = new CancellationTokenSource();
        private readonly MemoryStream _body = new MemoryStream();
        private readonly Dictionary<string, string> _responseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private volatile bool _done;
        private long _contentLength = -1;
        private long _responseCode = -1;
        private string _error;
        private bool _networkError;
        private bool _started;
        private volatile bool _aborted;

        public WebFetch(string url)
        {
            Url = url;
        }

        public string Url { get; private set; }

        public bool Done
        {
            get { return _done; }
        }

        public bool Started
        {
            get { return _started; }
        }

        public long ResponseCode
        {
            get { lock (_lock) { return _responseCode; } }
        }

        public string Error
        {
            get { lock (_lock) { return _error; } }
        }

        public bool NetworkError
        {
            get { lock (_lock) { return _networkError; } }
        }

        // What has arrived so far; null before any response.
        public byte[] Data
        {
            get
            {
                lock (_lock)
                {
                    return _responseCode < 0 && !_done ? null : _body.ToArray();
                }
            }
        }

        public float Progress
        {
            get
            {
                if (_done)
                {
                    return 1f;
                }
                lock (_lock)
                {
                    return _contentLength > 0 ? Mathf.Clamp01((float)_body.Length / _contentLength) : 0f;
                }
            }
        }

        // File path of a file://, jar:file:// or plain path url; null for anything else.
        public static string LocalPath(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return null;
            }
            string path = url;
            if (path.StartsWith("jar:", StringComparison.OrdinalIgnoreCase))
            {
                path = path.Substring(4);
            }
            if (path.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                path = path.Substring(7);
            }
            else if (path.Contains("://"))
            {
                return null;
            }
            // The apk's "!/assets/" part is the StreamingAssets folder itself here.
            path = path.Replace("!/assets/", "/").Replace("!/assets", "").Replace("!/", "/");
            return Uri.UnescapeDataString(path);
        }

        // Starts the request; headers as given (Range included), timeout in seconds, 0 for none.
        public void Start(IDictionary<string, string> headers, int timeoutSeconds)
        {
            if (_started)
            {
                return;
            }
            _started = true;
            string path = LocalPath(Url);
            if (path != null)
            {
                // Local files are read synchronously inside Start, so the request is already done
                // when SendWebRequest returns, whereas Unity completes it on a later frame.
                ReadFile(path);
                return;
            }
            HttpRequestMessage request;
            try
            {
                request = new HttpRequestMessage(HttpMethod.Get, Url);
            }
            catch (Exception)
            {
                Finish("Malformed URL", true, 0);
                return;
            }
            if (headers != null)
            {
                foreach (KeyValuePair<string, string> h in headers)
                {
                    request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
            }
            if (timeoutSeconds > 0)
            {
                _cancel.CancelAfter(TimeSpan.FromSeconds(timeoutSeconds));
            }
            Task.Run(() => RunAsync(request));
        }

        public void Abort()
        {
            if (!_done)
            {
                _aborted = true;
                _cancel.Cancel();
            }
        }

        private void ReadFile(string path)
        {
            if (!File.Exists(path))
            {
                Finish("Couldn't open file " + path, true, 0);
                return;
            }
            byte[] bytes = File.ReadAllBytes(path);
            lock (_lock)
            {
                _body.Write(bytes, 0, bytes.Length);
                _contentLength = bytes.Length;
            }
            Finish(null, false, 200);
        }

        private async Task RunAsync(HttpRequestMessage request)
        {
            try
            {
                using (HttpResponseMessage response = await _client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, _cancel.Token))
                {
                    lock (_lock)
                    {
                        _responseCode = (long)response.StatusCode;
                        _contentLength = response.Content.Headers.ContentLength ?? -1;
                        foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers)
                        {
                            _responseHeaders[h.Key] = string.Join(", ", h.Value);
                        }
                        foreach (KeyValuePair<string, IEnumerable<string>> h in response.Content.Headers)
                        {
                            _responseHeaders[h.Key] = string.Join(", ", h.Value);
                        }
                    }
                    using (Stream stream = await response.Content.ReadAsStreamAsync(_cancel.Token))
                    {
                        byte[] buffer = new byte[16384];
                        int read;
                        while ((read = await stream.ReadAsync(buffer, 0, buffer.Length, _cancel.Token)) > 0)
                        {
                            lock (_lock)
                            {
                                _body.Write(buffer, 0, read);
                            }
                        }
                    }
                    int code = (int)response.StatusCode;
                    Finish(code >= 400 ? "HTTP/1.1 " + code + " " + response.ReasonPhrase : null, false, code);
                }
            }
            catch (OperationCanceledException)
            {
                Finish(_aborted ? "Request aborted" : "Request timeout", true, 0);
            }
            catch (Exception)
            {
                Finish("Cannot connect to destination host", true, 0);
            }
        }

        private void Finish(string error, bool networkError, long responseCode)
        {
            lock (_lock)
            {
                _error = error;
                _networkError = networkError;
                if (networkError || _responseCode < 0)
                {
                    _responseCode = responseCode;
                }
            }
            _done = true;
        }
    }
}
