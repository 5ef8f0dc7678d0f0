using System.IO;

namespace FrameWork.HotUpdate
{
    /// <summary>
    /// One file to fetch from m_srcUrl into the folder m_savePath. Subclasses do the transfer and
    /// keep the lengths and progress here.
    /// </summary>
    public abstract class DownloadItem
    {
        protected string m_srcUrl;
        protected string m_savePath;
        protected string m_fileName;
        protected string m_fileNameWithoutExt;
        protected string m_saveFilePath;
        protected bool m_isStartDownload;

        /// <summary>Asset (chapter or weapon) this file belongs to.</summary>
        public string AssetName;
        public string Md5;
        public long FileLength;
        public long CurrentLength;
        /// <summary>Bytes already in the temp file when the first attempt began.</summary>
        public long TempFileSize;
        public float Progress;
        public bool IsDownloadComplete;

        protected DownloadItem( string url, string path )
        {
            m_srcUrl = url;
            m_savePath = path.TrimEnd( '/' );
            m_fileName = url.Substring( url.LastIndexOf( '/' ) + 1 );
            m_fileNameWithoutExt = Path.GetFileNameWithoutExtension( m_fileName );
            m_saveFilePath = string.Format( "{0}/{1}", m_savePath, m_fileName );
        }

        /// <summary>
        /// Makes sure the target folder exists and marks the item started.
        /// </summary>
        public virtual void StartDownload()
        {
            if( !Directory.Exists( m_savePath ) )
            {
                Directory.CreateDirectory( m_savePath );
            }
            m_isStartDownload = true;
        }

        public abstract float GetProcess();

        public abstract long GetCurrentLength();

        public abstract long GetLength();

        public abstract void Destroy();
    }
}
