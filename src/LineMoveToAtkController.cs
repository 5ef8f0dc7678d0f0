/*
 * Moves a pooled effect in a straight line toward where its target stood at Init, at a fixed
 * distance per second, then on arrival hits that target only if it is still alive and near the
 * landing point, and returns itself to the effect pool. Init must run before Fire, and Update does
 * nothing until Fire.
 */
using UnityEngine;

/// <summary>
/// A spit that flies in a straight line from the caster's skill point to the target and hurts
/// the units within its range where it lands.
/// </summary>
public class LineMoveToAtkController : MonoBehaviour
{
    public float speed = 15f;

    private ActionController _caster;
    private Pawn _target;
    private Vector3 _end;
    private float _range;
    private float _damage;
    private bool _flying;

    public void Init(ActionController caster, Pawn target, Vector3 start, float range, float damage)
    {
        _caster = caster;
        _target = target;
        _range = range;
        _damage = damage;
        transform.position = start;
        // The end point is fixed here, so a target that moves later is not followed, and with no
        // target the effect lands where it starts.
        _end = target != null ? target.transform.position : start;
        _flying = false;
    }

    public void Fire()
    {
        _flying = true;
        transform.LookAt(_end);
    }

    void Update()
    {
        if (!_flying)
        {
            return;
        }
        Vector3 way = _end - transform.position;
        float step = speed * Time.deltaTime;
        // When the rest of the way fits in one step, the effect snaps to the end and never
        // overshoots. At speed 15 and 0.02 s a frame the step is 0.3, so 0.25 left lands this
        // frame.
        if (way.magnitude > step)
        {
            transform.position += way.normalized * step;
        }
        else
        {
            transform.position = _end;
            _flying = false;
            Land();
        }
    }

    private void Land()
    {
        // The hit radius never drops below 0.5, even for a range of 0.
        if (_target != null && _target.IsAlived && Vector3.Distance(_target.transform.position, _end) <= Mathf.Max(_range, 0.5f))
        {
            _target.OnHit(_caster, _damage, _end, _end - transform.position, BodyType.Chest, null, false);
        }
        PoolUtils.Despawn(gameObject, EPoolType.Effect);
    }
}
