namespace FrameWork.HotUpdate
{
    /// <summary>
    /// What a MultiDownloader fetches: a chapter reads its own list, a weapon its lines of the
    /// shared weapon list.
    /// </summary>
    public enum DownLoadType
    {
        Chapter,
        Weapon
    }

    /// <summary>
    /// Reasons passed to the failure callbacks of a MultiDownloader.
    /// </summary>
    public enum DownloadFaildCode
    {
        NetworkSpeedTolower
    }
}
