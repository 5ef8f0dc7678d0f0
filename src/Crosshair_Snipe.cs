/*
 * Drives the sniper scope overlay: Init adds two animation events to the scope clip, and the
 * Animator plays the recoil, glow and scope-rotation states. ChangeDistance maps a target distance
 * onto the KeDuCtrl scale. AffectByWind reads the wind-shifted aim from a WindMarkCtrl, and the
 * other methods switch the red/green markers. Awake runs Init once, guarded by isInit, and builds
 * the paused distance-flash tween that ChangeDistance restarts. Start caches the local AIPlayer,
 * which PlayRecoil and PlayRotationSlow read, so those need Start to have run first.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Outset;
public class Crosshair_Snipe : Crosshair
{
    [HideInInspector]
    public Animator _sinpeAnim;
    public AnimationClip clip;
    /// <summary>
    /// Keeps Init from running twice for this instance, which would add the same two events to clip
    /// again.
    /// </summary>
    private bool isInit = false;
    public Image sth;
    AIPlayer player;
    public GameObject flush;
    public GameObject Reticle;
    public GameObject Image1;
    public GameObject Image2;
    public GameObject Sniper1;
    public GameObject[] Killobj;
    public Text Distance;
    public KeDuCtrl duCtrl;
    public GameObject[] DisInfo;
    public Image NorMalIcon;
    public Image[] Fram;
    public CanvasGroup cg;
    public CanvasGroup[] mGbNeedHideOpenScope;

    /// <summary>
    /// 用来播放距离值变化的动画
    /// </summary>
    private Sequence mTweenDisChange;
    /// <summary>
    /// 用来提示距离值变化的图
    /// </summary>
    [SerializeField, Tooltip("用来提示距离值变化的图")]
    private Image mImgDisChange;
    /// <summary>
    /// Last clamped distance seen by ChangeDistance; because clamped values lie in 200..2000, the
    /// starting -1 makes the first call always flash the change image.
    /// </summary>
    int mDisPre = -1;

    private void Awake()
    {
        if (!isInit)
        {
            Init();
        }

        mTweenDisChange = DOTween.Sequence();
        // Fades the image in over 0.2 s, then out over 0.5 s. SetAutoKill(false) keeps the
        // sequence alive so ChangeDistance can Restart it many times, and Pause stops it from
        // playing on creation.
        mTweenDisChange.Append(mImgDisChange.DOFade(1, 0.2f)).Append(mImgDisChange.DOFade(0, 0.5f)).SetAutoKill(false).Pause().OnComplete(()=> { mImgDisChange.gameObject.SetActive(false); });
        mImgDisChange.gameObject.SetActive(false);
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
        // Hides the reticle, Image1 and every kill marker, so they start hidden when the overlay
        // is enabled again.
        Reticle.SetActive(false);
        Image1.SetActive(false);
        for (int i = 0; i < Killobj.Length; i++)
        {
            Killobj[i].SetActive(false);
        }
    }

    /// <summary>
    /// 初始化
    /// 绑定动画回调方法
    /// </summary>
    void Init()
    {
        _sinpeAnim = GetComponent<Animator>();

        // Both events fire 0.18 s into clip and call methods on this GameObject by name, so
        // TimeSlowDown and HideWPmodles must keep these names.
        AnimationEvent animationEvent = new AnimationEvent();
        AnimationEvent animationEvent1 = new AnimationEvent();
        animationEvent.functionName = "TimeSlowDown";
        animationEvent.time = 0.18f;
        animationEvent1.functionName = "HideWPmodles";
        animationEvent1.time = 0.18f;
        clip.AddEvent(animationEvent);
        clip.AddEvent(animationEvent1);
        isInit = true;
    }

    public override void RecoilEffect()
    {
        PlayRecoil();
    }

    public override void BxEffext()
    {
        if (_sinpeAnim != null && _sinpeAnim.enabled)
        {
            // A crossfade time of 0 switches to the glow state at once; QuitBX blends back over
            // 0.1 s.
            _sinpeAnim.CrossFadeInFixedTime("SniperCamera_glow", 0);
        }
    }
    public override void QuitBX()
    {
        if (_sinpeAnim != null && _sinpeAnim.enabled)
        {
            _sinpeAnim.CrossFadeInFixedTime("SniperCamera_glow01", 0.1f);
        }
    }

    /// <summary>
    /// 隐藏火光
    /// </summary>
    private void HideFlush()
    {
        flush.gameObject.SetActive(false);
    }

    /// <summary>
    /// 播放后坐力动画
    /// </summary>
    public void PlayRecoil()
    {
        Debug.Log("+++++++++++++++++Recoil++++++++++++++");
        if (_sinpeAnim != null)
        {
            // The Animator may have been disabled elsewhere; it is turned back on so the crossfade
            // takes effect.
            if (!_sinpeAnim.enabled)
            {
                _sinpeAnim.enabled = true;
            }
            _sinpeAnim.CrossFadeInFixedTime("Recoil", 0.1f);
            // LastBullet is false when the current ammo is 1 or the weapon's isbolt is 0, and true
            // otherwise; the Animator uses it to pick the state that follows the recoil.
            if (player._weaponManager.MasterWeapon.CurrAmmo == 1 || player._weaponManager.MasterWeapon.WeaponInfo.isbolt == 0)//播放换弹动画
            {
                _sinpeAnim.SetBool("LastBullet", false);
            }
            else //播放拉枪栓动画
            {
                _sinpeAnim.SetBool("LastBullet", true);
            }
        }
    }

    private void Start()
    {
        player = (ActorManager.Instance.LocalPlayer._aiAgent as AIPlayer);
    }

    /// <summary>
    /// 慢放
    /// </summary>
    public void TimeSlowDown()
    {
        if (BtManager.Instance.isInBt)
        {
            // Scales game time to one tenth, only while BtManager reports isInBt.
            Time.timeScale = 0.1f;
            Debug.Log("TimeScale==========" + Time.timeScale);
        }
    }
    public override void ShowMoveAni(float x, float y)
    {

    }

    private void Update()
    {

    }

    public Vector2 ChangeDistance(int value)
    {
        // A nonzero public distance field replaces the argument, so the scale shows that fixed
        // value.
        if (distance != 0)
        {
            value = distance;
        }
        Distance.text = value.ToString() + "ft";
        // Out-of-range values show "--ft" and are clamped: 150 gives "--ft" and 200, 2500 gives
        // "--ft" and 2000, and 900 gives "900ft" unchanged.
        if (value < 200)
        {
            Distance.text = "--ft";
            value = 200;
        }
        else if (value > 2000)
        {
            Distance.text = "--ft";
            value = 2000;
        }
        // The flash plays only when the clamped value differs from the previous call.
        if (value != mDisPre)
        {
            mImgDisChange.gameObject.SetActive(true);
            mTweenDisChange.Restart();
        }
        mDisPre = value;
        // The returned point comes from duCtrl.ShowDianPos, which also stores the target that
        // KeDuCtrl.Update animates its dot toward.
        return duCtrl.ShowDianPos(value);
    }
    public int distance = 0;

    private WindMarkCtrl mWindCtrl;
    /// <summary>
    /// 受风力影响后的准心位置
    /// 当gunship_using_scope=false，调用此方法
    /// </summary>
    public Vector2 AffectByWind(Vector2 curPos,float distance)
    {
        // Resolved once on first call: a negative wind_direction picks WindLeft, and zero or
        // positive picks WindRight. The choice then stays fixed for this instance.
        if (null == mWindCtrl)
        {
            Transform tfGp = transform.Find("Reticle/WindShow");
            if (SectionManager.Instance.stageLevel.wind_direction < 0)
            {
                mWindCtrl = tfGp.Find("WindLeft").GetComponent<WindMarkCtrl>();
            }
            else
            {
                mWindCtrl = tfGp.Find("WindRight").GetComponent<WindMarkCtrl>();
            }
        }
        Transform tranCenter = transform.Find("ImgAimCenter");
        Debug.Log("point1:"+ Camera.main.WorldToScreenPoint(tranCenter.transform.position));
        curPos.x = mWindCtrl.GetWindAffectAimX();
        // The value returned is the main camera's screen position of ImgAimCenter.
        curPos = Camera.main.WorldToScreenPoint(tranCenter.transform.position);

        return curPos;
    }

    /// <summary>
    /// 获取屏幕中间点
    /// </summary>
    public Vector2 GetScreenCenter()
    {
        // Screen position of duCtrl's dot under the main camera.
        return Camera.main.WorldToScreenPoint(duCtrl.Dian.transform.position);
    }

    public void OpenOrCloseRedImage(bool value)
    {
        // When the newest unlocked chapter is above 1, duCtrl's dot is the marker and NorMalIcon
        // is hidden; otherwise NorMalIcon is used. IsCanSetColor records value so ChangeColor
        // tints the icons only while they are shown.
        if (StageManager.Instance.GetNewestChapterUnLocked() > 1)
        {
            duCtrl.Dian.gameObject.SetActive(value);
            NorMalIcon.gameObject.SetActive(false);
            NorMalIcon.enabled = false;
        }
        else
        {
            NorMalIcon.gameObject.SetActive(value);
            NorMalIcon.enabled = value;

            duCtrl.Dian.gameObject.SetActive(false);
        }
        IsCanSetColor = value;
    }

    public void OpenOrCloseKeDu(bool value)
    {
        for (int i = 0; i < DisInfo.Length; i++)
        {
            DisInfo[i].SetActive(value);
        }
    }

    GameObject mWindUi;
    public void ShowWindKeDu(bool isShow)
    {
        // The lookup is cached; if WindShow is not found, it stays null and the lookup repeats on
        // the next call.
        if (null == mWindUi)
        {
            mWindUi = transform.Find("Reticle/WindShow").gameObject;
        }
        if (null != mWindUi)
        {
            mWindUi.SetActive(isShow);
        }
       
    }

    bool IsCanSetColor;

    /// <summary>
    /// 当前是否在哨塔标记之中
    /// </summary>
    public void ChangeColor(bool value)
    {
        // The dot's colour is always updated, even when IsCanSetColor blocks the frames and icon
        // below.
        duCtrl.ChangeColor(value);
        if (!IsCanSetColor)
        {
            return;
        }
        if (value)
        {
            NorMalIcon.color = Color.green;
            for (int i = 0; i < Fram.Length; i++)
            {
                Fram[i].color = Color.green;
            }
        }
        else
        {
            SetRed();
        }
    }

    public void SetRed()
    {
        Color color = Color.red;
        for (int i = 0; i < Fram.Length; i++)
        {
            // Only the red channel is compared; green has red 0, so a green frame gets reset to
            // red.
            if (Fram[i].color.r != color.r)
            {
                Fram[i].color = Color.red;
            }
        }
        if (NorMalIcon.color.r != color.r)
        {
            NorMalIcon.color = Color.red;
        }
    }

    public void OpenOrCloseShowDistance(bool value)
    {
        Distance.transform.parent.gameObject.SetActive(value);
    }

    public void HideWPmodles()
    {
        PVEUIManager.Instance.control.HidePlayerWeaponModles();
    }

    /// <summary>
    /// 播放开镜旋转动画
    /// </summary>
    public void PlayRotationSlow()
    {
        if (!_sinpeAnim.enabled)
        {
            _sinpeAnim.enabled = true;
        }
        // Animator speed is inversely proportional to FireDelay: a FireDelay of 0.9 gives 0.5, and
        // 0.45 gives 1.
        _sinpeAnim.speed = 0.45f / player._weaponManager.MasterWeapon.FireDelay;
    }

    /// <summary>
    /// 播放还原动画
    /// </summary>
    public void PlayRotationRe()
    {
    }

    /// <summary>
    /// 开镜动画完成回掉
    /// </summary>
    public void ShowOver()
    {
        
    }

    /// <summary>
    /// 开镜操作
    /// </summary>
    public void OnScoperOperate(bool isOpen)
    {
        if (isOpen)
        {
            for (int i = 0; i < mGbNeedHideOpenScope.Length; i++)
            {
                // The cg field is overwritten by each group, so after the loop it holds the last
                // one.
                cg = mGbNeedHideOpenScope[i];
                cg.DOKill();
                cg.alpha = 0;
                // DOKill stops any earlier fade. Each group restarts at alpha 0 and fades to 1
                // over 0.5 s after a 0.3 s delay. SetUpdate(true) runs the fade on unscaled time,
                // so it keeps normal speed at timeScale 0.1.
                cg.DOFade(1, 0.5f).SetUpdate(true).SetDelay(0.3f);
            }
        }
        else
        {
            for (int i = 0; i < mGbNeedHideOpenScope.Length; i++)
            {
                cg = mGbNeedHideOpenScope[i];
                cg.DOKill();
                // Closing the scope hides the groups at once, with no fade.
                cg.alpha = 0;
            }
        }
    }
}
