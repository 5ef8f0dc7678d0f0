/*
 * Image that blocks raycasts everywhere except inside a rectangle set by InitClickRect, so clicks
 * there fall through to the UI beneath. Update logs the rectangle's centre, the mouse position and
 * whether the rectangle contains it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelExtention : UnityEngine.UI.Image
{
    private Rect _clickRect  ;
    public  void InitClickRect(Vector2 center,float width,float height)
    {
        // The size is set before the centre; centre
        // (100,50), width 40, height 20 gives x 80–120, y 40–60.
        _clickRect.width = width;
        _clickRect.height = height;
        _clickRect.center = center;
    }

    public override bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
    {
        // screenPoint is in screen pixels, so the rectangle must be given in screen coordinates
        // too.
        if(_clickRect.Contains(screenPoint))
        {
            return false;
        }

        return true;

    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Vector3 v3 = Input.mousePosition;
            Debug.Log(_clickRect.center);
            Debug.Log(v3);
            // Input.mousePosition is converted to a Vector2 here, so its z is dropped before the
            // test.
            Debug.Log(_clickRect.Contains(v3));
        }
    }

}
