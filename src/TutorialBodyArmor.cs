/*
 * Runs a one-click tutorial phase that applies only on level 200105. On entry it saves
 * TutorialBulletFull as the tutorial phase and also sets it in GlobalMiscData, before any input.
 * It then listens for TutorialButtonEvent and places the TutorialBodyArmor overlay on top of the
 * BattleUI object. TutorialFunc hides the mask and closes when the counter reaches 1. Close and
 * OnDestroy both unregister the handler before calling the base versions.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using FrameWork;
using Outset;

public class TutorialBodyArmor : TutorialPhaseBase
{
   private TutorialExcute tutorialExcute;
   
   private GameObject _uiRoot;

   private AIPlayerBase player;
   

   
   public override void Start (GameObject prefab,TutorialManager manager)
   {
	// Other levels return before base.Start, so nothing is spawned, saved or registered.
	if (SectionManager.Instance.CurLevelId != 200105)
		return;
	
	base.Start (prefab,manager);
	// Progress is recorded as soon as the phase starts, not when the player finishes it.
	TutorialManager.UIInstance.TutorialSave (TutorialPhase.TutorialBulletFull,0,false);
	GlobalMiscData.TutorialPhase = TutorialPhase.TutorialBulletFull;
	Singleton<PageManager>.Instance.tutorial = this;
	RegEvent ();
	
	GameObject tutorialGo = Object.Instantiate (ResManager.GetInstance ().Load ("Prefabs/Tutorial/TutorialBodyArmor", false)) as GameObject;

	
	_uiRoot = GameObject.Find ("BattleUI");
	tutorialGo.transform.SetParent (_uiRoot.GetComponent<RectTransform> (), false);
	
	tutorialGo.transform.SetAsLastSibling ();

	if (_uiRoot == null) {
		return;
	}

	tutorialExcute = tutorialGo.GetComponent<TutorialExcute> ();

	player = Outset.ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase;

   }


   
   private void RegEvent ()
	{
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

   public override void Close ()
	{
	UnRegEvent ();
	base.Close ();
   }

   /// <summary>
   /// The counter increments before the switch. The event that moves step to 1 hides the mask and
   /// closes; events that give any other value only advance the counter.
   /// </summary>
   private object[] TutorialFunc(bool hasCallBack,object[] options)
   {
	step++;
	
	switch (step) {
	case 1:		
		tutorialExcute.HideMask ();
		Close ();
		break;
	}
	
	return null;
   }
}
