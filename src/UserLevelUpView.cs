/*
 * Shows the level-up screen. Init plays the level-up sound and reads the old level, the new level
 * and a no-close flag from options. It then wires changBtn to close the view and fills the labels.
 * RefreshUI shows the new level and its ActorUpgrade reward, then lowers _lvTo by one for lvToup.
 * changBtn stays non-interactive until its DOTween animation completes. OnClicked runs an optional
 * callback and destroys the view unless the no-close flag was set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using Outset;

public class UserLevelUpView : WidgetBase {

	[Header("----- Animation object -----")]
	public GameObject levelInfo;
	public GameObject detail;
	public GameObject label_continue;

	[Header("----- Level Up Info -----")]
	public Label lvToBig;
	public Label lvFrom;
	public Label lvTo;
    public Label lvToup;

	[Header("----- Attr Up Info -----")]
	public Label hpFrom;
	public Label hpTo;
	public Label spFrom;
	public Label spTo;
	public Label aideMaxLvFrom;
	public Label aideMaxLvTo;

	// old lv
	private int _lvFrom;
	
	// new lv
	private int _lvTo;

	// old hp
	private int _hpFrom;
	
	// new hp
	private int _hpTo;

	// old sp
	private int _spFrom;
	
	// new sp
	private int _spTo;

	private bool _unNeedClose;

    public Text dimoReward;

    private Action _clickCallback		= null;

	// 是否可以显示详情
	private bool _shouldShowDetail 		= false;

	// 是否可以显示提示继续
	private bool _shouldShowContinue 	= false;

    public UnityEngine.UI.Button changBtn;

    //成就弹窗
    public AchievementsPopPage achievementsPopPage;

    private void Awake()
    {
        this.transform.GetComponent<Canvas>().worldCamera = Camera.main;
        this.transform.GetComponent<Canvas>().planeDistance = 50; //界面相对摄像头的深度为50
    }

    private float _showLevelInfoDelayTime 	= 0.8f;
	
	private float _showDetailDelayTime 		= 0.7f;
	
	private float _showContinueDelayTime 	= 0.2f;

	public override void Init(params object[] options) {

        FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.UI_Level_Up,true,1,false);


		// options must be int, int, bool in this order; any other boxed type makes the unboxing
		// cast throw.
		this._lvFrom = (int)options[0];

		this._lvTo = (int)options[1];

		this._unNeedClose = (bool)options[2];

        int maxLv = (UserRoleManager.Instance.userRoleInfo.srvData.lv);

            this.changBtn.onClick.AddListener(delegate
                                  {
                                      OnClickClose();
                                  });
		this.RefreshData();

		this.RefreshUI();

        // This runs after RefreshUI has attached the OnComplete handler, which turns the button
        // back on when the tween finishes.
        this.changBtn.interactable = false;

    }

	public void SetClickCallback(Action callback) {
		this._clickCallback = callback;
	}

	public void OnClicked() {
        Debug.Log("Clicked");

        // The callback is whatever SetClickCallback last stored; when none was set, it is skipped.
        if (this._clickCallback != null)
            this._clickCallback();

		if(!this._unNeedClose)
        	GameObject.Destroy(this.gameObject);
	}

    public void OnClickClose() {

        // Unity delays the actual destruction until the end of the frame, so the click sound below
        // still plays.
        GameObject.Destroy(this.gameObject);
        FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.UI_Click, true, 1, false);
    }

    private void RefreshData() {
        // A level of zero or less on either side skips the table lookups.
        if (this._lvFrom <= 0 || this._lvTo <= 0)
            return;

        UserRoleInfo userInfo = UserRoleManager.Instance.userRoleInfo;

        ActorLevel oldInfoLv = DAO<ActorLevel>.GetInfoWithCondition("ActorLevel", "lv", this._lvFrom);

        ActorLevel newInfoLv = DAO<ActorLevel>.GetInfoWithCondition("ActorLevel", "lv", this._lvTo);
    }

    private void RefreshUI() {
        this.lvTo.Text = this._lvTo + "";
        // Looks up the reward for the new level before the next line lowers _lvTo.
        dimoReward.text = DAO<ActorUpgrade>.GetById(_lvTo).reward.ToString();

        // This changes the field itself. With levels 4 to 5, lvTo shows 5, lvToup shows 4, and
        // _lvTo stays 4 afterwards.
        this.lvToup.Text = (this._lvTo -= 1) + "";
        this.changBtn.gameObject.SetActive(true);
        // changBtn must carry a DOTweenAnimation whose tween already exists when this runs.
        this.changBtn.GetComponent<DOTweenAnimation>().tween.OnComplete(()=> {

            this.changBtn.interactable = true;
        
        
        });
    }
    /// <summary>
    /// 看广告然后升级
    /// </summary>
    public void UpLevelAD()
    {
        // RefreshUI lowered _lvTo by one, so adding one looks up the new level again; with a new
        // level of 5, this reads GetById(5).
        int reward = DAO<ActorUpgrade>.GetById(this._lvTo + 1).reward;
    }
}
