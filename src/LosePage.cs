/*
 * Runs the defeat screen of a stage. Awake hides the obj elements, and Show later reveals them,
 * freezes the local player's weapon, fades the page in, schedules a fail advert and, when the
 * relive switch is on, opens a timed free-continue panel that Update counts down. Start fills in
 * the failure reason from the current failed task and wires the buttons. Retry and the
 * advert-backed continue both send a start request for the current level, with the service chosen
 * by game mode, and on success reload the level's scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Outset;
using System.Collections.Generic;
using LitJson;
using DG.Tweening;

public class LosePage : MonoBehaviour
{

	private PVELevelManager.SrvAward[]	_awards;

	public GameObject[] obj;

    public Label WhyLose;
    public Label WhyLoseDesc;
    public Text Hint;
    public GameObject[] Des;
    public Text EpText;

    public Button Retry;
    public Button continueBtn;


    public Button adContinue;
    public Text tiliText;

    public GameObject FreeContinue;
    public Button CloseBtn;
    public Button EnterBtn;

    public Image _Slider;
    public Text TimeNum;

    private float _time;
    private float _sliderTime;

    /// <summary>
    /// Seconds left on the free-continue countdown shown in TimeNum, counted down from 10 by
    /// Update.
    /// </summary>
    private float _currentTime = 10;
    /// <summary>
    /// True while the free-continue panel is open; it gates the countdown in Update and is cleared
    /// when the panel closes by button or by timeout.
    /// </summary>
    private bool isFreeConinueSelfActive;


    private void Awake()
    {
        // Keeps the page contents hidden until Show turns them on.
        for(int i = 0; i < obj.Length; i++)
        {
            obj[i].gameObject.SetActive(false);
        }
        
    }

    void Start()
    {

        Task loseTask = TaskManager.Instance.CurFailtask;

        PVEUIManager.Instance.HideBattleControl();

        tiliText.text = SectionManager.Instance.stageLevel.ep.ToString();

        // The failure reason comes from the task TaskManager recorded as failed; a Desc_Prompt of
        // "0" or empty means there is no extra hint, so the hint objects in Des are hidden
        // instead.
        WhyLose.Key = loseTask.Description;
        Hint.text = Localization.Instance.GetText("warn001") + ":";
        if(loseTask.Desc_Prompt != "0" && loseTask.Desc_Prompt != "")
        {
            for(int i =0;i< Des.Length; i++)
            {
                Des[i].SetActive(true);
            }
           
            WhyLoseDesc.Key = loseTask.Desc_Prompt;
        }
        else
        {
            for (int i = 0; i < Des.Length; i++)
            {
                Des[i].SetActive(false);
            } 
        }
       
        Retry.onClick.AddListener(OnRetry);
        continueBtn.onClick.AddListener(OnContinue);
        CloseBtn.onClick.AddListener(CloseBtnClick);
        EnterBtn.onClick.AddListener(EnterBtnClick);

    }

    private void EnterBtnClick()
    {     
        // The relive advert must finish before RestartAD sends the ad-backed start request; the
        // tag passed to the callback is not used.
        FrameWork.Singleton<AdvertisingManager>.Instance.PlayReliveAdvertise((tag)=> {
            RestartAD();
        });

    }

    private void CloseBtnClick()
    {
        FreeContinue.SetActive(false);
        isFreeConinueSelfActive = false;
    }

    //失败接口
    void OnAddContinue()
    {
        FreeContinue.SetActive(true);
        isFreeConinueSelfActive = true;
    }

    void Update()
    {

        // Counting uses unscaled time, so it keeps running even if the game's time scale is
        // changed.
        if (isFreeConinueSelfActive)
        {
             _time +=  Time.unscaledDeltaTime;
            _sliderTime += Time.unscaledDeltaTime;
     
            // Once per real second the number drops by one; reaching 0 closes the panel and stops
            // the countdown, and the label is refreshed either way.
            if(_time >= 1)
            {
                _time = 0;             
                _currentTime--;

                if (_currentTime <=0)
                {
                    _currentTime = 0;
                    FreeContinue.SetActive(false);
                    isFreeConinueSelfActive = false;
                }

                TimeNum.text = _currentTime.ToString();
            }
            // Every 0.1 s the bar loses 0.011, which is 0.11 per second, so a full bar (1.0)
            // empties after 91 ticks, about 9.1 s, a little before the 10 s number reaches 0.
            if(_sliderTime >= 0.1)
            {
                _sliderTime = 0;
                if(_Slider.fillAmount <=0)
                {
                    _Slider.fillAmount = 0;
                }
                else
                {
                    _Slider.fillAmount -= 0.011f;
                }
                
            }

        }

    }

    private void RestartAD()
    {
        // Builds the same request as Restart but calls each service's stageStartAD and sends the
        // stage's ep as mode; game modes other than the five checked send nothing. Failure
        // callbacks are empty, so a failed request leaves the page as it is.
        int levelId = SectionManager.Instance.CurLevelId;
        
        var param = new Dictionary<string, string>();
        param.Add("id", levelId + "");
        var userRoleInfo = UserRoleManager.Instance.userRoleInfo;
        param.Add("pid", userRoleInfo.srvData.id.ToString());
        StageLevel lvl = DAO<StageLevel>.GetById(levelId);
        param.Add("mode", lvl.ep.ToString());
        if(GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.SinglePVE)
        {
            StageStartService.Instance.stageStartAD(param, (data) => {
                EnterBattle();
            }, (code) => {
            }, (code) => {
            });
        }
        else if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.BlackList)
        {
            SpecialActionStartService.Instance.stageStartAD(param, (data) => {
                EnterBattle();
            }, (code) => {
            }, (code) => {
            });
        }
        else if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.RewardMode)
        {
            RewardStartService.Instance.stageStartAD(param, (data) => {
                EnterBattle();
            }, (code) => {
            }, (code) => {
            });
        }
        else if(GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.MultipleHit || GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.FinalMode)
        {
            MultipleStageStartService.Instance.stageStartAD(param, (data) => {
                EnterBattle();
            }, (code) => {
            }, (code) => {
            });
        }

    }


    private void Restart()
    {      
        int levelId = SectionManager.Instance.CurLevelId;

        var param = new Dictionary<string, string>();
        param.Add("id", levelId + "");
        var userRoleInfo = UserRoleManager.Instance.userRoleInfo;
        param.Add("pid", userRoleInfo.srvData.id.ToString());

        
        StageLevel lvl = DAO<StageLevel>.GetById(levelId);
        // Mode is 1 for every game mode except BlackList, which sends 2; the request goes to the
        // start service matching the current game mode, and only its success callback enters the
        // battle.
        int gameMode = 1;
        if(GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.SinglePVE)
        {
            param.Add("mode", gameMode.ToString());
            StageStartService.Instance.stageStart(param, (data) => {
                EnterBattle();
            }, (code) => {
            }, (code) => {
            });
        }
        else if(GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.BlackList)
        {
            
            gameMode = 2;
            param.Add("mode", gameMode.ToString());
            SpecialActionStartService.Instance.stageStart(param, (data) => {
                EnterBattle();
            }, (code) => {
            }, (code) => {
            });
        }
        else if(GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.RewardMode)
        {
            param.Add("mode", gameMode.ToString());
            RewardStartService.Instance.stageStart(param, (data) => {
                EnterBattle();
            }, (code) => {
            }, (code) => {
            });
        }
        else if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.MultipleHit || GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.FinalMode)
        {
            param.Add("mode", gameMode.ToString());
            MultipleStageStartService.Instance.stageStart(param, (data) => {
                EnterBattle();
            }, (code) => {
            }, (code) => {
            });
        }
    }

    private void EnterBattle()
    {
        // Stops the background music, then loads the scene named by the current level's StageLevel
        // record; if no record exists for the id, no scene is loaded.
        int levelId = SectionManager.Instance.CurLevelId;

        FrameWork.Singleton<UIAudioManager>.Instance.StopBgMusic();
        StageLevel lvl = DAO<StageLevel>.GetById(levelId);
        if (lvl != null)
        {
            if (StageManager.Instance.IsNewChapterUnLocked() == true && GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.SinglePVE)
            {
                int lastChapterId = StageManager.Instance.GetNewestChapterUnLocked();

                if (StageManager.Instance.GetFirstStageLevelIdOfChapter(lastChapterId) == levelId && lastChapterId < 3)
                {
                    PageManager.Instance.GoScene(lvl.scene_name);
                }
                else
                {
                    PageManager.Instance.GoScene(lvl.scene_name);
                }

            }
            else
            {
                PageManager.Instance.GoScene(lvl.scene_name);
            }
        }
    }

    void OnContinue()
    {
        // goto pve select page
        PVEUIManager.Instance.GoSelectLevelPage();
    }

    void OnRetry()
    {
        // Retry costs the stage's ep: with at least that much, a wait view is shown while Restart
        // requests the start; otherwise the wait view is hidden and PopTiliPage opens. Example:
        // with stage ep 5 and player ep 4, PopTiliPage opens.
        if (UserRoleManager.Instance.userRoleInfo.srvData.ep >= SectionManager.Instance.stageLevel.ep)
        {
            FrameWork.Singleton<HudManager>.Instance.PopWaitView();

            Restart();
        }
        else
        {
            FrameWork.Singleton<HudManager>.Instance.HideWaitViewFull();
            PageManager.Instance.PopPage("PopTiliPage");
        }
    }

    public void Show(PVELevelManager.SrvAward[] awards, PVELevelManager.KillAward[] killAwards)
    {
        // Time scale is set back to 1 first; the advert delay uses real time and the fade is set
        // to ignore time scale.
        Time.timeScale = 1;

        StartCoroutine(WaitForAd(0.7f));

        // Stops the local player's skm component, hides the master weapon and cross-fades the
        // animation to the CloseScope state.
        Outset.ActorManager.Instance.LocalPlayer.skm.enabled = false;
      
        Outset.ActorManager.Instance.LocalPlayer.AIAgent._weaponManager.MasterWeapon.gameObject.SetActive(false);
        Outset.ActorManager.Instance.LocalPlayer.AIAgent.AniAgent.CrossFade("Layer1.CloseScope", .2f);
            
        CanvasGroup _image = gameObject.GetComponent<CanvasGroup>();
        // The page's CanvasGroup starts transparent and fades to full over 0.8 s after a 0.5 s
        // delay; SetUpdate(true) runs the tween on unscaled time.
        _image.alpha = 0;
        _image.DOFade(1, 0.8f).SetDelay(0.5f).SetUpdate(true);

        PVEUIManager.Instance.UIClose();

        for (int i = 0; i < obj.Length; i++)
        {
            obj[i].gameObject.SetActive(true);
        }
       

        _awards = awards;

        StageLevel lvl = DAO<StageLevel>.GetById(SectionManager.Instance.CurLevelId);

        EpText.text = " " + lvl.ep.ToString();;

        // Only when the relive advert switch reports true does the free-continue panel open and
        // the countdown in Update start; otherwise nothing changes.
        FrameWork.Singleton<AdvertisingManager>.Instance.GetNormalAdSwitch("relive", (state) =>
        {
            bool stateType = System.Convert.ToBoolean(state);
            if (stateType)
            {
                FreeContinue.gameObject.SetActive(true);
                isFreeConinueSelfActive = true;
            }
            else
            {
                
            }
        });

    }

    IEnumerator WaitForAd(float time)
    {
        Debug.Log("lose#########################" + Time.timeScale);
        // Waits in real seconds, unaffected by time scale, then plays the fail advert; Show passes
        // 0.7.
        yield return new WaitForSecondsRealtime(time);
        FrameWork.Singleton<AdvertisingManager>.Instance.PlayFailAdvertise();
    }
}
