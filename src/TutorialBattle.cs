/*
 * Runs a tutorial phase over the menu pages. Start spawns the TutorialBattle overlay under the
 * page manager's tutorial UI root and gives every button on the first PageBase under mainUIRoot a
 * TutorialEvent component. It then shows the mask for the manager's step and listens for
 * TutorialButtonEvent through EventDispatcher. The phase ends in one of two ways: that event
 * fires, or OnChangePage reports a switch to SurvivalModePage. Either way it closes, unregisters
 * the handler and leaves GlobalMiscData.TutorialPhase at TutorialSkillSecond.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using FrameWork;
using Outset;

public class TutorialBattle : TutorialPhaseBase
{
   private TutorialExcute tutorialExcute;
   
   private Transform _uiRoot;
   
   private TutorialEvent te;
   
   private PageBase pb;

   public override void Start (GameObject prefab,TutorialManager manager)
   {
	base.Start (prefab,manager);
	Singleton<PageManager>.Instance.tutorial = this;
	GameObject tutorialGo = Object.Instantiate (ResManager.GetInstance ().Load ("Prefabs/Tutorial/TutorialBattle", false)) as GameObject;

	
	_uiRoot = Singleton<PageManager>.Instance.TuorialUIRoot;
	tutorialGo.transform.SetParent (_uiRoot.GetComponent<RectTransform> (), false);
	
	// Unity UI draws later siblings on top, so moving the overlay last keeps it above the rest of
	// the tutorial root.
	tutorialGo.transform.SetAsLastSibling ();

	if (_uiRoot == null) {
		return;
	}

	
	pb = Singleton<PageManager>.Instance.mainUIRoot.GetComponentInChildren<PageBase> ();


	// Only buttons that lack a TutorialEvent get one, so running Start again does not stack
	// duplicate components.
	Button[] buttons = pb.GetComponentsInChildren<Button> ();
	for (int i = 0; i < buttons.Length; i++) {
		te = buttons [i].gameObject.GetComponent<TutorialEvent> ();
		if (te == null) {
			buttons [i].gameObject.AddComponent<TutorialEvent> ();
		}
	}

	tutorialExcute = tutorialGo.GetComponent<TutorialExcute> ();
	step = manager.step;
	


	// On SurvivalModePage the mask is one step ahead of the saved step; for example, manager.step
	// 2 shows mask 3.
	if(Singleton<PageManager>.Instance.GetCurPageName()=="SurvivalModePage")
	{
		step++;
	}
	tutorialExcute.ShowMask (step);
	RegEvent ();
	GlobalMiscData.TutorialPhase = TutorialPhase.TutorialSkillSecond;
   }

   private void RegEvent()
   {
	EventDispatcher.RegEvent (TutorialEventType.TutorialButtonEvent.ToString(), new EventDispatcher.OnEvent (TutorialFunc));
   }

   private void UnRegEvent()
   {
	EventDispatcher.UnRegEvent (TutorialEventType.TutorialButtonEvent.ToString(), new EventDispatcher.OnEvent (TutorialFunc));
   }

   /// <summary>
   /// Handles the tutorial button event by closing and unregistering, whichever step is showing;
   /// the phase is set to TutorialSkillSecond again.
   /// </summary>
   private object[] TutorialFunc(bool hasCallBack,object[] options)
   {
	Close ();
	GlobalMiscData.TutorialPhase = TutorialPhase.TutorialSkillSecond;
	UnRegEvent ();
	return null;
   }

	   
	/// <summary>
	/// Only a switch to SurvivalModePage matters here. The step advances and that mask is shown and
	/// raised above its siblings when the overlay exists, and then the phase closes and stops
	/// listening; other pages only replace the stored page.
	/// </summary>
	public override void OnChangePage(PageBase page)
	{
		pb = page;
		if(Singleton<PageManager>.Instance.GetCurPageName()=="SurvivalModePage")
		{
			step++;
		if (tutorialExcute != null) {
			tutorialExcute.ShowMask (step);

			tutorialExcute.transform.SetAsLastSibling();
		}

		GlobalMiscData.TutorialPhase = TutorialPhase.TutorialSkillSecond;
			Close ();
			UnRegEvent ();
		}
	}


}
