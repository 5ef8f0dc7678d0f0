/*
 * Gray-drawn waypoint with the same occupancy bookkeeping as an attack point: Use sets the owner,
 * both flags and the occupying object, Reserve sets only the owner, and UnUse clears everything.
 */
using UnityEngine;

public class JumpPoint : WayPoint
{
    [HideInInspector]
    public ActionController Owner;

    public bool _used = false;//是否被占用
    public bool _willBeUsed = false;//将要被占用
    public GameObject _willUsedObj = null;//将要被占用的对象

    public override Color GetPointColor()
    {
        return Color.gray;
    }

    /// <summary>
    /// Read-only; only Use sets it and Clear resets it.
    /// </summary>
    public bool Used
    {
        get { return _used; }
    }

    public bool WillBeUsed
    {
        get { return _willBeUsed; }
        set { _willBeUsed = value; }
    }

    public GameObject WillUsedObj
    {
        get { return _willUsedObj; }
        set { _willUsedObj = value; }
    }

    public virtual void Clear()
    {
        Owner = null;
        _used = false;
        _willBeUsed = false;
        _willUsedObj = null;
    }

    /// <summary>
    /// Leaves Used and WillBeUsed untouched; only Use sets them to true.
    /// </summary>
    public void Reserve(ActionController ac)
    {
        Owner = ac;
    }

    public void Use(ActionController ac)
    {
        Owner = ac;

        _used = true;
        _willBeUsed = true;
        _willUsedObj = ac.gameObject;
    }

    public void UnUse()
    {
        Clear();
    }
}
