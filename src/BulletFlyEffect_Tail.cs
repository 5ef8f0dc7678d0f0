/*
 * Moves a tracer along its own forward axis at a fixed speed in scaled game time, starting
 * forwardOffset ahead of the start point; nothing here stops it at the end point.
 */
using UnityEngine;

public class BulletFlyEffect_Tail : BulletFlyEffect
{
    public float speed = 0;
    public float forwardOffset = 0;
    private Transform _cacheTransform;
    private float _totalTime = 0;

    void Awake()
    {
        _cacheTransform = transform;
    }

    public override void SetFlyTrace(Vector3 start, Vector3 end)
    {
        base.SetFlyTrace(start, end);
        _cacheTransform.position = start + _cacheTransform.forward * forwardOffset;
    }
    void Update()
    {
        // Scaled time means the tracer halts while Time.timeScale is 0.
        _cacheTransform.position += _cacheTransform.forward * speed * Time.deltaTime;
    }
}
