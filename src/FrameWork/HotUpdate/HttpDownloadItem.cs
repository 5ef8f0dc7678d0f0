/*
 * Downloads one file over HTTP into a ".temp" file, resuming from that file's current length with
 * a Range header. Once the length equals the expected size and the MD5 matches, the file is moved
 * into place. Progress is recomputed on each frame and reported through OnSingleDownloading.
 * Success sets IsDownloadComplete and then raises OnSingleDownloadSuccess. A request error, a file
 * of the wrong length or an MD5 mismatch all call StartDownload again, which starts a new
 * coroutine, so failures lead to another attempt rather than to an error callback. IsPauseDownload
 * can be set from outside to hold the loop between frames.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine.Networking;

namespace FrameWork.HotUpdate
{
    public class HttpDownloadItem : DownloadItem
    {
        private string m_tempFileExt = ".temp";
        private string m_tempSaveFilePath;
        public Action<HttpDownloadItem> OnSingleDownloading;
        public Action<HttpDownloadItem> OnSingleDownloadSuccess;

        /// <summary>
        /// Set on every retry, so that TempFileSize keeps the size the temp file had before the
        /// first attempt instead of being taken again from a partly filled file.
        /// </summary>
        private bool IsFailedReDownload;

        public bool IsPauseDownload;

        public HttpDownloadItem( string url, string path, long size, string md5 ) : base( url, path )
        {
            m_tempSaveFilePath = string.Format( "{0}/{1}{2}", m_savePath, m_fileNameWithoutExt, m_tempFileExt );
            Debug.Log( "下载的临时文件路径：" + m_tempSaveFilePath );
            // FileLength comes from the caller's listed size, not from the server, and completion
            // is judged only against this value.
            FileLength = size;
            this.Md5 = md5;
        }

        public override void StartDownload()
        {
            base.StartDownload();
            // StartCoroutine runs Download only up to its first one-frame wait, so fields a caller
            // sets on this item right after StartDownload are in place before any file work
            // begins.
            GameRoot.Instance.StartCoroutine( Download() );
        }

        private IEnumerator Download()
        {
            yield return CoroutineUtil.WaitForOneFrame;

            // Neither branch truncates the file, so bytes from an earlier attempt are kept as the
            // resume point.
            bool isTempFileExists = File.Exists( m_tempSaveFilePath );
            string faildString = string.Empty;
            Debug.Log( "start download:" + m_srcUrl );

            using( var fs = isTempFileExists ? File.OpenWrite( m_tempSaveFilePath ) : new FileStream( m_tempSaveFilePath, FileMode.OpenOrCreate, FileAccess.Write ) )
            {
                // TempFileSize records only the bytes present before the first attempt.
                // MultiDownloader subtracts it, because it has already counted those bytes itself.
                if( TempFileSize == 0 && isTempFileExists && !IsFailedReDownload )
                {
                    TempFileSize = fs.Length;
                }
                /// 设定文件断点 (CurrentLength为此客户端已下载部分)
                CurrentLength = fs.Length;
                // Writing resumes at the end of the temp file. Example: FileLength 1000 and a
                // 400-byte temp file give CurrentLength 400 and a Range header "bytes=400-1000".
                // After 300 more bytes, Progress is 700/1000 = 0.7.
                fs.Seek( CurrentLength, SeekOrigin.Begin );

                ///设定Request
                using( UnityWebRequest request = UnityWebRequest.Get( m_srcUrl ) )
                {
                    // The timeout is in seconds.
                    request.timeout = 25;
                    request.SetRequestHeader( "Range", "bytes=" + CurrentLength + "-" + FileLength );

                    request.Send();
                    // The handler's data holds everything received so far, so index counts the
                    // bytes already written, and each pass writes only the part beyond it.
                    int index = 0;

                    // 不断监测，是否下载结束 
                    while( (CurrentLength < FileLength) )
                    {
                        // Each pass waits a frame. The loop ends when the expected length is
                        // reached, when the request reports an error, or after the pass on which
                        // the request was done.
                        yield return CoroutineUtil.WaitForOneFrame;
                        // While IsPauseDownload is true the coroutine waits here. The request
                        // itself was already sent, so only writing and progress stop.
                        yield return CoroutineUtil.WaitUntil( () =>
                         {
                             return !IsPauseDownload;
                         } );

                        if( request.isError )
                        {
                            faildString = request.responseCode + "|" + request.error;
                            break;
                        }
                        // isDone is read before the data, so bytes that arrive in between are
                        // still written on this pass before the loop exits.
                        bool isRequestDone = request.isDone;
                        var buff = request.downloadHandler.data;
                        if( buff != null )
                        {
                            int privateDataLength = buff.Length - index;
                            fs.Write( buff, index, privateDataLength );
                            index += privateDataLength;
                            CurrentLength += privateDataLength;
                            //进度 
                            if( CurrentLength >= FileLength )
                            {
                                // Progress is capped at 1 once CurrentLength reaches or passes
                                // FileLength.
                                Progress = 1f;
                            }
                            else
                            {
                                Progress = (float)CurrentLength / (float)FileLength;
                            }

                        }
                        if( OnSingleDownloading != null )
                        {
                            OnSingleDownloading( this );
                        }
                        if( isRequestDone )
                        {
                            break;
                        }

                    }
                }


            }

            // After a request error the temp file is kept, and the new attempt resumes from its
            // length.
            if( faildString != string.Empty )
            {
                Debug.Log( "下载失败：---m_currentLength= " + CurrentLength + " m_fileLength= " + FileLength + "失败原因：" + faildString );
                IsFailedReDownload = true;
                StartDownload();
                yield break;
            }
            else
            {
                Debug.Log( "下载结束：---m_currentLength= " + CurrentLength + " m_fileLength= " + FileLength );
                bool isDownloadComplete = false;
                try
                {
                    // An exception here leaves isDownloadComplete false, which leads to the
                    // incomplete branch and another attempt.
                    using( var fs = File.OpenRead( m_tempSaveFilePath ) )
                    {
                        isDownloadComplete = fs.Length == FileLength;
                    }
                }
                catch( Exception e )
                {
                    Debug.Log( "File.OpenRead Exception：" + e.Message );
                }

                if( isDownloadComplete )
                {
                    Debug.Log( "下载完整,验证MD5安全性：" + m_saveFilePath );

                    // The check is exact string equality, so the expected value must have the same
                    // case and format as HUtils.md5file produces.
                    if( HUtils.md5file( m_tempSaveFilePath ).Equals( Md5 ) )
                    {
                        Debug.Log( "MD5安全性一致 开始写入正式文件：" + m_saveFilePath );
                        // Any existing target is deleted first, because File.Move throws if the
                        // destination already exists.
                        if( File.Exists( m_saveFilePath ) )
                        {
                            File.Delete( m_saveFilePath );
                        }
                        File.Move( m_tempSaveFilePath, m_saveFilePath );
                        Debug.Log( "移动文件成功：" + m_saveFilePath );
                        string curMd5 = HUtils.md5file( m_saveFilePath );

                        // IsDownloadComplete releases MultiDownloader's wait for this file, and it
                        // is set before the success callback runs.
                        m_isStartDownload = false;
                        IsDownloadComplete = true;
                        if( OnSingleDownloadSuccess != null )
                        {
                            OnSingleDownloadSuccess( this );
                        }
                    }
                    else
                    {
                        Debug.Log( "MD5安全性不一致：重新下载" + m_tempSaveFilePath );
                        // On a mismatch the temp file is deleted, so the next attempt starts from
                        // byte zero.
                        if( File.Exists( m_tempSaveFilePath ) )
                        {
                            File.Delete( m_tempSaveFilePath );
                        }
                        IsFailedReDownload = true;
                        StartDownload();
                        yield break;
                    }



                }
                else
                {
                    Debug.Log( "下载不完整，继续下载：" + m_tempSaveFilePath );
                    // A short temp file is kept for resuming. One larger than FileLength cannot be
                    // resumed, so it is deleted.
                    if( File.Exists( m_tempSaveFilePath ) && new FileInfo( m_tempSaveFilePath ).Length > FileLength )
                    {
                        File.Delete( m_tempSaveFilePath );
                    }
                    IsFailedReDownload = true;
                    StartDownload();
                    yield break;
                }

            }




        }

        public override float GetProcess()
        {
            // Returns 0 when the expected length is not positive.
            if( FileLength > 0 )
            {
                return Progress;
            }
            return 0.0f;
        }

        public override long GetCurrentLength()
        {
            return CurrentLength;
        }

        public override long GetLength()
        {
            return FileLength;
        }


        public override void Destroy()
        {
        }

    }
}
