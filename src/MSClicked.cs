/*
 * Drives one mode or stage entry on a selection screen, switching between a highlighted look and a
 * dimmed look, and showing its lock, timer and reward state; entries flagged IsLibao instead count
 * down a promotion. While enabled, the entry listens for dispatcher events. A click-changed
 * broadcast carries the selected mode number, and every entry compares that number with its own
 * num and restyles itself. Clicked resets the dimmed look, RefashLock sets the lock and reward
 * widgets, and RefashUI applies the highlight colours and restarts the countdown coroutine.
 * RefashLock always ends by updating the progress dots and the progress bar.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Outset;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MSClicked : MonoBehaviour,IPointerDownHandler {

	/// <summary>
	/// 关卡选择
	/// </summary>
	public GameObject[] xuanzhong;
	/// <summary>
	/// 关卡Icon上的图片
	/// </summary>
	public Image StageIcon,biao,suo;
	/// <summary>
	/// 关卡计时
	/// </summary>
	public Text Timetext;
	/// <summary>
	/// 已获得奖励
	/// </summary>
	public GameObject Really;
	/// <summary>
	/// 关卡名
	/// </summary>
	public Text Zhuxianname;
	/// <summary>
	/// 是否单击
	/// </summary>
	public bool IsClicked;
	/// <summary>
	/// 选定色
	/// </summary>
	public Color yellow,white;
	/// <summary>
	/// 模式编号
	/// </summary>
	public int num;
	/// <summary>
	/// 是否为奖励模式
	/// </summary>
	public RewardModel Rm;
	public bool IsRewardModel,IsMaster;
	public StageAniCtrl Sac;

	public bool IsBlackList;
	public BlacklistModel bm;
	public Image dian,sanjiao,bian,_bg;
	public Material material;
	public Color IconWhite,IconBlack;
	public Image _Icon;
	public bool IsLibao;
	public RectTransform _Progress;

	private float canshu,sizeDeltavalue;
	public Color red = Color.red;

	public Text _time;
	promotion pt;
	void Start()
	{
		if (IsLibao) {
			sizeDeltavalue = _Progress.sizeDelta.x;
		}

	}
	/// <summary>
	///时间
	/// </summary>
	void Update()
	{
		// IsLibao entries only show a countdown for the promotion whose id PushgitManager holds.
		// An id of -1 hides the entry.
		if (IsLibao) {
			if (FrameWork.Singleton<PushgitManager>.Instance.LibaoId != -1) {
				// The promotion row is looked up once and then kept while this component exists.
				if (pt == null) {
					pt = Outset.DAO<promotion>.GetById (FrameWork.Singleton<PushgitManager>.Instance.LibaoId);
				}	
			}
			if (pt != null) {
				_time.text = GameMainPage.GetTime ((pt.countdown) - FrameWork.Singleton<PushgitManager>.Instance.cdtimer);
				// The entry hides when one second or less remains; for example, countdown 600 and
				// cdtimer 599.5 leave 0.5.
				if ((pt.countdown) - FrameWork.Singleton<PushgitManager>.Instance.cdtimer <= 1) {
					gameObject.SetActive (false);
				}
			}
			if (FrameWork.Singleton<PushgitManager>.Instance.LibaoId == -1) {
				gameObject.SetActive (false);
			}
		}
	}
	/// <summary>
	/// Handler for the MSClicked_Changed event. It re-runs Enter and returns no result to the
	/// dispatcher.
	/// </summary>
	object[] Changed(bool hasCallback,object[] options){
		Enter ();
		return null;
	}
	public void Enter(){
		if (IsLibao) {
			// In IsLibao mode, Enter only hides the entry once the elapsed timer reaches the
			// countdown of promotion row 1, and it skips the broadcast below.
			if (FrameWork.Singleton<PushgitManager>.Instance.cdtimer >= DAO<promotion>.GetById (1).countdown) {
				gameObject.SetActive (false);
			}
			return;
		}
		// Broadcasts the current mode so that every registered entry, this one included, updates
		// IsClicked through ClickChanged.
		EventDispatcher.SendEvent (UIEventKeyDef.UI_MSClicked_ClickChanged, new object[]{SurvivalModePage.EnterModel});
		gameObject.transform.localScale = new Vector3 (0.7f, 0.7f, 0.7f);
		RefashLock ();
	}
	/// <summary>
	/// 外面标志出现以后打开关卡选择
	/// </summary>
	public void OpenOrClose(){
		// While the parent's unlock overlay is showing, visibility is left unchanged.
		if(transform.parent.GetComponent<StageMSChangeCtrl>().UnLock.gameObject.activeSelf)
		    return;
		// Visibility is the inverse of the lock icon: a locked entry is hidden and an unlocked one
		// is shown.
		if (suo != null) {
			if (suo.gameObject.activeSelf) {
				gameObject.SetActive (false);
			} else {
				gameObject.SetActive (true);
			}
		}
	}

	void OnEnable()
	{
		// Makes the next TimeCtrl run reload the remaining time from Rm.Timer.
		IsReafashTime = true;
		EventDispatcher.RegEvent (UIEventKeyDef.UI_MSClicked_ClickChanged,ClickChanged);
		EventDispatcher.RegEvent ("MSClicked_Changed",Changed);
		EventDispatcher.RegEvent ("MSClicked_CloseClick", CloseClick);
		canshu = DAO<promotion>.GetById (1).countdown;
	}
	/// <summary>
	/// Unregisters the same three handlers that OnEnable adds, so a disabled entry receives no
	/// broadcasts.
	/// </summary>
	void OnDisable()
	{
		EventDispatcher.UnRegEvent ("MSClicked_CloseClick", CloseClick);
		EventDispatcher.UnRegEvent (UIEventKeyDef.UI_MSClicked_ClickChanged,ClickChanged);
		EventDispatcher.UnRegEvent ("MSClicked_Changed",Changed);
	}
	/// <summary>
	/// 判断单击
	/// </summary>
	object[] ClickChanged(bool hasCallback,object[] options){
		if (IsLibao) {
			return null;
		}
		// The payload must be a boxed int, or the cast throws. An empty array leaves IsClicked
		// unchanged.
		if (options.Length >= 1) {
			int a = (int)options [0];
			if (a == num) {
				IsClicked = true;
			}else{
				IsClicked = false;
			}
		}
		// IsMaster is true only for num 0; RefashProgress reads this flag.
		if (num == 0) {
			IsMaster = true;
		} else if(num == 1){
			IsMaster = false;
		}else{
			IsMaster = false;
		}
		Clicked();
		return null;
	}
	/// <summary>
	/// 判断单击负责渐变显示
	/// </summary>
	public void Clicked(){
		gameObject.transform.localScale = new Vector3 (0.7f, 0.7f, 0.7f);
		for (int i = 0; i < xuanzhong.Length; i++) {
			xuanzhong[i].SetActive (false);
		}
		StageIcon.color = Color.white;
		biao.color = Color.white;
		Zhuxianname.color = white;
		// A chapter beyond the newest unlocked one gets no highlight and no lock refresh. Reward
		// entries in that case just hide their lock, timer and claimed widgets.
		if (Sac.chaper > FrameWork.Singleton<StageManager>.Instance.GetNewestChapterUnLocked()) {
			if (IsRewardModel) {
				suo.gameObject.SetActive (false);
				Timetext.transform.parent.gameObject.SetActive (false);
				Really.gameObject.SetActive (false);
			}
		} else {
			RefashLock ();
			RefashUI ();
		}
	}

	public void RewardClicked(){
		FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect (UIAudioDefs.UI_Click);
		// A finished reward entry only plays the click sound.
		if (Rm._rewardmode == RewardState.Over) {
			return;
		}
		EventDispatcher.SendEvent ("StageMSChangeCtrl_RefashRaycast", this);
		EventDispatcher.SendEvent ("DaliyTaskModelCtrl_CloseClick");
	}
	public void RefashUI(){
		if (IsClicked) {
			_bg.material = null;
			gameObject.transform.localScale = new Vector3 (1,1,1);
			for (int i = 0; i < xuanzhong.Length; i++) {
				xuanzhong[i].SetActive (true);
			}
			StageIcon.color = yellow;
			biao.color = yellow;
			Zhuxianname.color = yellow;
			// Mode 2 is highlighted in red instead of yellow, and on more widgets.
			if (num == 2) {
				StageIcon.color = red;
				biao.color = red;
				dian.color = red;
				sanjiao.color = red;
				bian.color = red;
			}
			_Icon.color = IconWhite;
		} else {
			_Icon.color = IconBlack;
			_bg.material = material;
		}
		// biao stays red for mode 2 even when the entry is not selected.
		if (num == 2) {
			biao.color = red;
		}
		// The countdown only runs while the parent is active and the reward is in Timer state.
		// Stopping first keeps a single running instance. Both calls use the string form because
		// StopCoroutine by name only stops coroutines that were started by name.
		if(IsRewardModel&&transform.parent.gameObject.activeSelf){
			if(Rm._rewardmode == RewardState.Timer){
				StopCoroutine ("TimeCtrl");
				StartCoroutine ("TimeCtrl");
			}
		}
	}
	float time;
	bool IsReafashTime;
	/// <summary>
	/// Counts the reward timer down once per frame and renders it. At zero it refreshes the reward
	/// level, reinitialises Rm, redraws the lock state and ends.
	/// </summary>
	IEnumerator TimeCtrl(){
		// The start value is read only on the first run after OnEnable, so a restart from RefashUI
		// continues from the remaining time.
		if(IsReafashTime){
			time = Rm.Timer;
			IsReafashTime = false;
		}
		while (true) {
			yield return new WaitForEndOfFrame();
			time -= Time.deltaTime;
			// Convert.ToInt32 rounds to the nearest whole second, so 59.6 seconds becomes 60 and
			// is formatted as 01: 00.
			TimeSpan ts = new TimeSpan (0, 0, Convert.ToInt32 (time));
			string timeValue = string.Empty;
			// Each part is zero-padded to two digits. For example, 3725 seconds gives 01: 02: 05,
			// 125 gives 02: 05 and 9 gives 00:09.
			if (ts.Hours > 0) {
				string hou = ts.Hours.ToString().Length==1 ? "0"+ts.Hours : ts.Hours.ToString();
				string min = ts.Minutes.ToString().Length==1 ? "0"+ts.Minutes : ts.Minutes.ToString();
				string sec = ts.Seconds.ToString().Length==1 ? "0"+ts.Seconds : ts.Seconds.ToString();
				timeValue = hou+": "+min+": "+sec;
			}	
			if ((ts.Hours == 0) && (ts.Minutes > 0)) {
				string min = ts.Minutes.ToString().Length==1 ? "0"+ts.Minutes : ts.Minutes.ToString();
				string sec = ts.Seconds.ToString().Length==1 ? "0"+ts.Seconds : ts.Seconds.ToString();
				timeValue = min+": "+sec;
			}	
			if ((ts.Hours == 0) && (ts.Minutes == 0)) {
				string sec = ts.Seconds.ToString().Length == 1 ? "0" + ts.Seconds : ts.Seconds.ToString();
				timeValue = "00:"+sec;	
			}
			Timetext.text = timeValue;
			if(time <= 0){
				time = 0;
				Timetext.text = string.Empty;
				Rm.RefreshRewardLevel(false);
				Rm.Init();
				RefashLock ();
				break;
			}
		}
		StopCoroutine ("TimeCtrl");
	}
	/// <summary>
	/// reload lock
	/// </summary>
	public void RefashLock(){
		// Reward entries map each RewardState to the widgets shown: Unlock shows the lock, Ready
		// the claimed marker, Timer the countdown, and Over nothing. The button is clickable only
		// in Ready and Over.
		if(IsRewardModel){
			switch (Rm._rewardmode) {
			case RewardState.Unlock:
				suo.gameObject.SetActive (true);
				Timetext.transform.parent.gameObject.SetActive (false);
				Really.gameObject.SetActive (false);
				this.transform.GetComponent<Button> ().interactable = false;
				break;
			case RewardState.Ready:
				suo.gameObject.SetActive (false);
				Timetext.transform.parent.gameObject.SetActive (false);
				Really.gameObject.SetActive (true);
				this.transform.GetComponent<Button> ().interactable = true;
				break;
			case RewardState.Timer:
				suo.gameObject.SetActive (false);
				Timetext.transform.parent.gameObject.SetActive (true);
				Really.gameObject.SetActive (false);
				this.transform.GetComponent<Button> ().interactable = false;
				break;
			case RewardState.Over:
				suo.gameObject.SetActive (false);
				Timetext.transform.parent.gameObject.SetActive (false);
				Really.gameObject.SetActive (false);
				this.transform.GetComponent<Button> ().interactable = true;
				break;
			}
		}
		if (suo != null) {
			if (IsBlackList) {
			   // IsBlackList entries unlock once the stage level whose id is the value of
			   // StaticValue row 24 has been won.
			   if(FrameWork.Singleton<StageManager>.Instance.IsStageLevelWin((int)DAO<StaticValue>.GetById(24).value)){
					suo.gameObject.SetActive(false);
					this.transform.GetComponent<Button> ().interactable = true;
				}else{
					suo.gameObject.SetActive(true);
					this.transform.GetComponent<Button> ().interactable = false;
				}
			}
			// A visible lock forces the plain white icon colours, overriding any highlight set in
			// RefashUI.
			if(suo.gameObject.activeSelf){
				StageIcon.color = white;
				biao.color = white; 
			}
		}
		RefashJD ();
		RefashProgress ();
	}
	public void OnPointerDown (PointerEventData eventData)
	{
		Sac.IsMouseUp = false;
		Sac.IsDown = true;
	}
	/// <summary>
	/// UI动画
	/// </summary>
	public void Icon(Transform tran){
		// Pulses between scale 1.2 and 1 forever; the repeat always targets the transform that
		// was passed in.
		tran.DOScale (1.2f, 1f).OnComplete (()=>{
			tran.DOScale(1f,1f).OnComplete (()=>{
				Icon(tran);
			});
		});
	}
	/// <summary>
	/// 动画关闭
	/// </summary>
	public void Kill(Transform tran){
		// Kills the tweens without completing them, so the OnComplete chain in Icon never fires
		// again and the pulse stops. The scale is then reset by hand.
		tran.DOKill (false);
		tran.localScale = Vector3.one;
	}
	public Transform[] JD;
	/// <summary>
	/// 刷新进度
	/// </summary>
	public void RefashJD(){
		// Shows the first N children of each JD container, where N is the blacklist count for the
		// parent's chapter. For example, N = 2 with four children leaves two visible.
		if (IsBlackList) {
			int a = 0;
			a = transform.parent.GetComponent<StageMSChangeCtrl> ().chaper;
			if(JD != null){
				int jd = FrameWork.Singleton<StageManager>.Instance.GetBlackByChaper(a);
				for (int i = 0; i < JD.Length; i++) {
					for (int j = 0; j < JD [i].childCount; j++) {
						if (j < jd) {
							JD [i].GetChild (j).gameObject.SetActive (true);
						} else {
							JD [i].GetChild (j).gameObject.SetActive (false);
						}
					}
				}
			}
		}
	}
	public RectTransform Progress,Progressbg;
	/// <summary>
	/// 刷新进度
	/// </summary>
	public void RefashProgress(){
		// Only the entry with num 0 fills the bar, using the last unlocked stage number divided by
		// the chapter's stage count.
		if (IsMaster) {
			int a = transform.parent.GetComponent<StageMSChangeCtrl> ().chaper;
			StageLevel st = FrameWork.Singleton<StageManager>.Instance.GetLastUnLockedStageLevelOfChapter(a, ChapterType.Normal);
			float wcValue = st.stage_no;
			float zzdValue = FrameWork.Singleton<StageManager>.Instance.GetMaxStageNumOfChapter(a);
			float value = (float)(wcValue / zzdValue);
			if (Progress != null) {
				// Ratio 1 gives an offset of 0, ratio 0.5 gives -102, and ratio 0 gives -204.
				Progress.sizeDelta = new Vector2 (value*204-204,Progress.sizeDelta.y);
			}
		}
	}
	public void ClickLibao(){
		FrameWork.Singleton<PushgitManager>.Instance.PopCalcLibao ();
	}
	/// <summary>
	/// Handler for MSClicked_CloseClick. It restores the dimmed, unselected look and re-enables the
	/// button whatever the lock state.
	/// </summary>
	object[] CloseClick(bool b,params object[] obj){
		gameObject.transform.localScale = new Vector3 (0.7f, 0.7f, 0.7f);
		for (int i = 0; i < xuanzhong.Length; i++) {
			xuanzhong [i].SetActive (false);
		}
		_Icon.color = IconBlack;
		_bg.material = material;
		GetComponent<Button> ().interactable = true;
		return null;
	}
}
