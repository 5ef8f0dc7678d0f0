using System;

/// <summary>
/// A close-up of the battle's end, set up in GameRoutine for one kind of ending.
/// </summary>
[Serializable]
public class CloseUpNormalEvent
{
    public GameEndCloseUpType closeUpType;
}
