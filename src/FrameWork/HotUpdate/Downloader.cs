/*
 * Turns one asset path from a download list into a remote URL and a local target directory, then
 * hands both to an HttpDownloadItem that does the transfer. Assign onDownloading and
 * onDownloadSuccess before calling StartDownload, because that is when they are added to the
 * item's delegates, and later changes never reach the item.
 */
using System;

namespace FrameWork.HotUpdate
{
    public class DownloadResult
    {
        public string ResultCode;

        public DownloadResult( string resultCode )
        {
            ResultCode = resultCode;
        }
    }
    public class Downloader
    {
        public string url
        {
            get;
            set;
        }
        public string localPath
        {
            get;
            set;
        }
        public HttpDownloadItem item;

        public Action<HttpDownloadItem> onDownloading;
        public Action<HttpDownloadItem> onDownloadSuccess;

        public long totalSize;
        public long currentSize;
        string md5;
        public Downloader( string path, long size, string md5 )
        {
            // The URL is fixed here from the server game version current at construction; it is
            // the base URL, then the version, the platform name and the relative path, joined by
            // slashes.
            this.url = HConstant.WEB_ASSETS_BUNDLE_URL + HConstant.SERVIER_GAME_VERSION + "/" + HUtils.GetPlatform() + "/" + path;
            Debug.Log( "下载路径：" + this.url );
            // Only the directory part becomes localPath. For example, "a/b.ab" gives DataPath +
            // "a" with no trailing slash, and a bare file name gives DataPath itself.
            if( path.Contains( "/" ) )
            {
                string s = path.Substring( 0, path.LastIndexOf( '/' ) );
                localPath = HUtils.DataPath + s;
            }
            else
            {
                localPath = HUtils.DataPath;
            }
            totalSize = size;
            this.md5 = md5;
        }

        public void StartDownload()
        {
            item = new HttpDownloadItem( this.url, localPath, totalSize, md5 );
            item.OnSingleDownloading += onDownloading;
            item.OnSingleDownloadSuccess += onDownloadSuccess;
            item.StartDownload();
        }


    }
}
