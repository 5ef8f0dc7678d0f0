/*
 * Drives a scripted battle tutorial on level 100401 with the TutorialWind overlay placed over
 * BattleUI. Start hides the pause button, P1, P2 and P1's SkillUIItems, and replaces the player's
 * skills with TutorialUpSkill(1, 1). It then adds tutorial event components to Fire, SniperSlider
 * and btn_bt. TutorialButtonEvents walk step 0 to 3 through TutorialFunc, which lifts P1 into mask
 * step 1 and returns it at step 2. The game's win or lose event hides the mask, saves
 * TutorialBulletWindSc as the next phase, notifies the SDK manager and closes.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using FrameWork;
using Outset;

public class TutorialBulletWind : TutorialPhaseBase
{
   private TutorialExcute tutorialExcute;
   
   private GameObject _uiRoot;

   private TutorialEvent te;
   private AIPlayerBase player;

   private Transform p1Parent, p2Parent, AimParent;

   private PVEGameEvents.GameEventHandler GameEventFuction;

   public override void Start (GameObject prefab,TutorialManager manager)
   {
	// Other levels return before base.Start, leaving no overlay or handlers.
	if (SectionManager.Instance.CurLevelId != 100401)
		return;
	
        base.Start (prefab,manager);
	
	Singleton<PageManager>.Instance.tutorial = this;
	GameObject tutorialGo = Object.Instantiate (ResManager.GetInstance ().Load ("Prefabs/Tutorial/TutorialWind", false)) as GameObject;

	
	_uiRoot = GameObject.Find ("BattleUI");
	// The overlay is parented only when BattleUI exists; otherwise Start ends with nothing
	// registered.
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
	// The order matters: the skill map, the config list and the UI skill map are emptied, then
	// TutorialUpSkill adds to the list, and InitItems builds from the refreshed list.
	player.AcOwner.SkillMap.Clear ();
	player.AcOwner.ConfigData.skills.Clear ();
	PVEUIManager.Instance.control.ClearSkillMap ();
	player.AcOwner.TutorialUpSkill (1, 1);
	PVEUIManager.Instance.InitItems (player.AcOwner.ConfigData.skills);

	PVEUIManager.Instance.control.Fire.gameObject.AddComponent<TutorialEvent> ();
	PVEUIManager.Instance.control.SniperSlider.gameObject.AddComponent<TutorialEvent> ();
	// The parent is remembered so that step 2 can return P1 from TutorialStep[1] to its own place
	// in the layout.
	p1Parent = PVEUIManager.Instance.control.P1.transform.parent;
	PVEUIManager.Instance.control.P2.gameObject.SetActive (false);
	AimParent = PVEUIManager.Instance.crosshairMng.CS.duCtrl.Dian.transform.parent;
	
	PVEUIManager.Instance.control.P1.SetActive (false);
	// The LayoutGroup is disabled so it does not rearrange children while P1 is moved out of and
	// back into the hierarchy.
	PVEUIManager.Instance.control.Skills.GetComponent<LayoutGroup> ().enabled = false;
	PVEUIManager.Instance.control.btn_bt.gameObject.AddComponent<TutorialEventBt> ();

	// The handler is held in a field so that the -= in OnGameEnd removes the same delegate that
	// was added.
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
   /// One handler serves both outcomes, so a win or a loss advances the saved tutorial to
   /// TutorialBulletWindSc.
   /// </summary>
   public void OnGameEnd (PVEGameEvents.GameEventSender sender, PVEGameEvents.GameEventArgs args)
   {
	tutorialExcute.HideMask ();
	FrameWork.Singleton<PVEGameEvents>.Instance.OnGameWin -= GameEventFuction;
	FrameWork.Singleton<PVEGameEvents>.Instance.OnGameLose -= GameEventFuction;
	TutorialManager.UIInstance.TutorialSave (TutorialPhase.TutorialBulletWindSc,0,false);
	GlobalMiscData.TutorialPhase = TutorialPhase.TutorialBulletWindSc;
	SDK.SniperSDKMgr.GetInstance().UmengManager.Tutorials();
	Close ();
   }

   /// <summary>
   /// Acts on the current step and then increments it, so consecutive events run cases 0, 1, 2 and
   /// 3 in order, and further events change nothing visible.
   /// </summary>
   private object[] TutorialFunc(bool hasCallBack,object[] options)
   {
	
	switch (step) {
	case 0:
		tutorialExcute.ShowMask (step);
		break;
	case 1:
		PVEUIManager.Instance.control.P1.gameObject.SetActive (true);
		
		// worldPositionStays is true, so P1 stays where it was on screen inside the step 1 mask.
		PVEUIManager.Instance.control.P1.transform.SetParent (tutorialExcute.TutorialStep [step].transform, true);
		PVEUIManager.Instance.control.P1.GetComponentInChildren<Button> ().gameObject.AddComponent<TutorialEvent> ();
		tutorialExcute.ShowMask (step);
		// For P1 at local (200, -350), jiantou[0] goes to (165, -70).
		tutorialExcute.jiantou [0].GetComponent<RectTransform> ().localPosition = PVEUIManager.Instance.control.P1.transform.localPosition + new Vector3 (-35f, 280f, 0);
		PVEUIManager.Instance.control.SniperSlider.enabled = true;
		// Clearing the listeners and disabling the slider's TutorialEvent leaves the slider
		// enabled but without its previous callbacks.
		PVEUIManager.Instance.control.SniperSlider.onValueChanged.RemoveAllListeners ();
		PVEUIManager.Instance.control.SniperSlider.GetComponent<TutorialEvent> ().enabled = false;
		break;
	case 2:
		tutorialExcute.ShowMask (step);
		PVEUIManager.Instance.control.P1.transform.SetParent (p1Parent, true);
		PVEUIManager.Instance.control.ShowTouchlayer ();
		// Empties the config list only; the skill items built in Start stay in place.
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
