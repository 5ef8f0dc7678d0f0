/*
 * Base for components that act when an object reaches a WayPoint. OnTrigger returns true by
 * default, and Awake, Update and OnLevelEvent are empty hooks to override.
 */
using UnityEngine;
using FrameWork;


/// <summary>
/// 触发器,触发之后会触发特定的事件
/// </summary>
public abstract class WayPointTrigger : MonoBehaviour
{

    public virtual bool OnTrigger(WayPoint wayPoint, GameObject sender)//调用，触发器start的时候添加的某个触发器时间
    {
        return true;
    }

    protected virtual void Awake()
    {

    }

    public virtual void OnLevelEvent(int eventID)//某个触发器触发之后的回调
    {

    }

    protected virtual void Update()
    {

    }
}
