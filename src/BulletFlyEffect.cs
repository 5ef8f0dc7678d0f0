using System;
using UnityEngine;

/// <summary>
/// A bullet's flight shown from start to end; subclasses draw tracers, tails or the kill-shot
/// camera.
/// </summary>
public class BulletFlyEffect : MonoBehaviour
{
    protected Vector3 _start;
    protected Vector3 _end;

    public virtual void SetFlyTrace(Vector3 start, Vector3 end)
    {
        _start = start;
        _end = end;
    }

    /// <summary>
    /// The kill-shot form: the flight at a pawn, with a call when the shot is over. An effect with
    /// no flight of its own is over at once.
    /// </summary>
    public virtual void SetFlyTrace(Vector3 start, Vector3 end, Action endFuction, Pawn _pawn)
    {
        SetFlyTrace(start, end);
        if (endFuction != null)
        {
            endFuction();
        }
    }
}
