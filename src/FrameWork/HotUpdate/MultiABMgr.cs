using System;
using System.Collections;
using UnityEngine;

namespace FrameWork.HotUpdate
{
    /// <summary>
    /// Loads one asset from a downloaded asset bundle for ResMgr, caches it and reports it to the
    /// caller.
    /// </summary>
    public class MultiABMgr
    {
        private string _assetName;
        private string _abPath;
        private Action<string> _onLoadComplete;
        private object[] _args;
        private Action<UnityEngine.Object, object[]> _onAssetLoadComplete;
        private bool _cache;

        public MultiABMgr( string assetName, string abPath, Action<string> onLoadComplete, object[] args, Action<UnityEngine.Object, object[]> onAssetLoadComplete, bool cache )
        {
            _assetName = assetName;
            _abPath = abPath;
            _onLoadComplete = onLoadComplete;
            _args = args;
            _onAssetLoadComplete = onAssetLoadComplete;
            _cache = cache;
        }

        /// <summary>
        /// abPath is "platform/path"; the bundle file lies at HUtils.DataPath + path. The asset
        /// (null when the bundle or the asset is missing) goes to the callback, and abPath leaves
        /// ResMgr's loading list so the next load of it can go on.
        /// </summary>
        public IEnumerator LoadAssetBundle( string abPath )
        {
            string prefix = HUtils.GetPlatform() + "/";
            string relative = abPath.StartsWith( prefix ) ? abPath.Substring( prefix.Length ) : abPath;
            string localPath = HUtils.DataPath + relative;
            UnityEngine.Object asset = null;

            AssetBundle bundle = ResMgr.Instance.GetCache( localPath ) as AssetBundle;
            if( bundle == null && HUtils.HasFile( localPath ) )
            {
                AssetBundleCreateRequest request = AssetBundle.LoadFromFileAsync( localPath );
                yield return request;
                bundle = request.assetBundle;
                if( bundle != null )
                {
                    ResMgr.Instance.AddCache( localPath, _cache ? CacheType.Self : CacheType.Temp, bundle );
                }
            }
            if( bundle != null )
            {
                asset = bundle.LoadAsset( _assetName );
                if( asset != null )
                {
                    ResMgr.Instance.AddCache( _assetName, _cache ? CacheType.Self : CacheType.Temp, asset );
                }
            }
            else
            {
                Debug.Log( "AB包不存在：" + localPath );
            }

            ResMgr.Instance.loadingAbList.Remove( _abPath );
            if( _onAssetLoadComplete != null )
            {
                _onAssetLoadComplete( asset, _args );
            }
            if( _onLoadComplete != null )
            {
                _onLoadComplete( _assetName );
            }
        }
    }
}
