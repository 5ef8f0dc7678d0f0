/*
 * Drives a chapter's stage-list page. It shows every stage of the chapter, animates the cards in
 * one by one, highlights the chosen stage and then asks the server to start it. Init takes the
 * chosen StageLevel and calls ChangeLevel, which fills the cards and records the chosen card's
 * index in pos. LevelPosTaionChange and the StartPosChange coroutine then run the entry animation
 * and finally enable the enter button. EnterGame checks energy, may start the energy-recovery
 * timer, and loads the stage's scene once the server accepts the start.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Outset;
using FrameWork;
using FrameWork.Commercialization;
using FrameWork.HotUpdate;
using LitJson;
using DG.Tweening;
using SDK;

public class EnterBackList : PageBase
{

    /// <summary>
    /// Length in seconds of each tween; the coroutines also build their waits from it.
    /// </summary>
    public float sp=1f;
    /// <summary>
    /// Horizontal distance, in local units, that StartMove slides a card out and back.
    /// </summary>
    public float Lenght=600f;
    StageLevel _Level;
    int count;
    public Transform Content;
    public GameObject obj;
    public GridLayoutGroup GLG;
    public GameObject EnterBtn,EnterBtnText;
    public Transform _transform;
    public Transform StartPos;
    /// <summary>
    /// Card slots, filled in the Inspector; ChangeLevel writes stage i into slot i, so there must
    /// be at least as many slots as stages in the chapter.
    /// </summary>
    public List<BlackItem> _blackitem=new List<BlackItem>();
    /// <summary>
    /// Resting local positions of the cards, in the same order as _blackitem, recorded before the
    /// cards are stacked at StartPos.
    /// </summary>
    List<Vector3> _itemlist = new List<Vector3>();


    /// <summary>
    /// Index of the chosen stage within the chapter list; it stays 0 if no entry matches.
    /// </summary>
    int pos;

    void Start()
    {    
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// options[0] must be a StageLevel; as Init hides the top menu bar and then runs the whole
    /// setup and animation chain.
    /// </summary>
    public override void Init(params object[] options)
    {
        _Level = options[0] as StageLevel;
        Singleton<PageManager>.Instance.topMenu.gameObject.SetActive(false);
        ChangeLevel();
    }

    /// <summary>
    /// Records each card's current layout position, then collapses every card onto StartPos's
    /// position and scale so the coroutine can fly them back one at a time.
    /// </summary>
    public void LevelPosTaionChange()
    {
        for (int i = 0; i < _blackitem.Count;i++)
        {
            _itemlist.Add(_blackitem[i].transform.localPosition);
            _blackitem[i].transform.localPosition = StartPos.localPosition;
            _blackitem[i].transform.localScale = StartPos.localScale;
        }
        StartCoroutine(StartPosChange());
    }

    /// <summary>
    /// Cards return in list order; each waits sp + 0.1 s, so with sp = 1 and 5 cards the sequence
    /// takes 5.5 s before the button appears.
    /// </summary>
    IEnumerator StartPosChange()
    {
        for (int i= 0; i < _blackitem.Count; i++)
        {
            _blackitem[i].transform.DOLocalMove(_itemlist[i], sp);
            _blackitem[i].transform.DOScale(Vector3.one, sp);
            yield return new WaitForSeconds(sp + 0.1f);
        }
        // Fades the button image to full alpha and its label to opaque white; the button only
        // becomes clickable when a fade completes, so it can't be pressed mid-animation.
        Color _Colorcolor = EnterBtn.GetComponent<Image>().color;
        Color _text = new Color(1, 1, 1, 1);
        _Colorcolor.a = 1;
        EnterBtn.GetComponent<Image>().DOColor(_Colorcolor,sp).OnComplete(()=> {
            EnterBtn.GetComponent<Button>().interactable = true;
        });
        EnterBtnText.GetComponent<Text>().DOColor(_text, sp).OnComplete(() => {
            EnterBtn.GetComponent<Button>().interactable = true;
        });

        // The chosen card ends at _transform's position at 1.5 times its scale; SetAsLastSibling
        // draws it above the others.
        _blackitem[pos].transform.DOLocalMove(_transform.localPosition, sp);
        _blackitem[pos].transform.DOScale(_transform.localScale*1.5f, sp);
        _blackitem[pos].transform.SetAsLastSibling();
    }


    void ChangeLevel()
    {
        
        // Stages come back in chapter order; the one equal (by ==) to the Init stage sets pos.
        List<StageLevel> stagelevelist = StageManager.Instance.GetAllBlackListNum(_Level.chapter_id);
        for (int i = 0; i < stagelevelist.Count; i++)
        {
            if (_Level == stagelevelist[i])
            {
                pos = i;
            }
            _blackitem[i].refashui(stagelevelist[i]);
        }
        LevelPosTaionChange();
    }

    IEnumerator StartMove()
    {
        // Starts at index 1, so the first card stays in place; every other card slides right by
        // Lenght and then back left by Lenght + 75.
        for (int i = 1; i < _blackitem.Count; i++)
        {
            _blackitem[i].transform.DOLocalMoveX(_blackitem[i].transform.localPosition.x + Lenght, sp).OnComplete(()=> {
                _blackitem[i].transform.SetAsLastSibling();
                _blackitem[i].transform.DOLocalMoveX(_blackitem[i].transform.localPosition.x - Lenght-75, sp);
            });
            // Waits for both slides (2 × sp) plus 0.1 s, e.g. 2.1 s per card when sp = 1, before
            // moving the next card.
            yield return new WaitForSeconds(2*sp+0.1f);
        }
        // When the chosen card is last it is already in place, so it is only raised, enlarged to
        // 1.75 and has tran[0] shown; otherwise it does the same slide out and back first.
        if (pos == _blackitem.Count-1)
        {
            _blackitem[pos].transform.SetAsLastSibling();
            _blackitem[pos].transform.DOScale(1.75f, 0.5f);
            _blackitem[pos].tran[0].gameObject.SetActive(true);
        }
        else
        {
            _blackitem[pos].transform.DOLocalMoveX(_blackitem[pos].transform.localPosition.x + Lenght, sp).OnComplete(() => {
                _blackitem[pos].transform.SetAsLastSibling();
                _blackitem[pos].transform.DOLocalMoveX(_blackitem[pos].transform.localPosition.x - Lenght, sp).OnComplete(() => {                 
                    _blackitem[pos].transform.DOScale(1.75f, 0.5f);
                });
                _blackitem[pos].tran[0].gameObject.SetActive(true);
            });
        }
        // The label is tinted with the button image's own colour at full alpha, unlike
        // StartPosChange, which uses white.
        Color _Colorcolor = EnterBtn.GetComponent<Image>().color;
        _Colorcolor.a = 1;
        EnterBtn.GetComponent<Image>().DOColor(_Colorcolor, sp).OnComplete(() => {
            EnterBtn.GetComponent<Button>().interactable = true;
        });
        EnterBtn.transform.GetChild(0).transform.GetComponent<Text>().DOColor(_Colorcolor, sp);
        yield return null;
    }


    public void EnterGame()
    {
        // Unless IsMaxEp is set, entering needs at least 2 energy; with 1 or 0 the energy popup
        // opens and nothing else happens.
        if ( !PushgitManager.Instance.IsMaxEp && Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.ep - 2 < 0 )
        {
            Singleton<PageManager>.Instance.PopPage("PopTiliPage");
            return;
        }
        // Downloads are paused, the button hidden and a wait view shown; both failure callbacks
        // below undo exactly these three steps.
        DownloadMgr.Instance.PauseAllDownload();
        EnterBtn.gameObject.SetActive(false);
        Singleton<HudManager>.Instance.PopWaitView();
        SectionManager.Instance.SetSubLevelId(_Level.id);
        PVEGameManager.Instance.ClearGlobalBuff();

        // Only when energy is at its maximum before entering: fetches the network time, reports it
        // as a type "301" state, and sets willtime to that time plus the recovery time scaled by
        // the VIP card's energyPromote, truncated to whole seconds. This request isn't awaited;
        // the stage start below is sent right after it.
        if ( Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.ep == Singleton<UserRoleManager>.Instance.userRoleInfo.GetMaxEp() && Singleton<UserRoleManager>.Instance.IsGetNetTime )
        {
            NetTimeService.Instance.GetNetTime(delegate(string time)
            {
                // Converts the server time string into seconds since the Unix epoch.
                System.DateTime endtime = System.DateTime.Parse(time);
                System.DateTime starttime = new System.DateTime(1970, 1, 1, 0, 0, 0);
                double endtimes = (endtime - starttime).TotalSeconds;
                Dictionary<string, string> _dic = new Dictionary<string, string>();
                _dic.Add("pid", Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
                _dic.Add("type", "301");
                _dic.Add("Int_1", endtimes.ToString());
                _dic.Add("Int_2", "0");
                _dic.Add("Int_3", "0");
                _dic.Add("Int_4", "0");
                _dic.Add("Int_5", "0");
                _dic.Add("Int_6", "0");
                module_state.Instance.UpdateModule_State(_dic, delegate(JsonData date)
                {
                });
                Singleton<UserRoleManager>.Instance.currnettime = endtimes;
                Singleton<UserRoleManager>.Instance.willtime = endtimes + (int) (FrameWork.Singleton<StaticValueManager>.Instance.GetStaticValue(StaticType.EnergyRecoveryTime)* VipController.Instance.currentCard.energyPromote);
                Singleton<UserRoleManager>.Instance.IsStartEpTime = true;

            });
        }

        var stageId = SectionManager.Instance.CurLevelId;
        var _dic1 = new Dictionary<string, string>();
        _dic1.Add("id", stageId + string.Empty);
        var roleInfo = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo;
        _dic1.Add("pid", roleInfo.srvData.id.ToString());
        _dic1.Add("mode", "2");
        // The game mode is set before the request, so the success callback reads BlackList unless
        // something changes it meanwhile.
        GlobalMiscData.Instance._gameMode = GlobalMiscData.GameMode.BlackList;
        SpecialActionStartService.Instance.stageStart(_dic1, delegate(JsonData data)
        {
            SDK.SniperSDKMgr.GetInstance().UmengManager.StageEnter( stageId );
            FrameWork.Singleton<UIAudioManager>.Instance.StopBgMusic();
            // If the stage id has no StageLevel record, no scene is loaded and the wait view stays
            // up; every other branch loads the same stageLevel.scene_name.
            StageLevel stageLevel = DAO<StageLevel>.GetById(stageId);
            if ( stageLevel != null )
            {
                if ( StageManager.Instance.IsNewChapterUnLocked() )
                {
                    if ( GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.SinglePVE || GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.RewardMode )
                    {
                        var chapterId = StageManager.Instance.GetNewestChapterUnLocked();
                        if ( StageManager.Instance.GetFirstStageLevelIdOfChapter( chapterId ) == stageId && chapterId < 3 )
                        {
                            Singleton<PageManager>.Instance.GoScene( stageLevel.scene_name );
                        }
                        else
                        {
                            Singleton<PageManager>.Instance.GoScene( stageLevel.scene_name );
                        }
                        return;
                    }
                }
                Singleton<PageManager>.Instance.GoScene( stageLevel.scene_name );
            }
        }, delegate(int code)
         {
             DownloadMgr.Instance.ResumeAllDownload();
             Singleton<HudManager>.Instance.HideWaitViewFull();
             EnterBtn.gameObject.SetActive(true);
         }, delegate(int code)
              {
             DownloadMgr.Instance.ResumeAllDownload();
             Singleton<HudManager>.Instance.HideWaitViewFull();
             EnterBtn.gameObject.SetActive(true);
         });


    }
    public override void Close()
    {
        base.Close();
    }
}
