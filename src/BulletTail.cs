/*
 * Flies a tracer straight ahead at a fixed speed and destroys it once it has flown long enough to
 * cover the distance to a given point.
 */
using UnityEngine;

public class BulletTail : MonoBehaviour
{
    private Transform _cacheTransform;
    private float _totalTime = 0;
    public float speed = 50;
    public float forwardOffset = 3;

    void Awake()
    {
        _cacheTransform = transform;
    }

    public void Init(Vector3 destPoint)
    {
        // Lifetime is distance over speed, measured before the forwardOffset shift; for example,
        // 100 units at 50 gives 2 seconds, ending forwardOffset past the point if it faces there.
        _totalTime = Mathf.Abs(Vector3.Distance(destPoint, _cacheTransform.position)) / speed;
        _cacheTransform.position += _cacheTransform.forward * forwardOffset;
    }
    void Update()
    {
        _cacheTransform.position += _cacheTransform.forward * speed * Time.deltaTime;
        _totalTime -= Time.deltaTime;
        if (_totalTime <= 0)
        {
            Destroy(gameObject);
        }
    }
}
