/*
 * Base for level event triggers. Awake gives subclasses a one-element key array.
 */
using UnityEngine;

public class LevelEventTrigger : MonoBehaviour {
    protected uint[] _eventKeys;

    protected virtual void Awake()
    {
        _eventKeys = new uint[1];
    }

    protected virtual void Start()
    {
    }
}
