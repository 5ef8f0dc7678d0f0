/*
 * Sets up level 100403, the last step in the shown chain of phases, with no overlay or button
 * events. Start swaps the player's skills for TutorialUpSkill(1, 1), hides one SkillUIItem under
 * P1 and P2, builds the skill items, then empties the config list. A win or a loss unsubscribes,
 * saves End as the tutorial phase, notifies the SDK manager and closes.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using FrameWork;
using Outset;

public class TutorialBulletWind3rd : TutorialPhaseBase
{
   private TutorialExcute tutorialExcute;
   
   private GameObject _uiRoot;

   private TutorialEvent te;
   private AIPlayerBase player;
   private PVEGameEvents.GameEventHandler GameEventFuction;
	
	
   
   public override void Start (GameObject prefab,TutorialManager manager)
   {
	
	// Any other level returns before base.Start.
	if (SectionManager.Instance.CurLevelId != 100403)
		return;
	
	base.Start (prefab,manager);
	_uiRoot = GameObject.Find ("BattleUI");
	if (_uiRoot == null) {
		return;
	}
	player = Outset.ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase;
	player.AcOwner.SkillMap.Clear ();
	player.AcOwner.ConfigData.skills.Clear ();
	PVEUIManager.Instance.control.ClearSkillMap ();
	player.AcOwner.TutorialUpSkill (1, 1);
	// Only the first active SkillUIItem found is hidden; the null check covers P1 having none.
	SkillUIItem item = PVEUIManager.Instance.control.P1.GetComponentInChildren<SkillUIItem> ();
	if (item != null)
	{
		item.gameObject.SetActive (false);
	}
	PVEUIManager.Instance.InitItems (player.AcOwner.ConfigData.skills);

	GameEventFuction = new PVEGameEvents.GameEventHandler (OnGameEnd);

		
	player.AcOwner.ConfigData.skills.Clear();	
	PVEUIManager.Instance.control.P2.gameObject.SetActive (false);
	RegEvent ();
   }

   private void RegEvent ()
	{
		FrameWork.Singleton<PVEGameEvents>.Instance.OnGameWin += GameEventFuction;
		FrameWork.Singleton<PVEGameEvents>.Instance.OnGameLose += GameEventFuction;
   }
   
   /// <summary>
   /// Both outcomes save End, so no later tutorial phase is queued from here.
   /// </summary>
   public void OnGameEnd (PVEGameEvents.GameEventSender sender, PVEGameEvents.GameEventArgs args)
   {
	
	FrameWork.Singleton<PVEGameEvents>.Instance.OnGameWin -= GameEventFuction;
	FrameWork.Singleton<PVEGameEvents>.Instance.OnGameLose -= GameEventFuction;
	TutorialManager.UIInstance.TutorialSave (TutorialPhase.End,0,false);
	GlobalMiscData.TutorialPhase = TutorialPhase.End;
	SDK.SniperSDKMgr.GetInstance().UmengManager.Tutorials();
	Close ();
   }
}
