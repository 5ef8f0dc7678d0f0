/*
 * Shows a shot as a two-point line drawn from start to end, set once when the trace is given.
 */
using UnityEngine;

public class BulletFlyEffect_LineRender : BulletFlyEffect
{
    public LineRenderer _lineRenderer;

    public override void SetFlyTrace(Vector3 start, Vector3 end)
    {
        base.SetFlyTrace(start, end);
        _lineRenderer.SetPosition(0, start);
        _lineRenderer.SetPosition(1, end);
    }
}
