/*
 * Walking bomb that is armed by Fire and moved by a NavMeshAgent toward a target point instead of
 * flying. It explodes on contact with a set of layers, much like the rocket. The trigger handler
 * uses a looser filter than the collision handler. Update watches the owner each frame while armed
 * and calls KillSelf when the owner has died. KillSelf and Boom both clear the shared _isActive
 * flag, so each ends all further contact and owner checks.
 */
using UnityEngine;
using UnityEngine.AI;
using Outset;

public class SpiderController : Explosive {

    public Vector3 _movDirection;
    Collider _collider;
    /// <summary>
    /// Seconds since the last Fire, compared with sleepTime only by OnCollisionEnter.
    /// </summary>
    float _timer;

    public NavMeshAgent _navAgent;

    public float _movSpeed = 1;
    public float _movMaxSpeed = 10;
    public float _movMaxAccel = 6;
    public float aliveTime = 2;
    public float sleepTime = 0.1f;

    public Renderer _skin;

    override protected void Awake() {
        base.Awake();

        _collider = GetComponent<Collider>();
    }

    void OnDestroy() {
        targets.Clear();
        targets = null;
        _isActive = false;
    }

    /// <summary>
    /// Self-destruct when the owner dies. It follows Boom's visual and audio steps but skips
    /// TakeDamage and the camera shake, so no damage is dealt.
    /// </summary>
    public void KillSelf() {
        _navAgent.Stop(true);
        _isActive = false;
        _skin.enabled = false;
        ShowExplodeEffect();
        if ( null != _audioSource ) {
            _audioSource.Stop();
            _audioSource.clip = _boomAudio;
            _audioSource.loop = false;
            _audioSource.Play();
        }
        if ( _childEffect != null ) {
            _childEffect.SetActive( false );
        }
        if ( null != _rangDrawer ) {
            Destroy( _rangDrawer );
        }

        Invoke("Disapear", 2.0f);
    }

    /// <summary>
    /// The facing set here is only the first direction, because the NavMeshAgent then paths to the
    /// point at speed 5. The point stays as the blast position until a contact replaces it.
    /// </summary>
    public void Fire(Vector3 position) {
        _isActive = true;
        _timer = 0;
        _collider.isTrigger = true;
        _movDirection = ( position - transform.position ).normalized;
        transform.forward = _movDirection;
        _boomPosition = position;

        _navAgent.SetDestination(position);
        _navAgent.speed = 5;
    }

    /// <summary>
    /// While armed, a dead owner (not alive, or its AI state machine in Dead) makes the spider
    /// self-destruct. _acOwner and its _aiAgent must be non-null while active.
    /// </summary>
    void Update() {
        _timer += Time.deltaTime;

        if (_isActive)
        {
            if (!_acOwner.IsAlived || _acOwner._aiAgent.StateMech.CurrentState == AI_STATE.Dead)
            {
                KillSelf();
            }
        }
    }

    protected void OnTriggerEnter(Collider others) {
        if ( !_isActive ) {
            return;
        }

        // Unlike OnCollisionEnter, any Player contact explodes here with no sleepTime grace, and
        // the Effect layer is not checked.
        bool isBoom = false;
        if ( others.gameObject.layer == GameLayer.Player )
        {
            isBoom = true;
        }
        else if ( others.gameObject.layer ==
                                        14 ) {
            // Layer 14 explodes unless the owner is also on layer 14.
            if ( _acOwner.gameObject.layer ==
                                        14 ) {
                return;
            }
            isBoom = true;
        } else if ( others.gameObject.layer ==
                                            8 )
        {
            // Layer 8 explodes unless its HitTriggerAgent names this spider's owner as owner pawn.
            // The object must carry that component.
            if ( others.gameObject.GetComponent<HitTriggerAgent>().GetOwnerPawn()
                                                        == _acOwner ) {
                return;
            }
            isBoom = true;
        }

        if ( isBoom ) {
            _boomPosition = transform.position;
            Boom();
        }
    }

    protected override void OnCollisionEnter(Collision others) {
        if ( !_isActive ) {
            return;
        }

        // Same layer filter as the rocket's handlers, including the sleepTime grace for Player
        // hits.
        bool isBoom = false;
        if ( others.gameObject.layer == (int)Layer.Effect ||
                others.gameObject.layer == GameLayer.Player ) {
            if ( others.gameObject.layer == GameLayer.Player &&
                                            _timer < sleepTime ) {
                return;
            }
            isBoom = true;
        } else if ( others.gameObject.layer ==
                                        14 ) {
            if ( _acOwner.gameObject.layer ==
                                        14 ) {
                return;
            }
            isBoom = true;
        } else if ( others.gameObject.layer ==
                                            8 ) {
            if ( others.gameObject.GetComponent<HitTriggerAgent>().GetOwnerPawn()
                                                        == _acOwner ) {
                return;
            }
            isBoom = true;
        }

        if ( isBoom ) {
            _boomPosition = transform.position;
            Boom();
        }
    }

    override protected void Boom() {
        // The agent stops and _skin hides first, so only the explosion is visible. Clearing
        // _isActive ends further contacts and the owner check in Update.
        _navAgent.Stop(true);
        _isActive = false;
        _skin.enabled = false;

        ShowExplodeEffect();

        TakeDamage(PropManager.PropType.Bazooka);

        if ( null != _audioSource ) {
            _audioSource.Stop();
            _audioSource.clip = _boomAudio;
            _audioSource.loop = false;
            _audioSource.Play();
        }

        if ( _childEffect != null ) {
            _childEffect.SetActive( false );
        }

        if ( ShouldShakeCamera() ) {
            ShakeCamera();
        }

        if ( null != _rangDrawer ) {
            Destroy( _rangDrawer );
        }

        // Disapear is invoked by name after 2 s so the effect and sound can play out.
        Invoke("Disapear", 2.0f);
    }
}
