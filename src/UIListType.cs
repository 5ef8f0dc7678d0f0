using System;

/// <summary>
/// A name that UIListUtil is set up to cache.
/// </summary>
[Serializable]
public class UIListType
{
    public string name;
}
