/*
 * Base for tutorial phases driven each frame by Update. Start records the manager and its tutorial
 * audio source. Update then counts down two independent timers: one stops the manager's tutorial
 * audio, the other fires a single delayed callback. Subclasses override Start, Close and Update
 * and call the base versions so these timers and the processing flag keep working.
 */
using UnityEngine;
using FrameWork;

/// <summary>
/// Carries a voice volume and blend duration; the 0.5 default of blendDuration is always replaced
/// by the constructor shown.
/// </summary>
public class PlayVoiceEvent
{
    public float volume;
    public float blendDuration = 0.5f;
    public PlayVoiceEvent(float vol, float dur)
    {
        volume = vol;
        blendDuration = dur;
    }
}

public class TutorialPhaseBase : LevelEventListener
{
    public delegate void VoidDelegate();
    /// <summary>
    /// Delayed-callback state read only by Update: setting _isDelay with a positive
    /// _delayCallbackTime arms it, e.g. 1.5 seconds fires after about 90 frames at 60 fps.
    /// </summary>
    protected VoidDelegate _onDelayCallback = null;
    protected bool _isDelay = false;
    protected float _delayCallbackTime = 0.0f;

    protected TutorialManager _manager;
    private AudioSource _audioSource;
    private float _playAudioClipDelayTime = 0.0f;
    private bool _onPlayAudioClip = false;

    private AudioClip _currentPlayingAudioClip = null;
    private bool _isProcessingTutorial; //当前正在教学

    protected int step = 0;

    public bool IsProcessingTutorial { get { return _isProcessingTutorial; } }
    public int TutorialStep { get { return step; } }
    public virtual void Start(GameObject prefab, TutorialManager manager)
    {
        _manager = manager;
        _audioSource = manager.tutorialAudioSource;
        _isProcessingTutorial = true;
    }

    /// <summary>
    /// This overload sets only the processing flag; _manager and _audioSource keep whatever values
    /// they had.
    /// </summary>
    public virtual void Start(GameObject prefab, SubTutorialManager manager)
    {
        _isProcessingTutorial = true;
    }

    public virtual void Close()
    {

        if (TutorialManager.UIInstance != null && TutorialManager.UIInstance.Phases != null)
        {
            // The reported string is the phase joined to a step by a dash, and the step is read
            // from TutorialManager.UIInstance.Phases, not from this instance.
            SDK.SniperSDKMgr.GetInstance().UmengManager.TutorialCheck(GlobalMiscData.TutorialPhase + "-" + TutorialManager.UIInstance.Phases.TutorialStep);
            _isProcessingTutorial = false;

        }

    }

    public virtual void Update()
    {
        if (_onPlayAudioClip)
        {
            // This countdown uses Time.deltaTime, so it follows Time.timeScale. When it hits zero,
            // the volume goes back to 0.7 and the manager's tutorial audio stops.
            _playAudioClipDelayTime -= Time.deltaTime;
            if (_playAudioClipDelayTime <= 0.0f)
            {
                _playAudioClipDelayTime = 0.0f;
                _onPlayAudioClip = false;
                if (_audioSource)
                {
                    _audioSource.volume = 0.7f;
                }

                if (_currentPlayingAudioClip)
                {
                    _currentPlayingAudioClip = null;
                }
                _manager.tutorialAudioSource.Stop();
            }
        }

        if (_isDelay)
        {
            _delayCallbackTime -= Time.deltaTime;
            if (_delayCallbackTime <= 0.0f)
            {
                _isDelay = false;
                _delayCallbackTime = 0.0f;

                if (_onDelayCallback != null)
                {
                    
                    VoidDelegate funTmp = _onDelayCallback;
                    //提前设置方法为空，因为可能有嵌套的情况，内层有在后面设置对象

                    _onDelayCallback = null;
                    funTmp();
                }
            }
        }
    }

    public virtual void OnDestroy()
    {
        _audioSource = null;
    }

    public virtual void OnChangePage(PageBase page) { }
}
