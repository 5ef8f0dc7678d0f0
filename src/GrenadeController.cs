using UnityEngine;

/// <summary>
/// A thrown grenade or acid jet: after Fire it flies to the target and bursts where it lands, or
/// at the target when its fuse runs out first.
/// </summary>
public class GrenadeController : Explosive
{
    // Seconds from the throw until it bursts at the latest.
    public float fuseTime = 1.4f;

    private float _fireTime;

    public void Fire(Vector3 target)
    {
        _isActive = true;
        _boomPosition = target;
        _fireTime = Time.time;
    }

    protected virtual void Update()
    {
        if (_isActive && Time.time - _fireTime >= fuseTime)
        {
            Boom();
            Finish();
        }
    }

    protected override void OnCollisionEnter(Collision others)
    {
        if (!_isActive)
        {
            return;
        }
        _boomPosition = transform.position;
        Boom();
        Finish();
    }

    private void Finish()
    {
        if (_rangDrawer != null)
        {
            Destroy(_rangDrawer);
        }
        Destroy(gameObject, explodeEffectTime);
        gameObject.SetActive(false);
    }
}
