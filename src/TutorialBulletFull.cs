/*
 * Drives a scripted battle tutorial on level 100201. Start lays the TutorialBulletFull overlay
 * over BattleUI, hides the pause button, P1, P2 and the SkillUIItems under P1. It rebuilds the
 * player's skills from TutorialUpSkill alone and adds tutorial event components to Fire,
 * SniperSlider and btn_bt. Each TutorialButtonEvent runs TutorialFunc for the current step and
 * then increments it; in the process P1 is lifted into a mask step and later returned to its saved
 * parent. A win or a loss hides the mask, saves TutorialBulletFullSc as the next phase, notifies
 * the SDK manager and closes.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using FrameWork;
using Outset;

public class TutorialBulletFull : TutorialPhaseBase
{
   private TutorialExcute tutorialExcute;
   
   private GameObject _uiRoot;

   private TutorialEvent te;
   private AIPlayerBase player;

   private  Transform p1Parent, p2Parent, AimParent;

   private PVEGameEvents.GameEventHandler GameEventFuction;
   
   public override void Start (GameObject prefab,TutorialManager manager)
   {
	// Only level 100201 continues past this check.
	if (SectionManager.Instance.CurLevelId != 100201 && SectionManager.Instance.CurLevelId != 100201 && SectionManager.Instance.CurLevelId != 100201)
		return;
	
	base.Start (prefab,manager);
	Singleton<PageManager>.Instance.tutorial = this;
	GameObject tutorialGo = Object.Instantiate (ResManager.GetInstance ().Load ("Prefabs/Tutorial/TutorialBulletFull", false)) as GameObject;

	
	_uiRoot = GameObject.Find ("BattleUI");
	// Without a BattleUI object the phase stops after base.Start and registers no handlers.
	if (_uiRoot == null) {
		return;
	}
	tutorialGo.transform.SetParent (_uiRoot.GetComponent<RectTransform> (), false);
	
	tutorialGo.transform.SetAsLastSibling ();

	



	tutorialExcute = tutorialGo.GetComponent<TutorialExcute> ();

	PVEUIManager.Instance.control.Pause.gameObject.SetActive (false);

	player = Outset.ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase;
		
	SkillUIItem[] b = PVEUIManager.Instance.control.P1.GetComponentsInChildren<SkillUIItem> ();
	for (int i = 0; i < b.Length; i++)
	{
		b [i].gameObject.AddComponent<TutorialEvent> ();
		b [i].gameObject.SetActive (false);
	}
	// Every skill source is cleared before TutorialUpSkill(1, 1), so InitItems builds the skill
	// items from the tutorial skill list alone.
	player.AcOwner.SkillMap.Clear ();
	player.AcOwner.ConfigData.skills.Clear ();
	PVEUIManager.Instance.control.ClearSkillMap ();
	player.AcOwner.TutorialUpSkill (1, 1);
	PVEUIManager.Instance.InitItems (player.AcOwner.ConfigData.skills);

	PVEUIManager.Instance.control.Fire.gameObject.AddComponent<TutorialEvent> ();
	PVEUIManager.Instance.control.SniperSlider.gameObject.AddComponent<TutorialEvent> ();
	// Saved so that step 2 can put P1 back after step 1 reparents it under a mask step.
	p1Parent = PVEUIManager.Instance.control.P1.transform.parent;
	PVEUIManager.Instance.control.P2.gameObject.SetActive (false);
	AimParent = PVEUIManager.Instance.crosshairMng.CS.duCtrl.Dian.transform.parent;
	
	PVEUIManager.Instance.control.P1.SetActive (false);
	PVEUIManager.Instance.control.Skills.GetComponent<LayoutGroup> ().enabled = false;
	PVEUIManager.Instance.control.btn_bt.gameObject.AddComponent<TutorialEventBt> ();

	// The delegate is kept in a field so that the same instance can be removed with -= in
	// OnGameEnd.
	GameEventFuction = new PVEGameEvents.GameEventHandler (OnGameEnd);
	RegEvent ();
   }

   private void RegEvent ()
	{
		FrameWork.Singleton<PVEGameEvents>.Instance.OnGameWin += GameEventFuction;
		FrameWork.Singleton<PVEGameEvents>.Instance.OnGameLose += GameEventFuction;
		EventDispatcher.RegEvent (TutorialEventType.TutorialButtonEvent.ToString(), new EventDispatcher.OnEvent (TutorialFunc));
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
   /// Win and loss share this handler, so both lead to the same saved next phase.
   /// </summary>
   public void OnGameEnd (PVEGameEvents.GameEventSender sender, PVEGameEvents.GameEventArgs args)
   {
	tutorialExcute.HideMask ();
	FrameWork.Singleton<PVEGameEvents>.Instance.OnGameWin -= GameEventFuction;
	FrameWork.Singleton<PVEGameEvents>.Instance.OnGameLose -= GameEventFuction;
	TutorialManager.UIInstance.TutorialSave (TutorialPhase.TutorialBulletFullSc,0,false);
	GlobalMiscData.TutorialPhase = TutorialPhase.TutorialBulletFullSc;
	SDK.SniperSDKMgr.GetInstance().UmengManager.Tutorials();
        Close ();
   }
   
   
   
   
   /// <summary>
   /// The switch reads step before incrementing it, so an event at step 0 shows mask 0, and events
   /// past step 3 only advance the counter.
   /// </summary>
   private object[] TutorialFunc(bool hasCallBack,object[] options)
   {
	
	switch (step) {
	case 0:
		tutorialExcute.ShowMask (step);
		break;
	case 1:
		PVEUIManager.Instance.control.P1.gameObject.SetActive (true);
		
		// worldPositionStays is true, so P1 keeps its on-screen position while it moves under
		// TutorialStep[1].
		PVEUIManager.Instance.control.P1.transform.SetParent (tutorialExcute.TutorialStep [step].transform, true);
		PVEUIManager.Instance.control.P1.GetComponentInChildren<Button> ().gameObject.AddComponent<TutorialEvent> ();
		tutorialExcute.ShowMask (step);
		// jiantou[0] is placed at P1's new local position plus (-35, 280); for P1 at (100, -400)
		// that gives (65, -120).
		tutorialExcute.jiantou [0].GetComponent<RectTransform> ().localPosition = PVEUIManager.Instance.control.P1.transform.localPosition + new Vector3 (-35f, 280f, 0);

		PVEUIManager.Instance.control.SniperSlider.enabled = true;
		// Drops every onValueChanged listener and disables the slider's TutorialEvent, so moving
		// the slider no longer runs its previous listeners.
		PVEUIManager.Instance.control.SniperSlider.onValueChanged.RemoveAllListeners ();
		PVEUIManager.Instance.control.SniperSlider.GetComponent<TutorialEvent> ().enabled = false;
		break;
	case 2:
		tutorialExcute.ShowMask (step);
		PVEUIManager.Instance.control.P1.transform.SetParent (p1Parent, true);
		PVEUIManager.Instance.control.ShowTouchlayer ();
		// The skill config is emptied after the UI items were already built from it in Start.
		player.AcOwner.ConfigData.skills.Clear();
		break;
		
	case 3:
		tutorialExcute.HideMask ();
		break;
	}
	step++;
	return null;
   }
}
