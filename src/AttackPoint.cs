/*
 * Red-drawn waypoint that tracks occupancy, plus a serializable list of attack-position objects
 * with an index lookup. Use marks the point as taken by a controller. Reserve only records an
 * owner. UnUse and Clear reset all four occupancy fields.
 */
using System;
using UnityEngine;

public class AttackPoint : WayPoint
{
    [HideInInspector]
    public ActionController Owner;

    public bool _used = false;//是否被占用
    public bool _willBeUsed = false;//将要被占用
    public GameObject _willUsedObj = null;//将要被占用的对象

    public override Color GetPointColor()
    {
        return Color.red;
    }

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
        set { _willUsedObj = value;}
    }

    public virtual void Clear()
    {
        Owner = null;
        _used = false;
        _willBeUsed = false;
        _willUsedObj = null;
    }

    /// <summary>
    /// Records the owner without setting the used or will-be-used flags, so Used stays false until
    /// Use is called.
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
[Serializable]
public class AttackPositionSet
{
    [Tooltip("可攻击点集合")]
    public GameObject[] attackPositions;

    /// <summary>
    /// Linear search by reference: returns the first matching index, or -1 when obj is null or not
    /// in the array.
    /// </summary>
    public int GetAttackPositionIndex(GameObject obj)
    {
        if (null == obj)
        {
            return -1;
        }
        for (int i = 0; i < attackPositions.Length; i++)
        {
            if (attackPositions[i] == obj)
            {
                return i;
            }
        }
        return -1;
    }
}
