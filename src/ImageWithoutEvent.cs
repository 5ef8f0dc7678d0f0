/*
 * Image that rejects every raycast, so clicks reach whatever lies beneath.
 */
using UnityEngine;
using UnityEngine.UI;

//不可响应点击事件的Image
public class ImageWithoutEvent : Image
{

    public override bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
    {
        return false;
    }
}
