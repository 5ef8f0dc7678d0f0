// Stand-in for UnityEngine.Networking.UnityWebRequest (GET only) and its DownloadHandler.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        private readonly WebFetch _fetch;
        private readonly Dictionary<string, string> _headers = new Dictionary<string, string>();
        private readonly DownloadHandler _downloadHandler;

        public UnityWebRequest(string url)
        {
            _fetch = new WebFetch(url);
            // A DownloadHandler is always attached, even by this constructor, whereas Unity's
            // UnityWebRequest(string) starts with no download handler.
            _downloadHandler = new DownloadHandler(_fetch);
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri);
        }

        // Seconds; 0 waits for ever.
        public int timeout { get; set; }

        public DownloadHandler downloadHandler
        {
            get { return _downloadHandler; }
        }

        public bool isDone
        {
            get { return _fetch.Done; }
        }

        // Old name of isNetworkError: the request failed to reach the server or broke off.
        public bool isError
        {
            get { return _fetch.NetworkError; }
        }

        public string error
        {
            get { return _fetch.Error; }
        }

        // -1 before any response, 0 after a network error.
        public long responseCode
        {
            get { return _fetch.ResponseCode; }
        }

        public float downloadProgress
        {
            get { return _fetch.Started ? _fetch.Progress : -1f; }
        }

        public void SetRequestHeader(string name, string value)
        {
            // Never throws, unlike Unity once the request is sent. Headers set after
            // SendWebRequest are stored but never sent, because Start reads the dictionary only
            // once.
            _headers[name] = value;
        }

        public UnityWebRequestAsyncOperation Send()
        {
            return SendWebRequest();
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // A second call starts nothing new, because Start returns early once started. It still
            // returns a fresh operation for the same fetch, whereas Unity throws when a request is
            // sent twice.
            _fetch.Start(_headers, timeout);
            return new UnityWebRequestAsyncOperation(this);
        }

        public void Dispose()
        {
            _fetch.Abort();
        }
    }

    // Finishes when the request's response has fully arrived (or failed).
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        private readonly UnityWebRequest _request;

        public UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            _request = request;
        }

        public override bool isDone
        {
            get
            {
                if (!_isDone && _request.isDone)
                {
                    Complete();
                }
                return _isDone;
            }
        }

        public override float progress
        {
            get { return isDone ? 1f : Mathf.Max(0f, _request.downloadProgress); }
        }
    }

    public class DownloadHandler
    {
        private readonly WebFetch _fetch;

        internal DownloadHandler(WebFetch fetch)
        {
            _fetch = fetch;
        }

        // The body received so far.
        public byte[] data
        {
            get { return _fetch.Data; }
        }

        public string text
        {
            get
            {
                byte[] bytes = _fetch.Data;
                return bytes == null ? null : DecodeText(bytes);
            }
        }

        internal static string DecodeText(byte[] bytes)
        {
            return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
        }
    }
}
