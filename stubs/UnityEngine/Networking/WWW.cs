// Stand-in for UnityEngine.WWW: a GET done for real; `yield return www` waits until it is done.
using System;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly WebFetch _fetch;
        private AssetBundle _assetBundle;

        public WWW(string url)
        {
            _fetch = new WebFetch(url);
            _fetch.Start(null, 0);
        }

        // No cache here: the bundle is fetched every time.
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW(url);
        }

        public bool isDone
        {
            get { return _fetch.Done; }
        }

        public override bool keepWaiting
        {
            get { return !_fetch.Done; }
        }

        // null when all went well; HTTP errors count too.
        public string error
        {
            get { return _fetch.Error; }
        }

        public byte[] bytes
        {
            get { return _fetch.Data ?? new byte[0]; }
        }

        public string text
        {
            get { return DownloadHandler.DecodeText(bytes); }
        }

        // The bundle stand-in for what was fetched: a file keeps its name, a download is a bundle in memory.
        public AssetBundle assetBundle
        {
            get
            {
                if (_assetBundle == null && _fetch.Done && _fetch.Error == null)
                {
                    string path = WebFetch.LocalPath(_fetch.Url);
                    _assetBundle = path != null ? AssetBundle.LoadFromFile(path) : AssetBundle.LoadFromMemory(_fetch.Data);
                }
                return _assetBundle;
            }
        }

        public void Dispose()
        {
            _fetch.Abort();
        }
    }
}
