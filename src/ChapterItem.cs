/*
 * Tracks one chapter's lock state and its asset download. UnLockChapter decides from the previous
 * chapter's stage data, and StartDwonLoad hands the downloader to the download manager's queue.
 * Paired Registration and UnRegistration methods attach caller handlers to the downloader's
 * events. Each event kind keeps its handler in a private field, so a second registration is
 * ignored until the matching unregister clears that field. The handler methods dereference
 * downloader, which must be set before they are called.
 */
using UnityEngine;
using Outset;
using System;
using FrameWork;
using FrameWork.HotUpdate;

public class ChapterItem
{
    /// <summary>
    /// 章节ID
    /// </summary>
    public int ChapterID;
    /// <summary>
    /// 章节数据
    /// </summary>
    public Chapter chapter;
    /// <summary>
    ///下载器
    /// </summary>
    public MultiDownloader downloader;
    /// <summary>
    /// 是否为解锁章节
    /// </summary>
    public bool IsLock = true;


    /// <summary>
    /// Each of these holds the handler currently attached for one downloader event; null means none
    /// is attached, which is what the Registration methods check.
    /// </summary>
    private Action<string> _loadingCallback;
    private Action<string> _loadCompleteCallback;
    private Action<string> _loadFaillCallback;
    private Action<string> _NetNomralCallback;
    /// <summary>
    /// 是否解锁章节
    /// </summary>
    public bool UnLockChapter()
    {
        // Chapter 1, and any chapter whose previous chapter's GetBlackByChaper value equals 5, get
        // true, also stored in IsLock; all others get false.
        if (ChapterID == 1)
        {
            return IsLock = true;
        }
        else
        {
            if (StageManager.Instance.GetBlackByChaper(ChapterID - 1) == 5)
            {
                return IsLock = true;
            }
            return IsLock = false;
        }
    }

    /// <summary>
    /// 是否下载远程资源已经下载完成
    /// </summary>
    public bool isLoadComplete()
    {

        return false;
    }
    /// <summary>
    /// 开启下載
    /// </summary>
    public void StartDwonLoad(Action completeCallback)
    {
        // Enqueues only when the asset is neither downloading nor already waiting, so repeated
        // calls do not queue it twice.
        if (downloader != null && !DownloadMgr.Instance.IsDownloadingAsset(downloader.AssetName) && !DownloadMgr.Instance.IsWillDownloadAsset(downloader.AssetName))
        {
            DownloadMgr.Instance.DownloadQueue.Enqueue(downloader);
            // The callback runs right after queuing, not when the download finishes, and not at
            // all when nothing was queued.
            if (completeCallback != null)
            {
                completeCallback();
            }
        }
    }
    /// <summary>
    /// 注册加载事件(只能调用一次)
    /// </summary>
    public void RegistrationDownLoad(Action<string> loadingCallback)
    {
        // Registering null leaves the field null, so a later call can still register.
        if (_loadingCallback == null)
        {
            _loadingCallback = loadingCallback;
            downloader.OnDownLoading += loadingCallback;
        }
    }

    /// <summary>
    /// 注册下载完成事件(只能调用一次)
    /// </summary>
    public void RegistrationDownLoadComplete(Action<string> loadCompleteCallback)
    {
        // While a download is running, this call attaches nothing.
        if (downloader.isDownloading)
        {
            return;
        }
        if (_loadCompleteCallback == null)
        {
            _loadCompleteCallback = loadCompleteCallback;
            downloader.OnDownloadSuccess += loadCompleteCallback;
        }
    }
    /// <summary>
    /// 取消注册加载事件(只能调用一次)
    /// </summary>
    public void UnRegistrationDownLoad(Action<string> loadingCallback)
    {
        if (_loadingCallback != null)
        {
            _loadingCallback = null;
            // Removes the handler passed in rather than the stored one, so callers must pass the
            // same delegate they registered.
            downloader.OnDownLoading -= loadingCallback;
        }
    }

    /// <summary>
    /// 取消注册下载完成事件(只能调用一次)
    /// </summary>
    public void UnRegistrationDownLoadComplete(Action<string> loadCompleteCallback)
    {
        if (_loadCompleteCallback != null)
        {
            _loadCompleteCallback = null;
            downloader.OnDownloadSuccess -= loadCompleteCallback;
        }
    }

    /// <summary>
    /// 注册下载速度过慢提示(只能调用一次)
    /// </summary>
    public void RegistrationDownLoadFail(Action<string> loadFaillCallback)
    {
        if (_loadFaillCallback == null)
        {
            _loadFaillCallback = loadFaillCallback;
            downloader.OnNetWorkTooLower += loadFaillCallback;
        }
    }

    /// <summary>
    /// 取消注册下载速度过慢提示(只能调用一次)
    /// </summary>
    public void UnRegistrationDownLoadFail(Action<string> loadFaillCallback)
    {
        if (_loadFaillCallback != null)
        {
            _loadFaillCallback = null;
            downloader.OnNetWorkTooLower -= loadFaillCallback;
        }
    }


    /// <summary>
    /// 注册下载速度正常(只能调用一次)
    /// </summary>
    public void RegistrationDownLoadNormal(Action<string> NetNomralCallback)
    {
        if (_NetNomralCallback == null)
        {
            _NetNomralCallback = NetNomralCallback;
            downloader.OnNetWorkNormal += NetNomralCallback;
        }
    }

    /// <summary>
    /// 取消注册下载速度正常(只能调用一次)
    /// </summary>
    public void UnRegistrationDownLoadNormal(Action<string> NetNomralCallback)
    {
        if (_NetNomralCallback != null)
        {
            _NetNomralCallback = null;
            downloader.OnNetWorkNormal -= NetNomralCallback;
        }
    }
}
