namespace SDK
{
    /// <summary>
    /// Payment channel reported with a pay event to the analytics SDK (sent as its int value).
    /// No caller names a channel.
    /// </summary>
    public enum PaySource
    {
    }
}
