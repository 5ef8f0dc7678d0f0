/*
 * Gives a UI button a click sound and a press-and-release effect chosen by ButtonType. Start does
 * the wiring once. It replaces the entries of an attached EventTrigger with pointer-down and
 * pointer-up entries, adds an onClick listener that plays a sound and clears the selection, and
 * caches a child effect object. Pointer down goes to ButtonShow, from the EventTrigger through
 * PressBtn or directly through OnPointerDown; it shows the effect child and plays an Animator
 * state or sets the scale. Pointer up undoes this through RrcoveryScale, or through RrcoveryButton
 * for BigUIButton only, and the Animator state names used must match states on the button's
 * Animator.
 */
using System.Collections.Generic;
using FrameWork;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine;
using DG.Tweening;

public class ButtonExtend : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Selects the press and release effect. None, MainUIButton and BattleUIButton get no press
    /// effect, and None also skips the Animator state on release.
    /// </summary>
    public enum ButtonType
    {
        None=0,
        MainUIButton=1,     //主界面按钮
        BattleUIButton=2,   //战斗界面按钮
        BigUIButton=3,      //大按钮
        SmallUIButton=4  //小按钮
    }

    /// <summary>
    /// When left unset, the click plays the shared Btn_Normal effect instead, at the same volume.
    /// </summary>
    public AudioClip clickAudio;    //按钮音效
    private Button _targetBtn;
    private bool _isInited = false;
    private EventTrigger _targetBtnTrigger;
    public float volume = 1; //音量
    /// <summary>
    /// Child named ui_iconEffect01, looked up in Start; it is null when absent, and each use checks
    /// for that.
    /// </summary>
    private Transform ButtonAnimaiton;
    public ButtonType _btntype;
    void Start()
    {
        _targetBtnTrigger = this.gameObject.GetComponent<EventTrigger>();
        if (_targetBtnTrigger != null)
        {
            // Assigning a new list drops any entries set on the EventTrigger before Start, leaving
            // only the two added below.
            _targetBtnTrigger.triggers = new List<EventTrigger.Entry>();
            //变大声明
            EventTrigger.Entry pressEntry = new EventTrigger.Entry();
            pressEntry.eventID = EventTriggerType.PointerDown;
            pressEntry.callback = new EventTrigger.TriggerEvent();
            pressEntry.callback.AddListener(PressBtn);

            //变小声明
            EventTrigger.Entry recoveryEntry = new EventTrigger.Entry();
            recoveryEntry.eventID = EventTriggerType.PointerUp;
            recoveryEntry.callback = new EventTrigger.TriggerEvent();
            recoveryEntry.callback.AddListener(RrcoveryScale);
            
            _targetBtnTrigger.triggers.Add(pressEntry);
            _targetBtnTrigger.triggers.Add(recoveryEntry);
        }
        _targetBtn = this.gameObject.GetComponent<Button>();
        // _isInited keeps the click listener from being added more than once by this component.
        if (_targetBtn != null && !_isInited)
        {
            _targetBtn.onClick.AddListener(() =>
            {
                if (clickAudio == null)
                {
                    UIAudioManager.Instance.PlayEffect(UIAudioDefs.Btn_Normal, volume);
                }
                else
                {
                    UIAudioManager.Instance.PlayEffect(clickAudio, volume);
                }
                // Clearing the EventSystem selection keeps the button from staying the selected
                // object after a click.
                EventSystem.current.SetSelectedGameObject(null);

            });
            _isInited = true;
        }
        // A plain name passed to Transform.Find matches direct children only.
        ButtonAnimaiton = transform.Find("ui_iconEffect01");

    }

    //按钮按下
    void PressBtn(BaseEventData arg)
    {
        ButtonShow(_btntype);

    }

    /// <summary>
    /// 按钮按下特效
    /// </summary>
    /// <param name="btntype"></param>
    void ButtonShow(ButtonType btntype)
    {
        switch (btntype)
        {
            case ButtonType.None:
                break;

            case ButtonType.MainUIButton:
                break;

            case ButtonType.BattleUIButton:
                break;

            //大按钮特效
            case ButtonType.BigUIButton:
                if (ButtonAnimaiton != null)
                {
                    ButtonAnimaiton.gameObject.SetActive(true);
                }
                // Plays BtnZoomIn on the button's Animator; on release, RrcoveryScale or
                // RrcoveryButton plays ZoomIntoOut.
                BtnZoomInAnimation();
                break;

            //小按钮特效
            case ButtonType.SmallUIButton:
                // The scale is set at once, not animated; on release, RrcoveryScale plays
                // ZoomOuttoIn when the button has an Animator.
                _targetBtn.gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                break;

        }
    }

    //按钮恢复
    void RrcoveryScale(BaseEventData arg)
    {
        if (ButtonAnimaiton != null)
        {
            ButtonAnimaiton.gameObject.SetActive(false);
        }

        // None stops here, after hiding the effect child and before any Animator state is played.
        if (_btntype == ButtonType.None)
        {
            return;
        }

        Animator tempAnmotor = _targetBtn.gameObject.GetComponent<Animator>();

        // Default is kept for MainUIButton and BattleUIButton because the switch below leaves them
        // unchanged, so a MainUIButton release plays Base Layer.Default.
        int st = Animator.StringToHash("Base Layer.Default");


        if (tempAnmotor != null)
        {
            switch (_btntype)
            {
                case ButtonType.BigUIButton:
                    st =   Animator.StringToHash("Base Layer.ZoomIntoOut");
                    break;

                case ButtonType.SmallUIButton:
                    st =  Animator.StringToHash("Base Layer.ZoomOuttoIn");
                    break;

            }

            tempAnmotor.Play(st);
        }
    }

    /// <summary>
    /// 无动画缩小效果
    /// </summary>
    void BtnChangeNOAnimation()
    {
        
            float curGameObjectSize = _targetBtn.gameObject.transform.localScale.x;

            while (curGameObjectSize >= 0.9f)
            {
                curGameObjectSize -= Time.deltaTime*0.01f;
                _targetBtn.gameObject.transform.localScale = new Vector3(
                    curGameObjectSize,
                    curGameObjectSize,
                    curGameObjectSize
                );
            }
        }

    /// <summary>
    /// 无动画恢复
    /// </summary>
    /// <param name="arg"></param>
    void BtnNOAnimationRrcovery(BaseEventData arg)
    {
        float curGameObjectSize = _targetBtn.gameObject.transform.localScale.x;

        while (curGameObjectSize <= 1.0f)
        {
            curGameObjectSize += Time.deltaTime * 0.01f;
            _targetBtn.gameObject.transform.localScale = new Vector3(
                 curGameObjectSize,
                curGameObjectSize,
                curGameObjectSize
            );
        }


    }

    void BtnZoomInAnimation()
    {
        if (_targetBtn != null)
        {
            Animator anmotor = _targetBtn.gameObject.GetComponent<Animator>();
            if (anmotor != null)
            {
               int state = Animator.StringToHash("Base Layer.BtnZoomIn");
                anmotor.Play(state);
            }
        }
    }

    void BtnZoomOutAnimation()
    {
        Animator anmotor = _targetBtn.gameObject.GetComponent<Animator>();
        if (anmotor != null)
        {
           int state = Animator.StringToHash("Base Layer.BtnZoomOut");
            anmotor.Play(state);
        }
    }


    /// <summary>
    /// Runs even when no EventTrigger is attached, since this component implements
    /// IPointerDownHandler itself.
    /// </summary>
    public void OnPointerDown(PointerEventData Pevent)
    {
        /**
         *  按钮按下效果
         * */
        ButtonShow(_btntype);

    }

    public void OnPointerUp(PointerEventData Pevent)
    {
        // Only BigUIButton is reset here; the other types are reset only by the EventTrigger's
        // pointer-up entry to RrcoveryScale.
        if (_btntype == ButtonType.BigUIButton)
        {
            RrcoveryButton();
        }

    }

    /// <summary>
    /// 恢复按钮
    /// </summary>
    void RrcoveryButton()
    {
        // Repeats the steps of RrcoveryScale without an event argument, so OnPointerUp can call it
        // directly.
        if (ButtonAnimaiton != null)
        {
            ButtonAnimaiton.gameObject.SetActive(false);
        }

        if (_btntype == ButtonType.None)
        {
            return;
        }

        Animator tempAnmotor = _targetBtn.gameObject.GetComponent<Animator>();

        int st = Animator.StringToHash("Base Layer.Default");


        if (tempAnmotor != null)
        {
            switch (_btntype)
            {
                case ButtonType.BigUIButton:
                    st =  Animator.StringToHash("Base Layer.ZoomIntoOut");
                    
                    break;

                case ButtonType.SmallUIButton:
                    st =  Animator.StringToHash("Base Layer.ZoomOuttoIn");
                    break;

            }

            tempAnmotor.Play(st);
        }
    }
}
