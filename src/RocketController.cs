/*
 * Rocket projectile that flies toward a world point given to Fire and explodes when it touches
 * certain layers. Update counts time since Fire and, once sleepTime has passed, makes the collider
 * solid, so early contacts go to OnTriggerEnter and later ones to OnCollisionEnter. Both handlers
 * use the same layer filter and call Boom. Boom clears the shared _isActive flag, so any later
 * contact is ignored. Boom then runs the base class's effect, damage, sound and camera steps, and
 * hides the rocket on a timer.
 */
using UnityEngine;
using Outset;

public class RocketController : Explosive {

    public GameObject _trail;
    
    public Vector3 _movDirection; 
    Collider _collider;
    /// <summary>
    /// Seconds since the last Fire. Update compares it with sleepTime to decide when the collider
    /// stops being a trigger.
    /// </summary>
    float _timer;
    
    public float _movSpeed = 1; 
    public float _movMaxSpeed = 10;
    public float _movMaxAccel = 6;
    public float aliveTime = 2;
    public float sleepTime = 0.1f;

    GameObject   _portEffect;
    public GameObject _rocketBullet;

    /// <summary>
    /// Runs the base setup, then caches the collider that Fire and Update toggle. _trail must be
    /// assigned, or this SetActive call throws.
    /// </summary>
    override protected void Awake() {
        base.Awake();
        
        _collider = GetComponent<Collider>();
    
        _trail.SetActive(false);
    }
    
    void OnDestroy() {
        targets.Clear();
        targets = null;
        _isActive = false;
    }
    
    /// <summary>
    /// Arms the rocket toward a world point. The normalized offset from the rocket becomes its
    /// facing, and the collider starts as a trigger. The point is the blast position until a
    /// contact replaces it. PortEffect must hold a ParticleSystem.
    /// </summary>
    public void Fire(Vector3 position) {
        _isActive = true; 
        _timer = 0;
        _collider.isTrigger = true;
        _trail.SetActive(true);
        _movDirection = ( position - transform.position ).normalized;
        transform.forward = _movDirection;
        _boomPosition = position;
        
        PortEffect.SetActive(true);
        ParticleSystem ps = 
           PortEffect.GetComponent<ParticleSystem>();
        ps.Play();
    }

    /// <summary>
    /// Once armed, and after sleepTime (0.1 s by default), the collider turns solid. Later hits
    /// then arrive through OnCollisionEnter.
    /// </summary>
    void Update() {
        _timer += Time.deltaTime;
        if ( _isActive && _timer >= sleepTime ) {
            _collider.isTrigger = false;
        }
    }

    public GameObject PortEffect
    {
        get { return _portEffect; }
        set { _portEffect = value; }
    }

    protected void OnTriggerEnter(Collider others) {
        if ( !_isActive ) {
            return;
        }
        
        // Effect or Player layer explodes, except a Player hit within sleepTime. Layer 14 explodes
        // unless the owner is also on 14. Layer 8 explodes unless its HitTriggerAgent names the
        // owner as owner pawn. Any other layer is ignored.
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
            // The blast is centred where the contact happened, not at the point given to Fire.
            _boomPosition = transform.position;
            Boom();
        }
    }
    
    /// <summary>
    /// Same filter as OnTriggerEnter, for contacts that arrive after Update makes the collider
    /// solid.
    /// </summary>
    protected override void OnCollisionEnter(Collision others) {
        if ( !_isActive ) {
            return;
        }
        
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
        // Clearing _isActive first makes both contact handlers return early, so one rocket
        // explodes only once.
        _isActive = false;
        
        ShowExplodeEffect();
        
        TakeDamage(PropManager.PropType.Bazooka);
        
        if ( null != _audioSource ) {
            _audioSource.Stop();
            _audioSource.clip = _boomAudio;
            _audioSource.volume = 1.0f;
            _audioSource.loop = false;
            _audioSource.Play();
        }
        
        if ( ShouldShakeCamera() ) {
            ShakeCamera();
        }
        
        if ( null != _rangDrawer ) {
            Destroy( _rangDrawer );
        }
        
        _trail.SetActive(false);

        // Invoke calls by name after a delay. The rocket body hides at 1.5 s and Disapear runs at
        // 2 s, which leaves time for the effect and sound.
        Invoke("RocDisapear", 1.5f);
        Invoke("Disapear", 2.0f);
    }

    protected void RocDisapear() {
        _rocketBullet.SetActive(false);
    }
}
