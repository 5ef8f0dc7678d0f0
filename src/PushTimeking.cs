/// <summary>
/// Timed push offers that PushgitManager keeps across restarts, valued by their promotion id.
/// </summary>
public enum PushTimeking
{
    MaxEp = 8
}
