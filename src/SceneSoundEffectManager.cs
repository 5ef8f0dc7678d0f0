/*
 * Plays one scene sound effect at a time through an AudioSource the component adds to itself, and
 * exposes the last instance to run Awake through Instance.
 */
using UnityEngine;
using FrameWork;
public class SceneSoundEffectManager : MonoBehaviour
{
    private AudioSource _effectAudioSource;
    private AudioClip _currentSE;

    //音效资源
    public AudioClip _CarBoomSE;                //汽车爆炸
    public AudioClip _SniperAimSE;              //狂暴瞄准
    public AudioClip _CivilianShockSE;          //平民突袭
    public AudioClip _EnemyShockSE;          //敌人突袭
    private static SceneSoundEffectManager _instance;
    public static SceneSoundEffectManager Instance { get { return _instance; } }
    /// <summary>
    /// Each Awake overwrites Instance, so the most recently awakened component wins.
    /// </summary>
    void Awake()
    {
        _instance = this;
        _effectAudioSource = gameObject.AddComponent<AudioSource>();
    }

    /// <summary>
    /// Plays only when the sound setting equals 1 and nothing is already playing, so a new request
    /// never interrupts the current effect. An unmapped type leaves clip null and plays nothing.
    /// </summary>
    public void PlaySceneSEBySoundType(SceneSoundEffect sse)
    {
        int settingState = LocalDataManager.Instance.GetSettingSoundState();
        if (settingState == 1)
        {
            if (_effectAudioSource.isPlaying)
            {
                return;
            }
            AudioClip clip = null;
            switch (sse)
            {
                case SceneSoundEffect.CarBoomSE:
                    clip = _CarBoomSE;
                    break;

                case SceneSoundEffect.SniperAimSE:
                    clip = _SniperAimSE;
                    break;
                
                case SceneSoundEffect.CivilianShockSE:
                    clip = _CivilianShockSE;
                    break;

                case SceneSoundEffect.EnemyShockSE:
                    clip = _EnemyShockSE;
                    break;
                default:
                    break;
            }

            if (clip != null)
            {
                _currentSE = clip;
                _effectAudioSource.Stop();
                _effectAudioSource.loop = false;
                _effectAudioSource.clip = clip;
                // Only the civilian shock sound starts one second late; the others play at once.
                if (sse == SceneSoundEffect.CivilianShockSE)
                {
                    _effectAudioSource.PlayDelayed(1f);
                }
                else
                {
                    _effectAudioSource.Play();
                }
            }
        }
    }

    /// <summary>
    /// Clears the remembered clip once playback has ended.
    /// </summary>
    void Update()
    {
        if (!_effectAudioSource.isPlaying && _currentSE != null)
        {
            _currentSE = null;
        }
    }
}
