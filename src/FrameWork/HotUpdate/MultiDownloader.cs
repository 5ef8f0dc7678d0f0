/*
 * Downloads the files named in a text list resource one after another, tracks combined progress
 * across them and reports completion for an asset name. StartDownLoadFile picks the list for the
 * asset, or the shared weapon list. InitDownloadList then filters the lines, counts bytes already
 * on disk and checks free space. StartDownLoad creates one Downloader per remaining entry and
 * waits for each to finish before starting the next. Per-file callbacks update hasDownloadLenth,
 * CurrentSize and TotalProgress. While running, the instance is registered with DownloadMgr, which
 * StartDownLoadFile checks so the same asset is not started twice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace FrameWork.HotUpdate
{
    public class MultiDownloader
    {

        private string assetName;
        private DownLoadType downLoadType;
        /// <summary>
        /// 下载列表
        /// </summary>
        private List<string> downloadList;
        /// <summary>
        /// 总共下载的次数
        /// </summary>
        private int totalCount;
        /// <summary>
        /// A fraction of TotalSize that includes bytes already on disk before this run, so a
        /// resumed set does not restart from 0.
        /// </summary>
        public float TotalProgress
        {
            get;
            private set;
        }
        /// <summary>
        /// 是否全部下载完毕
        /// </summary>
        public bool isAllDownloadComplete;
        /// <summary>
        /// Covers every listed entry, including files already present, because InitDownloadList
        /// adds each entry's size whether or not it still needs downloading.
        /// </summary>
        private long totalSize;
        private long currentSize;

        /// <summary>
        /// 是否正在下载
        /// </summary>
        public bool isDownloading;
        public Action<string> OnDownLoading;
        public Action<string> OnDownloadSuccess;
        public Action<string> OnNetWorkTooLower;
        public Action<string> OnNetWorkNormal;

        /// <summary>
        /// Holds the Downloaders created in this run so that PauseDownload and ResumeDownload can
        /// reach their items; it is cleared once all have finished.
        /// </summary>
        private List<Downloader> downloaders = new List<Downloader>();
        private List<DownloadItem> downloadedList = new List<DownloadItem>();


        #region 构造器
        /// <summary>
        /// With this constructor nothing is read or downloaded until StartDownLoadFile is called.
        /// </summary>
        public MultiDownloader( string assetName, DownLoadType type )
        {
            this.assetName = assetName;
            this.downLoadType = type;
            this.downloadList = new List<string>();
        }

        /// <summary>
        /// The entries must already have the form StartDownLoad reads: path, size and md5 separated
        /// by '|'. Downloading starts at once. AssetName stays null, so no PlayerPrefs flag is
        /// written at the end, and hasDownloadLenth stays 0.
        /// </summary>
        public MultiDownloader( List<string> downloadList, long totalSize )
        {
            this.TotalSize = totalSize;
            this.downloadList = downloadList;
            GameRoot.Instance.StartCoroutine( StartDownLoad() );
        }

        #endregion

        public string AssetName
        {
            get
            {
                return assetName;
            }

        }

        public DownLoadType DownLoadType
        {
            get
            {
                return downLoadType;
            }

        }

        public long TotalSize
        {
            get
            {
                return totalSize;
            }
            set
            {
                totalSize = value;
            }
        }

        public long CurrentSize
        {
            get
            {
                return currentSize;
            }

            set
            {
                currentSize = value;
            }
        }

        /// <summary>
        /// Bytes already accounted for: complete files and temp files found at start, plus each
        /// file finished in this run minus its pre-existing temp bytes.
        /// </summary>
        private long hasDownloadLenth = 0;
        /// <summary>
        /// 初始化下载列表
        /// </summary>
        private void InitDownloadList( string path )
        {
            // A missing resource yields an empty string, which is logged as an error and clears
            // isDownloading.
            TextAsset textAsset = Resources.Load<TextAsset>( path );
            string listStr = textAsset != null ? textAsset.text : string.Empty;
            hasDownloadLenth = 0;

            Debug.Log( "listStr--->>" + listStr );

            if( listStr != string.Empty )
            {
                Debug.Log( "downLoadType--->>" + downLoadType );
                if( downLoadType == DownLoadType.Weapon )
                {
                    string[] downloadList = null;
                    // Lines are split by turning line breaks into '@': CRLF on Windows and
                    // Android, LF on iPhone, and either on other platforms.
                    switch( Application.platform )
                    {
                        case RuntimePlatform.WindowsPlayer:
                        case RuntimePlatform.WindowsEditor:
                        case RuntimePlatform.Android:
                            downloadList = listStr.Replace( "\r\n", "@" ).Split( '@' );
                            break;
                        case RuntimePlatform.IPhonePlayer:
                            downloadList = listStr.Replace( "\n", "@" ).Split( '@' );
                            break;
                        default:
                            downloadList = listStr.Replace( "\r\n", "\n" ).Replace( "\n", "@" ).Split( '@' );
                            break;
                    }
                    // Only lines whose first field, with "weapon/" removed, equals the lowercased
                    // asset name are used. For example, "weapon/sword|..." matches the asset
                    // "Sword".
                    for( int i = 0; i < downloadList.Length; i++ )
                    {
                        string lower = assetName.ToLower();

                        string weaponName = downloadList[i].Split( '|' )[0].Replace( "weapon/", String.Empty );
                        Debug.Log( "lower--->>" + lower + "  weaponName--->>" + weaponName );
                        if( weaponName.Equals( lower ) )
                        {
                            if( downloadList[i] == string.Empty )
                            {
                                continue;
                            }
                            // The first field is the path relative to DataPath, and the last field
                            // is the size that is added to TotalSize.
                            string[] s = downloadList[i].Split( '|' );

                            string tempPath = HUtils.DataPath + s[0] + ".temp";
                            // A finished target file adds the size in its third field to
                            // hasDownloadLenth and is not queued. Otherwise the entry is queued,
                            // and any temp file adds its current length.
                            if( File.Exists( HUtils.DataPath + s[0] ) )
                            {
                                hasDownloadLenth += long.Parse( s[2] );
                            }
                            else
                            {
                                if( File.Exists( tempPath ) )
                                {
                                    using( FileStream fsRead = File.OpenRead( tempPath ) )
                                    {
                                        this.hasDownloadLenth += fsRead.Length;
                                        // Queued entries are rewritten as path, last field,
                                        // second-to-last field. StartDownLoad reads them in that
                                        // order as path, size and the md5 passed to Downloader.
                                        this.downloadList.Add( s[0] + "|" + s[s.Length - 1] + "|" + s[s.Length - 2] );
                                    }

                                }
                                else
                                {
                                    this.downloadList.Add( s[0] + "|" + s[s.Length - 1] + "|" + s[s.Length - 2] );
                                }
                            }

                            Debug.Log( "long.Parse(s[s.Length - 1] --->>" + long.Parse( s[s.Length - 1] ) );
                            // TotalSize grows for every matched entry, whether downloaded or not,
                            // so progress is measured against the whole set.
                            this.TotalSize += long.Parse( s[s.Length - 1] );
                        }
                    }
                }
                else
                {
                    string[] downloadList = null;
                    switch( Application.platform )
                    {
                        case RuntimePlatform.WindowsPlayer:
                        case RuntimePlatform.WindowsEditor:
                        case RuntimePlatform.Android:
                            downloadList = listStr.Replace( "\r\n", "@" ).Split( '@' );
                            break;
                        case RuntimePlatform.IPhonePlayer:
                            downloadList = listStr.Replace( "\n", "@" ).Split( '@' );
                            break;
                        default:
                            downloadList = listStr.Replace( "\r\n", "\n" ).Replace( "\n", "@" ).Split( '@' );
                            break;
                    }
                    for( int i = 0; i < downloadList.Length; i++ )
                    {
                        // Blank lines and ".manifest" entries are skipped entirely: they are
                        // neither queued nor added to TotalSize.
                        if( downloadList[i] == string.Empty || downloadList[i].Contains( ".manifest" ) )
                        {
                            continue;
                        }
                        string[] s = downloadList[i].Split( '|' );

                        string tempPath = HUtils.DataPath + s[0] + ".temp";
                        if( File.Exists( HUtils.DataPath + s[0] ) )
                        {
                            hasDownloadLenth += long.Parse( s[2] );
                        }
                        else
                        {

                            if( File.Exists( tempPath ) )
                            {
                                using( FileStream fsRead = File.OpenRead( tempPath ) )
                                {
                                    this.hasDownloadLenth += fsRead.Length;
                                    this.downloadList.Add( s[0] + "|" + s[s.Length - 1] + "|" + s[s.Length - 2] );
                                }

                            }
                            else
                            {
                                this.downloadList.Add( s[0] + "|" + s[s.Length - 1] + "|" + s[s.Length - 2] );
                            }


                        }

                        this.TotalSize += long.Parse( s[s.Length - 1] );
                    }
                }

                Debug.Log( "初始化下载列表完毕：TotalSize --->>>" + TotalSize );
                long freeSpace = HUtils.GetFreeDiskSpace();
                // Free space is compared with the full TotalSize, including bytes already on disk,
                // before any file starts.
                if( freeSpace >= TotalSize )
                {
                    Debug.Log( "剩余空间：" + freeSpace + "    文件大小：" + totalSize );
                    GameRoot.Instance.StartCoroutine( StartDownLoad() );
                }
                else
                {
                    Debug.Log( "没有足够的下载空间：剩余空间：" + freeSpace + "    文件大小：" + totalSize );
                    // Resetting the queue, TotalSize and isDownloading lets StartDownLoadFile be
                    // called again later. The popup's button action does nothing further.
                    this.downloadList.Clear();
                    this.TotalSize = 0;
                    isDownloading = false;
                    SimplePopPage.Options pageData = new SimplePopPage.Options();
                    pageData.style = SimplePopPage.Style.OneBtn;
                    pageData.title = string.Empty;
                    pageData.content = Outset.Localization.Instance.GetText( "warn003" );
                    pageData.tipMBtn = Outset.Localization.Instance.GetText( "Equip014" );
                    pageData.actionMBtn = ( ) =>
                    {
                        return;
                    };
                    Singleton<HudManager>.Instance.PopSimplePopView( pageData );
                }
            }
            else
            {
                // Clearing isDownloading here also lets a later call try again.
                Debug.LogError( "下载列表不存在：" + path );
                isDownloading = false;
            }
        }

        public void StartDownLoadFile()
        {
            // All weapon assets share one list named "weapon", which InitDownloadList filters down
            // to this asset.
            string lowerName = assetName;
            if( downLoadType == DownLoadType.Weapon )
            {
                lowerName = "weapon";
            }
            // Resolves to DownloadList/platform/game version name/list name, loaded from
            // Resources.
            string path = string.Format( "DownloadList/{0}/{1}/{2}", HUtils.GetPlatform(), HUtils.GetGameVersionName(), lowerName );
            Debug.Log( "StartDownLoadFile--->>>path = " + path );

            MultiDownloader multiDownloader = Singleton<DownloadMgr>.Instance.GetDownloadingDownloader( assetName );
            // A second start is ignored while DownloadMgr holds a running downloader for this
            // asset name or while this instance is still busy.
            if( multiDownloader == null && !isDownloading )
            {
                Debug.Log( "StartDownLoadFile : path = " + path );
                isDownloading = true;
                InitDownloadList( path );
            }
        }

        /// <summary>
        /// 开始下载
        /// </summary>
        /// <returns></returns>
        public IEnumerator StartDownLoad()
        {
            // Without a network only OnNetWorkTooLower is raised, and the download still proceeds.
            if( !HUtils.isNetworking )
            {
                if( OnNetWorkTooLower != null )
                {
                    OnNetWorkTooLower( DownloadFaildCode.NetworkSpeedTolower.ToString() );
                }
            }

            // Registered for the whole run and removed only after every file has finished.
            Singleton<DownloadMgr>.Instance.AddDownloader( this );

            // totalCount decides which progress formula OnOneDownloading uses.
            totalCount = downloadList.Count;
            for( int i = 0; i < downloadList.Count; i++ )
            {
                string[] strs = downloadList[i].Split( '|' );
                // A size field that long.Parse cannot read throws here and ends the coroutine.
                Downloader downloader = new Downloader( strs[0], long.Parse( strs[1] ), strs[2] );
                downloader.onDownloadSuccess += OnOneDownloadSuccess;
                downloader.onDownloading += OnOneDownloading;
                downloader.StartDownload();
              
                // The item only exists after StartDownload creates it, and its coroutine has not
                // yet passed its first frame wait.
                downloader.item.AssetName = this.AssetName;

                // Kept for pause and resume. The wait that follows makes files download strictly
                // one at a time, and a file that keeps failing holds the loop, since its item
                // retries by itself until IsDownloadComplete is set.
                downloaders.Add( downloader );
                ///等待该文件下载完成
                yield return new WaitUntil( () =>
                 {
                     return downloader.item.IsDownloadComplete;
                 } );


            }
            downloadList.Clear();
            downloaders.Clear();
            if( OnDownloadSuccess != null )
            {
                OnDownloadSuccess( AssetName );

            }

            // These flags are set after OnDownloadSuccess, so a handler still sees
            // isAllDownloadComplete false.
            isAllDownloadComplete = true;
            isDownloading = false;

            Singleton<DownloadMgr>.Instance.RemoveDownloader( this );

            // The PlayerPrefs key named after the asset is set to 1 as a marker; it is skipped
            // when AssetName is null or empty.
            if( !string.IsNullOrEmpty( AssetName ) )
            {
                PlayerPrefs.SetInt( AssetName, 1 );
            }
        }

        /// <summary>
        /// With several files, progress is hasDownloadLenth plus the bytes fetched in this run for
        /// the current file. Example: files of 100 and 200 bytes, the first complete and the second
        /// with a 50-byte temp file, give hasDownloadLenth 150 and TotalSize 300. At 120 bytes of
        /// the second file, CurrentSize is 150 + (120 - 50) = 220 and TotalProgress is about 0.73.
        /// Updates with a current length of zero are ignored.
        /// </summary>
        private void OnOneDownloading( DownloadItem item )
        {
            if( totalCount > 1 )
            {
                if( item.GetCurrentLength() != 0 )
                {
                    CurrentSize = hasDownloadLenth + (item.GetCurrentLength() - item.TempFileSize);
                    UnityEngine.Debug.Log( "CurrentSize = (item.GetCurrentLength() - item.TempFileSize)" + CurrentSize + " = " + item.GetCurrentLength() + " - " + item.TempFileSize );
                    TotalProgress = (float)CurrentSize / (float)TotalSize;
                }

            }
            else
            {
                // With one file, the item's length already includes any resumed temp bytes, so
                // hasDownloadLenth is not added.
                CurrentSize = item.GetCurrentLength();
                TotalProgress = (float)CurrentSize / (float)TotalSize;
            }
        }
        private void OnOneDownloadSuccess( DownloadItem item )
        {
            // Adds only bytes not counted at start: in the example above, 200 - 50 = 150 brings
            // hasDownloadLenth to 300.
            hasDownloadLenth += item.GetLength() - item.TempFileSize;
        }

        /// <summary>
        /// Sets the flag on every item created so far; the current item holds in its wait loop, and
        /// the next file is not created until that one finishes.
        /// </summary>
        public void PauseDownload()
        {
            for( int i = 0; i < downloaders.Count; i++ )
            {
                downloaders[i].item.IsPauseDownload = true;
            }
        }

        /// <summary>
        /// Clears the flag on the same items, so the current one resumes writing from where it
        /// stopped.
        /// </summary>
        public void ResumeDownload()
        {
            for( int i = 0; i < downloaders.Count; i++ )
            {
                downloaders[i].item.IsPauseDownload = false;
            }
        }
        private static Action yc;
    }
}
