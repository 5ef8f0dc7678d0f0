/*
 * Plays a character's voice and effect sounds through six AudioSource channels that Awake adds to
 * this GameObject, and also turns a rain effect on and off. Every play method first checks the
 * UIAudioManager singleton's BeEnabled flag, then assigns a clip to a fixed channel and plays it.
 * Channel 0 carries most one-shots and the looping footstep. Channel 1 carries the single-kill and
 * crouch sounds, channel 2 the heartbeat loop and tip sounds, channel 3 the looping Bt sound and
 * channel 5 the rain loop. Sounds on the same channel replace each other, so a new clip on channel
 * 0 cuts off whatever was playing there, footsteps included.
 */
using UnityEngine;

public class CharSndEffect : MonoBehaviour
{
    [Tooltip("连击")]
    public AudioClip[]   _comboKill;      

    [Tooltip("爆头")]
    public AudioClip[]   _headKill;      

    [Tooltip("胜利走")]
    public AudioClip   _winGo;  

    [Tooltip("胜利动作")]
    public AudioClip   _winYes;   

    [Tooltip("进入掩体")]
    public AudioClip   _enterCrounch;

    [Tooltip("走动")]
    public AudioClip   _Run; 

    [Tooltip("心跳")]
    public AudioClip   _heartbeat;

    [Tooltip("普通杀死一个怪物")]
    public AudioClip   _killOne;

    [Tooltip("爆头杀死一个怪物")]
    public AudioClip   _headkillOne;

    [Tooltip("使用医疗道具")]
    public AudioClip  _useMedickit;

    [Tooltip("使用子弹道具装填")]
    public AudioClip  _useBulletkit;   

    [Tooltip("使用霸体道具")]
    public AudioClip  _useBTkit;

    [Tooltip("集火")]
    public AudioClip  _focusAttack;

    [Tooltip("急促呼吸")]
    public AudioClip  _Breath_01;    

    [Tooltip("屏息")]
    public AudioClip   _Breath_02; 

    [Tooltip("受击")]
    public AudioClip  _Hit;

    [Tooltip("濒死 ")]
    public AudioClip  _Injured;

    [Tooltip("霸体开始 ")]
    public AudioClip  _BtStart;

    [Tooltip("霸体持续 ")]
    public AudioClip  _BtContinue;

    [Tooltip("霸体消失 ")]
    public AudioClip  _BtEnd;

    [Tooltip("下雨特效")]
    public GameObject _Rain;

    [Tooltip("下雨音效")]
    public AudioClip   _RainSound;

    /// <summary>
    /// Probability from 0 to 1 of playing a combo or headshot voice. It is compared with
    /// Random.value, so 0.9 plays on about nine calls in ten and 0 never plays.
    /// </summary>
    public  float _commboChance    = 0.9f;         // 播放连击, 爆头音效概率

    /// <summary>
    /// Channel indices 0 to 5 are hard-coded in the methods below, so this length must stay at
    /// least 6.
    /// </summary>
    private AudioSource[]  _audioSource  = new AudioSource[6];

    /// <summary>
    /// AddComponent runs once per element, giving six separate sources on this object before its
    /// Start runs.
    /// </summary>
    void Awake()
    {
        for (int i = 0; i < _audioSource.Length; i++)
        {
            _audioSource[i] = gameObject.AddComponent<AudioSource>();
        }
    }

    void OnDestroy()
    {
       
    }  

    /// <summary>
    /// Plays a random combo voice on channel 0 when the chance roll passes, then the single-kill
    /// clip on channel 1, so both can sound together. With an empty combo list the method returns
    /// before either sound, even if _killOne is set.
    /// </summary>
    public void PlayCombo(int comboIndex)
    {
        if (_comboKill.Length == 0) return;

        if (FrameWork.Singleton<UIAudioManager>.Instance.BeEnabled && _commboChance > UnityEngine.Random.value)               //播放击杀综合音效
        { 
            // Random.Range with int bounds excludes the upper bound, so with three clips the index
            // is 0, 1 or 2.
            comboIndex = Random.Range(0, _comboKill.Length);
            _audioSource[0].clip = _comboKill[comboIndex];
            _audioSource[0].loop = false;
            _audioSource[0].Play();
        }

        if (FrameWork.Singleton<UIAudioManager>.Instance.BeEnabled && _killOne != null)
        {
            _audioSource[1].clip = _killOne;
            _audioSource[1].loop = false;
            _audioSource[1].Play();
        }
    }

    /// <summary>
    /// Follows the same two-channel pattern as PlayCombo for headshots: a random headshot voice on
    /// channel 0 when the roll passes, then the headshot-kill clip on channel 1. An empty headshot
    /// list skips both.
    /// </summary>
    public void PlayHeadShot()
    {
        if (_headKill.Length == 0) return;

        if (FrameWork.Singleton<UIAudioManager>.Instance.BeEnabled && _commboChance > UnityEngine.Random.value)       //播放爆头综合音效
        { 
            int index = Random.Range(0, _headKill.Length);
            _audioSource[0].clip = _headKill[index];
            _audioSource[0].loop = false;
            _audioSource[0].Play();
        }

        if (FrameWork.Singleton<UIAudioManager>.Instance.BeEnabled && _headkillOne != null)
        {
            _audioSource[1].clip = _headkillOne;
            _audioSource[1].loop = false;
            _audioSource[1].Play();
        }
    }

    /// <summary>
    /// Loops the run clip on channel 0 until StopFootStep runs or another channel-0 sound replaces
    /// it. Those one-shots set loop back to false, so the footstep does not resume after them.
    /// </summary>
    public void PlayFootStep()
    {
        if (FrameWork.Singleton<UIAudioManager>.Instance.BeEnabled)
        {
            if(_Run != null)
            {
                _audioSource[0].clip = _Run;
                _audioSource[0].loop = true;              
                _audioSource[0].Play();
            }
        }
    }

    /// <summary>
    /// Clears and stops channel 0, which also cuts any one-shot playing there. If BeEnabled is
    /// false at this call, nothing is stopped.
    /// </summary>
    public void StopFootStep()
    {
        if (FrameWork.Singleton<UIAudioManager>.Instance.BeEnabled)
        {
            _audioSource[0].clip = null;            
            _audioSource[0].Stop();
        
        }
    }

    public void PlayHeartBeat()
    {
        if (FrameWork.Singleton<UIAudioManager>.Instance.BeEnabled)
        {
            if (_heartbeat != null)
            {
                _audioSource[2].clip = _heartbeat;
                _audioSource[2].loop = true;
                _audioSource[2].Play();
            }
        }
    }

    /// <summary>
    /// If BeEnabled is false at this call, the heartbeat loop is not stopped.
    /// </summary>
    public void StopHeartBeat()
    {
        if (FrameWork.Singleton<UIAudioManager>.Instance.BeEnabled)
        {
            _audioSource[2].Stop();
            _audioSource[2].clip = null;
        }
    }

    public void PlayWinYes()
    {
     
        if (FrameWork.Singleton<UIAudioManager>.Instance.BeEnabled)
        {
            if (_winYes != null)
            {
                _audioSource[0].clip = _winYes;
                _audioSource[0].loop = false;
                _audioSource[0].Play();
            }
        }
    }

    public void PlayWinGo()
    {
        if (FrameWork.Singleton<UIAudioManager>.Instance.BeEnabled)
        {
            if (_winGo != null)
            {
                _audioSource[0].clip = _winGo;
                _audioSource[0].loop = false;
                _audioSource[0].Play();
            }
        }
    }

    //使用医疗包
    public void PlayUseMedic()
    {
        if (FrameWork.Singleton<UIAudioManager>.Instance.BeEnabled)
        {
            // Unity's bool conversion on an AudioClip is false for null or destroyed clips, so
            // this works like the null checks elsewhere.
            if (_useMedickit)
            {
                _audioSource[0].clip = _useMedickit;
                _audioSource[0].loop = false;
                _audioSource[0].Play();
            }
        }
    }

    //使用子弹包
    public void PlayUseBullet()
    {
        if (FrameWork.Singleton<UIAudioManager>.Instance.BeEnabled)
        {
            if (_useBulletkit)
            {
                _audioSource[0].clip = _useBulletkit;
                _audioSource[0].loop = false;
                _audioSource[0].Play();
            }
        }
    }

    //使用霸体包
    public void PlayUseBT()
    {
        if (FrameWork.Singleton<UIAudioManager>.Instance.BeEnabled)
        {
            if (_useBTkit)
            {
                _audioSource[0].clip = _useBTkit;
                _audioSource[0].loop = false;
                _audioSource[0].Play();
            }
        }
    }

    public void PlayEnterCrounch()
    {
        if (FrameWork.Singleton<UIAudioManager>.Instance.BeEnabled)
        {
            if (_enterCrounch != null)
            {
                _audioSource[1].clip = _enterCrounch;
                _audioSource[1].loop = false;
                _audioSource[1].Play();
            }
        }
    }

    public void PlayFocusAttack()
    {
        if (FrameWork.Singleton<UIAudioManager>.Instance.BeEnabled)
        {
            if (_focusAttack != null)
            {
                _audioSource[0].clip = _focusAttack;
                _audioSource[0].loop = false;
                _audioSource[0].Play();
            }
        }
    }

    /// <summary>
    /// PlayOneShot layers the given clip over channel 2 without replacing its assigned clip, so a
    /// heartbeat loop keeps playing underneath.
    /// </summary>
    public void PlayTipSound(AudioClip ac)
    {
        if (FrameWork.Singleton<UIAudioManager>.Instance.BeEnabled)
        {
            // 播放穿插在背景播放的音效，用于提示。如弱势时的心跳声

            _audioSource[2].PlayOneShot(ac);
        }
    }

    //急促呼吸    
    public void PlayBreath_01()
    {
        if (FrameWork.Singleton<UIAudioManager>.Instance.BeEnabled)
        {
            if (_Breath_01 != null)
            {
                _audioSource[0].clip = _Breath_01; 
                _audioSource[0].loop = false;
                _audioSource[0].Play();
            }
        }
    }

    //屏息
    public void PlayBreath_02()
    {
        if (FrameWork.Singleton<UIAudioManager>.Instance.BeEnabled)
        {
            if (_Breath_02 != null)
            {
                _audioSource[0].clip = _Breath_02;
                _audioSource[0].loop = false;
                _audioSource[0].Play();
            }
        }
    }

    //受击
    public void PlayHit()
    {
        if (FrameWork.Singleton<UIAudioManager>.Instance.BeEnabled)
        {
            if (_Hit != null)
            {
                _audioSource[0].clip = _Hit;
                _audioSource[0].loop = false;
                _audioSource[0].Play();
            }
        }
    }

    //濒死    
    public void PlayInjured()
    {
        if (FrameWork.Singleton<UIAudioManager>.Instance.BeEnabled)
        {
            if (_Injured != null)
            {
                _audioSource[0].clip = _Injured;
                _audioSource[0].loop = false;
                _audioSource[0].Play();
            }
        }
    }

    //霸体开始
    public void PlayBtStart()
    {
        if (FrameWork.Singleton<UIAudioManager>.Instance.BeEnabled)
        {
            if (_BtStart != null)
            {
                _audioSource[0].clip = _BtStart;
                _audioSource[0].loop = false;
                _audioSource[0].Play();
            }
        }
    }

    //霸体持续
    public void PlayBtContinue()
    {
        if (FrameWork.Singleton<UIAudioManager>.Instance.BeEnabled)
        {
            if (_BtContinue != null)
            {
                // Only this loop and PlayBtEnd use channel 3, so the Bt loop keeps playing while
                // channel-0 sounds come and go.
                _audioSource[3].clip = _BtContinue;
                _audioSource[3].loop = true;
                _audioSource[3].Play();
            }
        }
    }

    // 霸体消失
    public void PlayBtEnd()
    {
        if (FrameWork.Singleton<UIAudioManager>.Instance.BeEnabled)
        {
            if (_BtEnd != null)
            {
                // Stops the channel-3 loop before the end clip plays on channel 0. This only
                // happens when _BtEnd is assigned, so without an end clip the loop keeps playing.
                _audioSource[3].Stop();
                _audioSource[0].clip = _BtEnd;
                _audioSource[0].loop = false;
                _audioSource[0].Play();
            }
        }
    }

    /// <summary>
    /// Shows the rain object and starts its sound. It then reparents the object under the scene
    /// object named LevelConfig, keeping its world position, so the effect no longer moves with
    /// this character. GameObject.Find returns null when no such object exists, and the .transform
    /// access then throws.
    /// </summary>
    public void RainDay()
    {
        _Rain.gameObject.SetActive(true);
        PlayRain();
        _Rain.gameObject.transform.SetParent(GameObject.Find("LevelConfig").transform, true);
    }

    /// <summary>
    /// Hides the rain and stops channel 5 without checking BeEnabled, so the rain sound stops even
    /// if audio was disabled after PlayRain.
    /// </summary>
    public void StopRain()
    {
        _Rain.gameObject.SetActive(false);
        _audioSource[5].Stop();
    }

    public void PlayRain()
    {
        if (FrameWork.Singleton<UIAudioManager>.Instance.BeEnabled)
        {
            if (_RainSound != null)
            {
                // Stops channel 4 before the rain loop starts on channel 5; no other method in
                // this class assigns a clip to channel 4.
                _audioSource[4].Stop();
                _audioSource[5].clip = _RainSound;
                _audioSource[5].loop = true;
                _audioSource[5].Play();
            }
        }
    }
}
