/*
 * Prepares level 100203 with no overlay and no button handling. After base.Start it rebuilds the
 * player's skills from TutorialUpSkill, hides one SkillUIItem under P1 and hides P2. It also
 * builds the skill items from the new list before emptying that list. The phase then only waits
 * for the game's win or lose event. That handler unsubscribes, saves TutorialBulletWind as the
 * next phase, notifies the SDK manager and closes.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using FrameWork;
using Outset;

public class TutorialBulletFull3rd : TutorialPhaseBase
{
   private TutorialExcute tutorialExcute;
   
   private GameObject _uiRoot;

   private TutorialEvent te;
   
   private AIPlayerBase player;

   private PVEGameEvents.GameEventHandler GameEventFuction;
   
   public override void Start (GameObject prefab,TutorialManager manager)
   {
	// Only level 100203 continues; the other levels return before base.Start.
	if (SectionManager.Instance.CurLevelId != 100203 && SectionManager.Instance.CurLevelId != 100203 && SectionManager.Instance.CurLevelId != 100203)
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
	// GetComponentInChildren yields only the first active match, so at most one item is hidden,
	// and none when nothing is found.
	SkillUIItem item = PVEUIManager.Instance.control.P1.GetComponentInChildren<SkillUIItem> ();
	if (item != null)
	{
		item.gameObject.SetActive (false);
	}
	
	PVEUIManager.Instance.InitItems (player.AcOwner.ConfigData.skills);

	GameEventFuction = new PVEGameEvents.GameEventHandler (OnGameEnd);
	
	// InitItems has already used this list, so clearing it now empties the config without removing
	// the items just built.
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
   /// Win and loss take the same path, unsubscribing the stored delegate before saving and closing.
   /// </summary>
   public void OnGameEnd (PVEGameEvents.GameEventSender sender, PVEGameEvents.GameEventArgs args)
   {
	

	FrameWork.Singleton<PVEGameEvents>.Instance.OnGameWin -= GameEventFuction;
	FrameWork.Singleton<PVEGameEvents>.Instance.OnGameLose -= GameEventFuction;
	TutorialManager.UIInstance.TutorialSave (TutorialPhase.TutorialBulletWind,0,false);
	GlobalMiscData.TutorialPhase = TutorialPhase.TutorialBulletWind;
	SDK.SniperSDKMgr.GetInstance().UmengManager.Tutorials();
        Close ();
   }
}
