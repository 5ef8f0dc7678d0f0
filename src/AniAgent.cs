using UnityEngine;
using Outset;

/// <summary>
/// Plays a unit's Animator states for its AI agent: cross-fades, pause and resume, clip lengths,
/// mirroring, and the chest tilt used for aiming.
/// </summary>
public class AniAgent : MonoBehaviour
{
    public Animator animator;

    // Chest bone that aiming tilts; the owner's chest when unset.
    public Transform chest;

    // While set, the chest is tilted by AngleVertical and AngleHorizontal after each animation
    // update.
    [HideInInspector]
    public bool needUpdateRotation;

    [HideInInspector]
    public float AngleVertical;

    [HideInInspector]
    public float AngleHorizontal;

    private AIAgent _owner;
    private Vector3 _scale;
    private Quaternion _chestRotation;
    private float _speed = 1f;
    private bool _paused;
    private bool _disabled;

    void Awake()
    {
        if (animator == null)
        {
            animator = GetComponentInChildren<Animator>();
        }
        _scale = transform.localScale;
    }

    public void Init(AIAgent owner)
    {
        _owner = owner;
        if (chest == null && owner.AcOwner != null)
        {
            chest = owner.AcOwner.Chest;
        }
        if (chest != null)
        {
            _chestRotation = chest.localRotation;
        }
    }

    /// <summary>
    /// Cross-fades to a state such as "Base.Move.MoveUp". A layer name picks the layer; without one
    /// the layer comes from the state path.
    /// </summary>
    public void CrossFade(string stateName, float transition = 0.1f, string layerName = null)
    {
        if (animator == null || _disabled)
        {
            return;
        }
        int layer = layerName != null ? animator.GetLayerIndex(layerName) : -1;
        animator.CrossFade(stateName, transition, layer);
    }

    public void Play(string stateName, float transition = 0f)
    {
        CrossFade(stateName, transition);
    }

    /// <summary>
    /// Plays a state from a normalized time at a speed.
    /// </summary>
    public void PlayState(string stateName, int layer, float normalizedTime, float speed)
    {
        if (animator == null)
        {
            return;
        }
        _speed = speed;
        animator.speed = _paused ? 0f : speed;
        animator.CrossFade(stateName, normalizedTime, layer);
    }

    /// <summary>
    /// Plays the numbered blend state ("Blend1", "Blend2" ...).
    /// </summary>
    public void PlayState(int blend, int layer, float speed)
    {
        PlayState("Blend" + blend, layer, 0f, speed);
    }

    public void Pause()
    {
        _paused = true;
        if (animator != null)
        {
            animator.speed = 0f;
        }
    }

    public void Resume()
    {
        _paused = false;
        if (animator != null)
        {
            animator.speed = _speed;
        }
    }

    /// <summary>
    /// Length in seconds of the clip with this name; 0 when the controller has none.
    /// </summary>
    public float GetPlayTimeLength(string clipName)
    {
        if (animator == null || animator.runtimeAnimatorController == null)
        {
            return 0f;
        }
        AnimationClip[] clips = animator.runtimeAnimatorController.animationClips;
        for (int i = 0; i < clips.Length; i++)
        {
            if (clips[i].name == clipName)
            {
                return clips[i].length;
            }
        }
        return 0f;
    }

    public void ApplyRootMotion(bool apply)
    {
        if (animator != null)
        {
            animator.applyRootMotion = apply;
        }
    }

    public void ResetChestRotation()
    {
        AngleVertical = 0f;
        AngleHorizontal = 0f;
        if (chest != null)
        {
            chest.localRotation = _chestRotation;
        }
    }

    // Mirrors the model along X; false restores the scale it started with.
    public void Flip(bool flip)
    {
        transform.localScale = flip ? new Vector3(-_scale.x, _scale.y, _scale.z) : _scale;
    }

    public void Disabled()
    {
        _disabled = true;
        if (animator != null)
        {
            animator.enabled = false;
        }
    }

    // Turns the animator back on after Disabled, as on a reborn.
    public void Reable()
    {
        _disabled = false;
        if (animator != null)
        {
            animator.enabled = true;
            animator.speed = _paused ? 0f : _speed;
        }
    }

    void LateUpdate()
    {
        // After the Animator has posed the chest, the aiming tilt is added on top.
        if (!needUpdateRotation || chest == null || _disabled)
        {
            return;
        }
        chest.localRotation = chest.localRotation * Quaternion.AngleAxis(AngleVertical, Vector3.right) * Quaternion.AngleAxis(AngleHorizontal, Vector3.up);
    }
}
