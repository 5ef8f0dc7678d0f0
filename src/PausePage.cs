/*
 * Runs the in-battle pause overlay: Show freezes time and fills the task and stage texts, while
 * Hide and OnClickContinue restore time and close it. OnEnable and OnDisable work as a pair to
 * hide and reopen the PVE control's Bt effect whenever the object is toggled. Abort ends the game
 * and returns to level selection. PauseBtn checks energy, ends the game and asks StageStartService
 * to start the current stage again before loading its scene. The settings button briefly unfreezes
 * time so the settings page can run, then freezes it again.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Outset;
using FrameWork.Commercialization;
using LitJson;

public class PausePage : MonoBehaviour
{
    /// <summary>
    /// Set from the task manager only in challenge or PVP games; in other modes it keeps whatever
    /// value it already held.
    /// </summary>
    SysShowInGameTask _currentTask;
    float _sensitivity;

    public Text TaskInfo;
    public Text StageInfo;
    public GameObject Settingpage;
    public GameObject PopTiliObj;
    /// <summary>
    /// Runs each time the page is activated, including through Show, so the task is chosen by the
    /// game mode at that moment.
    /// </summary>
    private void OnEnable()
    {
        if (GlobalMiscData.Instance.isChallengeGame())
        {
            _currentTask = FrameWork.Singleton<SystemTaskManager>.Instance.CurrentChallengeTask;
        }
        else if (GlobalMiscData.Instance.isPVPGame())
        {
            _currentTask = FrameWork.Singleton<SystemTaskManager>.Instance.CurrentPVPTask;
        }
        // Matched by OpenBtEffect in OnDisable, so the effect stays hidden exactly while the page
        // is active.
        PVEUIManager.Instance.control.HideBtEffect();
    }

    private void OnDisable()
    {
        PVEUIManager.Instance.control.OpenBtEffect();
    }

    public void OnClickAbort()
    {
        // The game is ended before leaving, and in RewardMode a random reward is set after the
        // level-select page is requested.
        TaskManager.NotifyGameEnd(null);
        int curStageId = FrameWork.Singleton<SectionManager>.Instance.CurLevelId;
        PVEUIManager.Instance.GoSelectLevelPage();
        if(GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.RewardMode){
            FrameWork.Singleton<StageManager>.Instance.SetRandomReward();
        }
    }


    public void OnClickContinue()
    {
        // Hide chooses the time scale, so Continue relies on it rather than setting Time.timeScale
        // itself; the top menu that Show turned on is switched off last.
        GameRoot.Instance.ResumeGame();
        Hide();
        FrameWork.Singleton<PageManager>.Instance.topMenu.gameObject.SetActive(false);
    }

    public void Hide()
    {
        // Time does not return to 1 while BtManager reports isInBt; it resumes at 0.1 instead.
        if (!BtManager.Instance.isInBt)
        {
            Time.timeScale = 1f;
        }
        else
        {
            Time.timeScale = 0.1f;
        }
        Debug.Log("GameObject" + this.gameObject);

        if (this.transform != null)
        {
            this.gameObject.SetActive(false);
        }
    }

    public void Show()
    {



        // Outside a running battle Show does nothing: the page stays hidden and time is untouched.
        if (PVELevelManager.Instance.IsBattleProcessing)
        {
            if (this.transform != null)
            {
                this.gameObject.SetActive(true);
            }
            else
            {
                return;
            }

            // PVP games skip GameRoot.PauseGame, but Time.timeScale is still set to 0 below for
            // every mode.
            if (!GlobalMiscData.Instance.isPVPGame())
            {
                GameRoot.Instance.PauseGame();
            }
            _sensitivity = GlobalMiscData.Instance.Sensitivity;
            int chapterId = FrameWork.Singleton<SectionManager>.Instance.CurChapterId;
            int levelId = FrameWork.Singleton<SectionManager>.Instance.CurLevelIndex;
            Stage stage = FrameWork.Singleton<SectionManager>.Instance.CurStage;
            Time.timeScale= 0;
            // Shows the localized description of the indicator's last level result, read at index
            // lenght - 1.
            TaskInfo.text =  Outset.Localization.Instance.GetText(PVEUIManager.Instance.indicator._levelResult[PVEUIManager.Instance.indicator.lenght-1].desc);
            // The stage text comes from the Stage record for the current level id, not from the
            // stage local read above.
            StageInfo.text = Outset.Localization.Instance.GetText(DAO<Stage>.GetById(FrameWork.Singleton<SectionManager>.Instance.CurLevelId).desc);

            FrameWork.Singleton<PageManager>.Instance.topMenu.gameObject.SetActive(true);
        }
    }

    public void PauseBtn()
    {
        FrameWork.Singleton<HudManager>.Instance.PopWaitView(null);

        // Energy must be strictly above the cost. In BlackList mode the cost is 1, so ep 1 opens
        // the PopTiliObj popup, while other modes only need ep above 0.
        int tiliCost = 0;
        if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.BlackList)
            tiliCost = 1;
        if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.ep > tiliCost)
        {
            TaskManager.NotifyGameEnd(null);
            int stageId = FrameWork.Singleton<SectionManager>.Instance.CurLevelId;
            
            // The stage id is sent as a string; BlackList mode also adds mode "2" to these request
            // parameters.
            var _parms = new Dictionary<string, string> { { "id", stageId + string.Empty } };
            UserRoleInfo userRoleInfo = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo;
            _parms["pid"] = userRoleInfo.srvData.id.ToString();

            if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.BlackList)
            {
                _parms.Add("mode", 2.ToString());
            }

            // Only when energy is at its maximum and IsGetNetTime is set does this fetch network
            // time and record a recovery start; the fetch runs alongside the stage request below,
            // not before it.
            if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.ep == FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.GetMaxEp() && FrameWork.Singleton<UserRoleManager>.Instance.IsGetNetTime == true)
            {
                NetTimeService.Instance.GetNetTime(new System.Action<string>((string time) =>
                {
                    System.DateTime currentTime1 = new System.DateTime(1970, 1, 1, 0, 0, 0);
                    // DateTime.Parse reads the returned string, and subtracting the Unix epoch
                    // gives the whole time in seconds.
                    double second = (System.DateTime.Parse(time) - currentTime1).TotalSeconds;
                    Dictionary<string, string> pairs = new Dictionary<string, string>();
                    pairs.Add("pid", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
                    pairs.Add("type", "301");
                    pairs.Add("Int_1", second.ToString());
                    pairs.Add("Int_2", "0");
                    pairs.Add("Int_3", "0");
                    pairs.Add("Int_4", "0");
                    pairs.Add("Int_5", "0");
                    pairs.Add("Int_6", "0");
                    // The response of this state update is ignored by the empty callback.
                    module_state.Instance.UpdateModule_State(pairs, new System.Action<LitJson.JsonData>((LitJson.JsonData date) =>
                    {
                        return;
                    }), null, null);
                    FrameWork.Singleton<UserRoleManager>.Instance.currnettime = second;
                    // Next recovery point: a recovery time of 300 with energyPromote 1.5 gives
                    // second + 450, with the product truncated to int before it is added.
                    FrameWork.Singleton<UserRoleManager>.Instance.willtime = second + (int)(FrameWork.Singleton<StaticValueManager>.Instance.GetStaticValue(StaticType.EnergyRecoveryTime)* FrameWork.Singleton<VipController>.Instance.currentCard.energyPromote);
                    FrameWork.Singleton<UserRoleManager>.Instance.IsStartEpTime = true;
                }), null);
            }
            
            // Scene loading happens only in the success callback. If the request fails, the wait
            // view is hidden and, since the game has already been ended, level selection opens.
            StageStartService.Instance.stageStart(_parms, new System.Action<LitJson.JsonData>((LitJson.JsonData data) =>
            {
                // Game over is marked as checked and background music stops before any scene
                // loads.
                FrameWork.Singleton<TaskManager>.Instance.GameOverChecked = true;
                FrameWork.Singleton<UIAudioManager>.Instance.StopBgMusic();
                StageLevel stageLevel = DAO<StageLevel>.GetById(stageId);
                // Every branch below loads stageLevel.scene_name, so a missing StageLevel record
                // means no scene is loaded.
                if (stageLevel != null)
                {
                    if (FrameWork.Singleton<StageManager>.Instance.IsNewChapterUnLocked() && GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.SinglePVE)
                    {
                        int newChapterUnLockedId = FrameWork.Singleton<StageManager>.Instance.GetNewestChapterUnLocked();
                        if (FrameWork.Singleton<StageManager>.Instance.GetFirstStageLevelIdOfChapter(newChapterUnLockedId) == stageId && newChapterUnLockedId < 3)
                        {
                            FrameWork.Singleton<PageManager>.Instance.GoScene(stageLevel.scene_name);
                        }
                        else
                        {
                            FrameWork.Singleton<PageManager>.Instance.GoScene(stageLevel.scene_name);
                        }
                    }
                    else
                    {
                        FrameWork.Singleton<PageManager>.Instance.GoScene(stageLevel.scene_name);
                    }
                }
            }), _ =>
            {
                FrameWork.Singleton<HudManager>.Instance.HideWaitViewFull();
                PVEUIManager.Instance.GoSelectLevelPage();
            }, _ =>
            {
                FrameWork.Singleton<HudManager>.Instance.HideWaitViewFull();
                PVEUIManager.Instance.GoSelectLevelPage();
            });
        }
        else
        {
            // Without enough energy the wait view opened at the start is hidden and the popup is
            // shown; the game is not ended.
            FrameWork.Singleton<HudManager>.Instance.HideWaitViewFull();
            PopTiliObj.SetActive(true);
        }
    }

    public void SetingClick()
    {
        Settingpage.gameObject.SetActive(true);
        // Invoke uses scaled time, so at a scale of 0 changetime would never fire; setting it to 1
        // lets it run after 0.5 seconds and freeze time again.
        Time.timeScale = 1;
        Invoke("changetime", 0.5f);
    }
    /// <summary>
    /// Called by name through Invoke, so renaming it stops the settings button from freezing time
    /// again.
    /// </summary>
    public void changetime()
    {
        Time.timeScale = 0;
    }
}
