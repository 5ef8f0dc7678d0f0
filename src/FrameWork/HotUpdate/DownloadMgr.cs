using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FrameWork.HotUpdate
{
    /// <summary>
    /// Runs the queued chapter and weapon downloads one at a time and keeps the running ones,
    /// which MultiDownloader adds and removes itself.
    /// </summary>
    public class DownloadMgr : Singleton<DownloadMgr>
    {
        /// <summary>Downloads waiting their turn; widgets enqueue here.</summary>
        public Queue<MultiDownloader> DownloadQueue = new Queue<MultiDownloader>();

        private List<MultiDownloader> _downloadingList = new List<MultiDownloader>();
        private bool _isChecking;

        /// <summary>
        /// Starts the loop that hands the next queued downloader its turn.
        /// </summary>
        public void StartCheckDownloader()
        {
            // The server version is part of every file URL (Downloader.cs). No version server is
            // asked, so the installed version stands in for it.
            if( string.IsNullOrEmpty( HConstant.SERVIER_GAME_VERSION ) )
            {
                string local = HUtils.GetLocalGameVersion();
                HConstant.SERVIER_GAME_VERSION = string.IsNullOrEmpty( local ) ? HConstant.Game_Default_Version : local;
            }
            if( !_isChecking )
            {
                _isChecking = true;
                StartCoroutine( CheckDownloader() );
            }
        }

        private IEnumerator CheckDownloader()
        {
            while( true )
            {
                if( _downloadingList.Count == 0 && DownloadQueue.Count > 0 )
                {
                    MultiDownloader next = DownloadQueue.Dequeue();
                    if( !next.isAllDownloadComplete )
                    {
                        // A started downloader registers itself through AddDownloader; one that
                        // found too little disk space does not, and the queue moves on.
                        next.StartDownLoadFile();
                    }
                }
                yield return null;
            }
        }

        public void AddDownloader( MultiDownloader downloader )
        {
            if( !_downloadingList.Contains( downloader ) )
            {
                _downloadingList.Add( downloader );
            }
        }

        public void RemoveDownloader( MultiDownloader downloader )
        {
            _downloadingList.Remove( downloader );
        }

        public MultiDownloader GetDownloadingDownloader( string assetName )
        {
            return _downloadingList.Find( d => d.AssetName == assetName );
        }

        /// <summary>True while the asset's files are being fetched.</summary>
        public bool IsDownloadingAsset( string assetName )
        {
            return GetDownloadingDownloader( assetName ) != null;
        }

        /// <summary>True while the asset waits in the queue.</summary>
        public bool IsWillDownloadAsset( string assetName )
        {
            foreach( MultiDownloader d in DownloadQueue )
            {
                if( d.AssetName == assetName )
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Holds the running downloads, e.g. for a battle.</summary>
        public void PauseAllDownload()
        {
            for( int i = 0; i < _downloadingList.Count; i++ )
            {
                _downloadingList[i].PauseDownload();
            }
        }

        public void ResumeAllDownload()
        {
            for( int i = 0; i < _downloadingList.Count; i++ )
            {
                _downloadingList[i].ResumeDownload();
            }
        }
    }
}
