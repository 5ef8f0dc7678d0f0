/*
 * Drives the GameObject's Animator for an AI agent. Play by name cross-fades at once, while Play
 * by hash queues a state that PlayAni cross-fades. While an owner is set through Init, Update
 * samples layer 0's normalized time and calls the owner's OnAniOver whenever its whole-number part
 * rises, which happens as each loop of the state completes. LateUpdate rotates the owner's chest
 * bone by the two angles every frame. Flip mirrors the object on x using the scale saved in Awake.
 */
using UnityEngine;

public class PVEAniAgent : MonoBehaviour {
    public Animator _animator;
    /// <summary>
    /// PlayAni sets this to 2. GetPlayTime returns 0 while it is nonzero.
    /// </summary>
    float _frameCount;
    bool  _needPlay;
    Outset.AIAgent _owner;
    public float AngleVertical = 0;
    public float AngleHorizontal = 0;
    private int _aniHashCode = -1;
    private Vector3 _scale;
    private bool _disabled;
    /// <summary>
    /// Last sampled normalized time. PlayAni resets it to 0, so a new state cannot report its end
    /// until it has passed 0.05.
    /// </summary>
    private float _playbackTime;

    public Animator Ani
    {
        get{
            return _animator;
        }
    }

    void Awake()
    {
        _animator = GetComponent<Animator>();
        _scale = base.gameObject.transform.localScale;
    }

    public void Play(string aniName, string layerName = "Base")
    {
        // The 0.5 is the transition length as a fraction of the current state's length.
        _animator.CrossFade(aniName, 0.5f, _animator.GetLayerIndex(layerName));
    }

    /// <summary>
    /// Plays immediately when _frameCount is 0. Otherwise the state stays queued for Update.
    /// </summary>
    public void Play(int stateNameHash)
    {
        _needPlay = true;
        _aniHashCode = stateNameHash;
        if (_frameCount == 0)
        {
            PlayAni();
        }
    }

    public void Init(Outset.AIAgent aiAgent)
    {
        _owner = aiAgent;
    }

    public void Stop()
    {
        // Switches the Animator into playback mode. PlayAni leaves it again with StopPlayback
        // before cross-fading.
        _animator.StartPlayback();
    }

    public void SetSpeed(float speed)
    {
        _animator.speed = speed;
    }

    void PlayAni()
    {
        _needPlay = false;
        _animator.StopPlayback();
        _animator.CrossFade(_aniHashCode, 5f);
        _frameCount = 2;
        _playbackTime = 0f;
    }

    void Update()
    {
        if(_disabled)
        {
            return;
        }
        _frameCount = 0;
        if (_owner != null)
        {
            if (_frameCount > 0)
                _frameCount--;
            if (_needPlay && _frameCount == 0)
            {
                PlayAni();
            }
            else if (!_animator.IsInTransition(0))
            {
                // Going from a sample of 0.98 to 1.02 gives (int)1 > (int)0 with 0.98 above 0.05,
                // so one loop is reported as over.
                if ((int)_animator.GetCurrentAnimatorStateInfo(0).normalizedTime > (int)_playbackTime && _playbackTime > 0.05f)
                {
                    _owner.OnAniOver();
                }
                _playbackTime = _animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
            }

        }
    }

    void LateUpdate()
    {
        UpdateChestRotation();
    }

   void UpdateChestRotation()
   {
       // Applied after animation each frame, first about local x, then about local y. It uses
       // _owner, so Init must run before any angle is nonzero.
       if(AngleVertical != 0)
       {
           _owner.AcOwner.Chest.localRotation = _owner.AcOwner.Chest.localRotation*Quaternion.AngleAxis(AngleVertical, Vector3.right);
       }

       if (AngleHorizontal != 0)
       {
           _owner.AcOwner.Chest.localRotation = _owner.AcOwner.Chest.localRotation*Quaternion.AngleAxis(AngleHorizontal, Vector3.up);
       }
   }
   

    public float GetPlayTime()
    {
        if (_frameCount != 0)
            return 0f;

        return _animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
    }

    /// <summary>
    /// Stops Update and the Animator. LateUpdate still applies the chest angles.
    /// </summary>
    public void Disabled()
    {
        _disabled = true;
        _animator.enabled = false;
    }

    public void Enabled()
    {
        _disabled = false;
        _animator.enabled = true;
    }

    public void SetLayerWeight(string layerName, float weight)
    {
        _animator.SetLayerWeight(_animator.GetLayerIndex(layerName), weight);
    }
           
    /// <summary>
    /// Negates x of the scale saved in Awake, not of the current scale, so repeated flips do not
    /// compound.
    /// </summary>
    public void Flip(bool flip)
    {
        if (flip)
        {
            base.gameObject.transform.localScale = new Vector3(-1 * _scale.x, _scale.y, _scale.z);
        }
        else
        {
            base.gameObject.transform.localScale = _scale;
        }
    }
}
