using UnityEngine;

/// <summary>
/// The player's battle camera: a base yaw and pitch set from the bunker, the weapon's recoil
/// punch springing back to rest, shakes from explosions, and the field of view for standing and
/// scoping. Cut-scenes lock it.
/// </summary>
public class PVECameraController : MonoBehaviour
{
    public static PVECameraController Instance { get; private set; }

    // The 3D camera, and the camera of the battle UI.
    public Camera Core;
    public Camera UICamera;

    public float StandFOV = 60f;

    // Degrees of turn per unit of punch.
    public float punchScale = 0.01f;

    // Set while the scope sways with the heartbeat.
    [HideInInspector]
    public bool isBeWaggle;

    // Sway amplitude (degrees) and speed of the scope.
    public float waggleAmplitude = 0.3f;
    public float waggleSpeed = 1.5f;

    private Vector3 _punchAngle;
    private float _punchDamping = 4.5f;
    private float _punchSpring = 15f;
    private float _punchShakeFactor = 1f;
    private float _baseYaw;
    private float _basePitch;
    private bool _locked;
    private float _targetFov;
    private bool _smoothFov;
    private float _shakeStrength;
    private float _shakeEnd;
    private float _shakeDuration;
    private int _shakeVibrato;
    private float _shakeRandomness;

    public Vector3 WeaponPunchAngle
    {
        get { return _punchAngle; }
        set { _punchAngle = value; }
    }

    // The camera's rotation as Euler angles; the base yaw and pitch follow it.
    public Vector3 Rotation
    {
        get { return transform.eulerAngles; }
        set
        {
            transform.eulerAngles = value;
            _basePitch = value.x;
            _baseYaw = value.y;
        }
    }

    void Awake()
    {
        Instance = this;
        if (Core == null)
        {
            Core = GetComponentInChildren<Camera>();
        }
        _targetFov = StandFOV;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// Starts a battle view: standing field of view, no punch, no shake, unlocked.
    /// </summary>
    public void Init(int mode)
    {
        if (Core == null)
        {
            Core = GetComponentInChildren<Camera>();
        }
        _punchAngle = Vector3.zero;
        _shakeEnd = 0f;
        _locked = false;
        isBeWaggle = false;
        Vector3 euler = transform.eulerAngles;
        _basePitch = euler.x;
        _baseYaw = euler.y;
        ChangeFOV(StandFOV, false);
    }

    public void ChangeFOV(float fov, bool smooth)
    {
        _targetFov = fov;
        _smoothFov = smooth;
        if (!smooth && Core != null)
        {
            Core.fieldOfView = fov;
        }
    }

    public void SetBaseCameraRotation(float yaw, float pitch)
    {
        _baseYaw = yaw;
        _basePitch = pitch;
    }

    public void SetPunchStringFactor(float damping, float spring)
    {
        _punchDamping = damping;
        _punchSpring = spring;
    }

    public void SetPunchShakeFactor(float factor)
    {
        _punchShakeFactor = factor;
    }

    /// <summary>
    /// One step of the recoil spring: the punch is pulled back to rest and damped.
    /// </summary>
    public void RecoverPunchAngle()
    {
        float dt = Time.unscaledDeltaTime;
        _punchAngle -= _punchAngle * Mathf.Clamp01(_punchSpring * dt);
        _punchAngle *= Mathf.Max(0f, 1f - _punchDamping * dt);
        if (_punchAngle.sqrMagnitude < 0.0001f)
        {
            _punchAngle = Vector3.zero;
        }
    }

    /// <summary>
    /// Shakes the camera by up to strength degrees for duration seconds, vibrato times a second.
    /// </summary>
    public void ShakeCamera(float strength, float duration, int vibrato, float randomness)
    {
        _shakeStrength = strength;
        _shakeDuration = duration;
        _shakeEnd = Time.unscaledTime + duration;
        _shakeVibrato = Mathf.Max(1, vibrato);
        _shakeRandomness = randomness;
    }

    public void LockCamera()
    {
        _locked = true;
    }

    public void UnLockCamera()
    {
        _locked = false;
    }

    void LateUpdate()
    {
        if (Core != null && _smoothFov)
        {
            Core.fieldOfView = Mathf.Lerp(Core.fieldOfView, _targetFov, Mathf.Clamp01(10f * Time.unscaledDeltaTime));
        }
        if (_locked)
        {
            return;
        }
        Vector3 euler = new Vector3(_basePitch, _baseYaw, 0f) + _punchAngle * punchScale * _punchShakeFactor;
        if (isBeWaggle)
        {
            float t = Time.unscaledTime * waggleSpeed;
            euler += new Vector3(Mathf.Sin(t * 2f), Mathf.Sin(t), 0f) * waggleAmplitude;
        }
        float left = _shakeEnd - Time.unscaledTime;
        if (left > 0 && _shakeDuration > 0)
        {
            // A shake that fades out, turning vibrato times a second with some randomness.
            float fade = left / _shakeDuration;
            float phase = Time.unscaledTime * _shakeVibrato * Mathf.PI * 2f;
            float jitter = 1f + Random.Range(-_shakeRandomness, _shakeRandomness);
            euler += new Vector3(Mathf.Sin(phase), Mathf.Cos(phase), 0f) * _shakeStrength * fade * jitter;
        }
        transform.eulerAngles = euler;
    }
}
