/*
 * Runs a two-click battle tutorial on level 100202 with a 30-second timeout. Start lays the
 * TutorialBulletFullSc overlay over BattleUI, hides the pause button, P1, P2 and P1's
 * SkillUIItems, and rebuilds the player's skills from TutorialUpSkill. It then adds tutorial event
 * components to SniperSlider, btn_bt and Fire. At step 0 a TutorialButtonEvent reveals P1, shows
 * mask 0, sets the phase to End and starts a timer that Update checks. The mask hides on the next
 * event or after 30 unscaled seconds. A win or a loss saves TutorialBulletFull3rd as the next
 * phase and closes.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using FrameWork;
using Outset;

public class TutorialBulletFullSc : TutorialPhaseBase
{
   private TutorialExcute tutorialExcute;
   
   private GameObject _uiRoot;

   private TutorialEvent te;
   
   private AIPlayerBase player;

   private PVEGameEvents.GameEventHandler GameEventFuction;
   /// <summary>
   /// Unscaled time at which step 0 ran; it stays 0 until then.
   /// </summary>
   private  float StartTime;
   /// <summary>
   /// True while the timeout is armed; it is cleared once Update hides the mask, so that happens
   /// only once.
   /// </summary>
   private  bool istime;
   public override void Start (GameObject prefab,TutorialManager manager)
   {
	// Only level 100202 continues past this check.
	if (SectionManager.Instance.CurLevelId != 100202 && SectionManager.Instance.CurLevelId != 100202 && SectionManager.Instance.CurLevelId != 100202)
		return;
	
	base.Start (prefab,manager);
	Singleton<PageManager>.Instance.tutorial = this;
	GameObject tutorialGo = Object.Instantiate (ResManager.GetInstance ().Load ("Prefabs/Tutorial/TutorialBulletFullSc", false)) as GameObject;

	
	_uiRoot = GameObject.Find ("BattleUI");
	tutorialGo.transform.SetParent (_uiRoot.GetComponent<RectTransform> (), false);
	
	tutorialGo.transform.SetAsLastSibling ();

	if (_uiRoot == null) {
		return;
	}

	tutorialExcute = tutorialGo.GetComponent<TutorialExcute> ();

	PVEUIManager.Instance.control.Pause.gameObject.SetActive (false);

	player = Outset.ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase;
		
	SkillUIItem[] b = PVEUIManager.Instance.control.P1.GetComponentsInChildren<SkillUIItem> ();
	for (int i = 0; i < b.Length; i++)
	{
		b [i].gameObject.AddComponent<TutorialEvent> ();
		b [i].gameObject.SetActive (false);
	}
	// All skill sources are cleared before TutorialUpSkill(1, 1), so the rebuilt items come only
	// from the tutorial skill.
	player.AcOwner.SkillMap.Clear ();
	player.AcOwner.ConfigData.skills.Clear ();
	PVEUIManager.Instance.control.ClearSkillMap ();
	player.AcOwner.TutorialUpSkill (1, 1);
	PVEUIManager.Instance.InitItems (player.AcOwner.ConfigData.skills);
	PVEUIManager.Instance.control.SniperSlider.gameObject.AddComponent<TutorialEvent> ();
	PVEUIManager.Instance.control.P2.gameObject.SetActive (false);
	
	PVEUIManager.Instance.control.P1.SetActive (false);
	PVEUIManager.Instance.control.Skills.GetComponent<LayoutGroup> ().enabled = false;
	PVEUIManager.Instance.control.btn_bt.gameObject.AddComponent<TutorialEventBt> ();
	PVEUIManager.Instance.control.Fire.gameObject.AddComponent<TutorialEvent> ();
	GameEventFuction = new PVEGameEvents.GameEventHandler (OnGameEnd);
	RegEvent ();
   }
   private void RegEvent ()
   {
	FrameWork.Singleton<PVEGameEvents>.Instance.OnGameWin += GameEventFuction;
	FrameWork.Singleton<PVEGameEvents>.Instance.OnGameLose += GameEventFuction;
	EventDispatcher.RegEvent (TutorialEventType.TutorialButtonEvent.ToString(), new EventDispatcher.OnEvent (TutorialFunc));
   }
   
   /// <summary>
   /// This overwrites the End value that step 0 put in GlobalMiscData with TutorialBulletFull3rd,
   /// and saves it.
   /// </summary>
   public void OnGameEnd (PVEGameEvents.GameEventSender sender, PVEGameEvents.GameEventArgs args)
   {

	FrameWork.Singleton<PVEGameEvents>.Instance.OnGameWin -= GameEventFuction;
	FrameWork.Singleton<PVEGameEvents>.Instance.OnGameLose -= GameEventFuction;
	TutorialManager.UIInstance.TutorialSave (TutorialPhase.TutorialBulletFull3rd,0,false);
	GlobalMiscData.TutorialPhase = TutorialPhase.TutorialBulletFull3rd;
	SDK.SniperSDKMgr.GetInstance().UmengManager.Tutorials();
	Close ();
   }
   
   
   private void UnRegEvent()
   {
	EventDispatcher.UnRegEvent (TutorialEventType.TutorialButtonEvent.ToString(), new EventDispatcher.OnEvent (TutorialFunc));
   }

   public override void OnDestroy ()
   {
	UnRegEvent ();
	base.OnDestroy ();
   }
   
   /// <summary>
   /// The switch runs on the current step and then increments it, so there is one action per event
   /// for steps 0 and 1; later events only count up.
   /// </summary>
   private object[] TutorialFunc(bool hasCallBack,object[] options)
   {
	
	switch (step) {
	case 0:
		PVEUIManager.Instance.control.P1.SetActive (true);
		
		// A TutorialEvent is added to P1's first button, so pressing it raises the next
		// TutorialButtonEvent.
		PVEUIManager.Instance.control.P1.GetComponentInChildren<Button> ().gameObject.AddComponent<TutorialEvent> ();
		tutorialExcute.ShowMask (step);		
		PVEUIManager.Instance.control.SniperSlider.enabled = true;
		GlobalMiscData.TutorialPhase = TutorialPhase.End;		
		// Unscaled time keeps the timeout running even while Time.timeScale is 0.
		StartTime = Time.unscaledTime;
		istime = true;
		player.AcOwner.ConfigData.skills.Clear();
		break;		
	case 1:
		tutorialExcute.HideMask ();
		break;
	}
	step++;
	return null;
   }

   public override void Update()
   {
	base.Update ();
	
	// All three conditions must hold; for example, if step 0 ran at 12 s unscaled, the mask hides
	// on the first frame after 42 s unless the step 1 event already came.
	if (Time.unscaledTime - StartTime > 30 && istime && step>0) {
		tutorialExcute.HideMask();
		istime = false;
	}
   }
}
