/*
*车辆控制器
*/
using UnityEngine;

public class CarController : Explosive
{
    /// <summary>
    /// Time since Fire; once sleepTime has passed, Update turns the collider solid.
    /// </summary>
    private float _timer;
    public int SkillID { get; set; }
    public float explodeDelayTime = 2.0f;
    public float sleepTime = 0.1f;
    public bool explode = true;
    public AudioClip _cdAudio;
    public BombController bombFrag;
    AutoRotate _rotate;
    Collider _collider;

    protected override void Awake()
    {
        base.Awake();
        _collider = GetComponent<Collider>();
        _rotate = GetComponent<AutoRotate>();
        _rotate.enabled = false;
    }
    protected override void OnCollisionEnter(Collision others)
    {
        // Collisions are ignored until Fire activates the car.
        if (!_isActive)
        {
            return;
        }
        bool isAttack = false;
        if (others.gameObject.layer == GameLayer.Player || others.gameObject.layer == GameLayer.Monster)
        {
            if (others.gameObject.layer == GameLayer.Player)
            {
                // The player layer never sets off the car.
                return;
            }
            isAttack = true;
        }
        else if (others.gameObject.layer == GameLayer.Weakness)
        {
            // A Weakness hit counts only when the owner is not itself on the Weakness layer.
            if (_acOwner.gameObject.layer == GameLayer.Weakness)
            {
                return;
            }
            isAttack = true;
        }
        else if (others.gameObject.layer == GameLayer.Boss)
        {
            isAttack = true;
        }
        if (isAttack)
        {
            // Cleared on the first valid hit, so the car explodes once.
            _isActive = false;
            ReadyBoom();
        }
    }

    private void ReadyBoom()
    {
        // The countdown sound needs a positive delay, an audio source and a clip; Boom itself
        // follows straight away.
        if (explodeDelayTime > 0 && null != _audioSource && _cdAudio != null)
        {
            _audioSource.clip = _cdAudio;
            _audioSource.volume = 1;
            _audioSource.loop = false;
            _audioSource.Play();
        }
        // Explodes at the car's current position, replacing the position given to Fire.
        _boomPosition = transform.position;
        Boom();
    }

    protected override void Boom()
    {
        // The fragment spawns before the base explosion, and the mesh is hidden after it; the
        // object itself stays.
        ShowBombFragment();
        base.Boom();
        HideCarMesh();
    }
    void HideCarMesh()
    {
        // Hides only the first MeshRenderer found among the children.
        GetComponentInChildren<MeshRenderer>().enabled = false;
    }
    void ShowBombFragment()
    {
        if (bombFrag != null)
        {
            BombController fragment = Object.Instantiate<BombController>(bombFrag);
            fragment.transform.position = transform.position;
            fragment.OnTriggerBomb();
        }
    }

    public void Fire(Vector3 position)
    {
        _isActive = true;
        _rotate.enabled = true;
        _timer = 0;
        // The car starts as a trigger at launch, and Update makes it solid after sleepTime, 0.1 s
        // by default.
        _collider.isTrigger = true;
        _boomPosition = position;

        //如果不可爆炸则自己毁灭
        if (!explode)
        {
            // A non-exploding car plays the boom clip and is destroyed right away.
            KillSelf();
        }
    }

    void KillSelf()
    {
        this.GetComponent<AudioSource>().clip = _boomAudio;
        this.GetComponent<AudioSource>().Play();
        Destroy(this.gameObject);
    }

    void DelayDestroy()
    {
        
    }
    void Update()
    {
        _timer += Time.deltaTime;
        if (_isActive && _timer >= sleepTime)
        {
            _collider.isTrigger = false;
        }
    }

    private void OnDestroy()
    {
        // Empties the base class's target list before dropping it.
        targets.Clear();
        targets = null;
    }
}
