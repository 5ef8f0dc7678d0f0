/*
 * Chapter carousel for stage selection. Enter runs ChepterUpdate, which builds eight ground
 * markers and eight chapter pages on first use. It picks the newest unlocked chapter, or the one
 * chosen on the first run, spaces the pages 1500 apart around it and syncs StageManager's current
 * chapter. A release with the scroll content past ±150 on x, or the pointer leaving, makes
 * ChangeStage step one chapter; ChangeChapterCD, counted down in Update, allows one step per half
 * second. chaper is 1-based: page and marker index chaper - 1 is the shown one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using FrameWork;
using FrameWork.HotUpdate;
using Outset;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class StageAniCtrl : MonoBehaviour, IPointerDownHandler,IPointerUpHandler,IPointerExitHandler,IPointerEnterHandler
{
	public GameObject ComingSoon;
	public List<Transform> trans = new List<Transform>();
	public ScrollRect sr;
	private Vector3 v3_CurObj;
	/// <summary>
	/// Swipe direction: 0 next chapter, 1 previous, 2 none; set back to 2 after each use.
	/// </summary>
	private int IsXia = 2;
	public float MovePos = 1500;
	public float MoveSpeed = 0.25f;
	public int chaper = 1;
	
	public Color hui;
	public Color yellow;
	public List<Image> StageGround = new List<Image>();
	public List<string> ChapterName = new List<string>();
	public Text name;
	public bool IsDrag = true;
	public bool IsMouseUp;
	// Set while a mode button is pressed.
	public bool IsDown;
	
	public Transform GridPrent;
	public GameObject GridObj;
	public Transform ChapterParent;
	public UnityEngine.Object ChapterObj;
	/// <summary>
	/// Seconds left before ChangeStage accepts another call.
	/// </summary>
	private float ChangeChapterCD = 0;
	/// <summary>
	/// 0 until the first ChepterUpdate, which stores the chosen chapter here; later Enter calls
	/// return to that chapter.
	/// </summary>
	private int ChapterNum = 0;
	public Image Leftbtn;
	public Image RightBtn;
	public Material BorW;
	
	public void Enter()
	{
		FrameWork.Singleton<StageManager>.Instance.ChangeCurrentChapter(chaper);
		StartCoroutine(ChepterUpdate());
		
	}
	
	IEnumerator ChepterUpdate()
	{
	
		// These child counts mean the items are not built yet; after eight are added the checks
		// fail, so later Enter calls reuse them. Each item waits for a frame end.
		if(GridPrent.childCount == 2)
		{
			List<Chapter> chapters = DAO<Chapter>.GetAllInfos("Chapter");

			for(int i = 0;i < 8;i ++)
			{
				yield return new WaitForEndOfFrame();
				GameObject obj = Instantiate(GridObj);
				obj.transform.SetParent(GridPrent);
				obj.SetActive(true);
				obj.transform.localScale = Vector3.one;
				obj.transform.localPosition = Vector3.zero;
				StageGround.Add (obj.GetComponent<Image>());
			}
			
		}

		if(ChapterParent.childCount == 1)
		{
			for(int i = 0;i < 8;i ++)
			{
				yield return new WaitForEndOfFrame();
				GameObject obj = Instantiate(ChapterObj) as GameObject;

				obj.transform.SetParent(ChapterParent);
				obj.transform.localPosition = Vector3.zero;
				obj.transform.localScale = Vector3.one;
				obj.GetComponent<RectTransform>().sizeDelta = new Vector2(0,0);
				// Pages get 1-based chapter numbers matching trans index + 1.
				obj.GetComponent<StageMSChangeCtrl>().chaper = i + 1;
				trans.Add(obj.transform);
				
			}
		}
		
		if(ChapterNum == 0)
		{
			chaper = FrameWork.Singleton<StageManager>.Instance.GetNewestChapterUnLocked();
			ChapterNum = chaper;
		}
		else
		{
			chaper = ChapterNum;
		}
		
		v3_CurObj = trans[chaper - 1].position;
		changeStageGround();
		
		for(int i = 0;i < trans.Count;i ++)
		{
			// Pages sit relative to the current one: with chaper 3, page 1 is at x = -3000, page 3
			// at 0, page 4 at 1500.
			trans[i].localPosition = new Vector3(1500*(i+1 - chaper),0 ,0);
		}

		if(this.name != null)
		{
			// Chapters past MaxChapterNum show "???" instead of a localized name.
			if(chaper > FrameWork.Singleton<StageManager>.Instance.MaxChapterNum)
			{
				name.text = "???";
			}
			else
			{
				name.text = this.name.text = Localization.Instance.GetText(ChapterName[chaper - 1]);
			}
		}
		refashbtn();
		CreateTutorial();
		
		FrameWork.Singleton<StageManager>.Instance.ChangeCurrentChapter(chaper);
	}
	
	void CreateTutorial()
	{
		if (GlobalMiscData.TutorialPhase == TutorialPhase.TutorialBlackListMode ||
		    GlobalMiscData.TutorialPhase == TutorialPhase.TutorialReMode ||
		    GlobalMiscData.TutorialPhase == TutorialPhase.TutorialBattle)
		{
			GlobalMiscData.Instance.RefreshTutorialPhaseAtLevelEnd(() =>
			{
				if (GlobalMiscData.TutorialPhase != TutorialPhase.TutorialSkillThird)
				{
					TutorialManager.CreateUITutorial();
				}
			});
		}
	}
	
	public void ValueChange()
	{
		if(!IsMouseUp)
		{
			IsMouseUp = true;
		}
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		IsMouseUp = false;
	}
	
	
	public void OnPointerUp(PointerEventData eventData)
	{
		// Past 150 to the left means next, past 150 to the right means previous. In between IsXia
		// stays 2, and ChangeStage only refreshes the name and buttons, but still starts the
		// cooldown.
		if(sr.content.localPosition.x <= -150)
		{
			IsXia = 0;
		}
		if(sr.content.localPosition.x >= 150)
		{
			IsXia = 1;
		}
		ChangeStage(IsXia);
		IsMouseUp = true;
		IsXia = 2;

	}
	
	public void OnPointerExit(PointerEventData eventData)
	{
		// Leaving the area counts as a release and also ends the ScrollRect's drag.
		OnPointerUp(eventData);
		sr.OnEndDrag(eventData);
	}
	
	
	public void OnPointerEnter(PointerEventData eventData)
	{
	}
	
	
	void Update()
	{
		// sr.enabled follows IsDrag every frame, overriding any change made elsewhere.
		if(IsDrag)
		{
			sr.enabled = true;
		}
		else
		{
			sr.enabled = false;
		}
		
		if(ChangeChapterCD > 0)
		{
			ChangeChapterCD -= Time.deltaTime;
		}
		
	}
	
	public void ChangeStage(int a)
	{
		if(ChangeChapterCD > 0)
		{
			return;
		}
	
		// Every accepted call, even one with direction 2, blocks further changes for half a
		// second.
		ChangeChapterCD = 0.5f;
		
		if(a == 0)
		{
			// Already on the last page: nothing moves, but the cooldown stays set.
			if(chaper >= trans.Count)
			{
				return;
			}
			
			// Elasticity is off while the pages shift and is set back to 0.1 when a 0.25 s DOScale
			// to one completes.
			sr.elasticity = 0;
			
			for(int i = 0;i < trans.Count;i ++)
			{
				Vector3 V3 = new Vector3();
				V3 = trans[i].localPosition;
				// Each page moves left by MovePos with zero duration; the page at index chaper is
				// activated, and its completed move refreshes the ground markers.
				V3.x -= MovePos;
				if(i == chaper)
				{
					trans[chaper].gameObject.SetActive(true);
			
					trans[i].DOLocalMove(V3, 0).OnComplete(() =>
					{
						changeStageGround();
					});
				}
				else
				{
					trans[i].DOLocalMove(V3, 0);
				}
			}

			
			transform.DOScale(Vector3.one, 0.25f).OnComplete(() =>
			{
				sr.elasticity = 0.1F;
			});
			
			chaper ++;
			StageSelect stageSelect = StageSelect.Default;
			stageSelect.cIndex = chaper;
			StageLevel stageLevel = FrameWork.Singleton<StageManager>.Instance.GetLastUnLockedStageLevelOfChapter(stageSelect.cIndex, stageSelect.cType);
			if (stageLevel != null)
			{
				stageSelect.lIndex = stageLevel.stage_no;
			}
			else
			{
				stageSelect.lIndex = 1;
			}
			int stageId = FrameWork.Singleton<StageManager>.Instance.CurrentChapter.ChapterID;
			FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.UI_Slide);
			
		}
		else if(a == 1)
		{
			// Already on chapter 1: nothing moves, but the cooldown stays set.
			if(chaper == 1)
			{
				return;
			}
		
			// After this decrement the new current page has index chaper - 1, which the loop
			// activates.
			chaper --;
			
			sr.elasticity = 0;	
			
			for(int i = 0;i < trans.Count;i ++)
			{
				Vector3 V3 = new Vector3();
				V3 = trans[i].localPosition;
				V3.x += MovePos;
				if(i == chaper)
				{
					trans[chaper-1].gameObject.SetActive(true);
		
					trans[i].DOLocalMove(V3, 0).OnComplete(() =>
					{
						changeStageGround();
					});
				}
				else
				{
					trans[i].DOLocalMove(V3, 0);
				}
			}
			transform.DOScale(Vector3.one, 0.25f).OnComplete(() =>
			{
				sr.elasticity = 0.1F;
			});
			
			StageSelect stageSelect = StageSelect.Default;
			stageSelect.cIndex = chaper;
			StageLevel stageLevel = FrameWork.Singleton<StageManager>.Instance.GetLastUnLockedStageLevelOfChapter(stageSelect.cIndex, stageSelect.cType);
			if (stageLevel != null)
			{
				stageSelect.lIndex = stageLevel.stage_no;
			}
			else
			{
				stageSelect.lIndex = 1;
			}
			int stageId = FrameWork.Singleton<StageManager>.Instance.CurrentChapter.ChapterID;
			FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.UI_Slide);
			string tmpKey = "chapter" + chaper;
			StageMSChangeCtrl tmpCtrl;
			// ChapterParent's first child existed before the eight pages, so GetChild(chaper) is
			// chapter chaper's page. Chapters other than 1 whose key, e.g. "chapter3", is not
			// downloaded show the lock and download objects.
			if (!FrameWork.HotUpdate.HUtils.IsDownloaded(tmpKey) && chaper != 1)
			{
				tmpCtrl = ChapterParent.GetChild(chaper).GetComponent<StageMSChangeCtrl>();
				tmpCtrl.UnLock.SetActive(true);
				tmpCtrl.DownLoad.gameObject.SetActive(true);
			}
			else
			{
				tmpCtrl = ChapterParent.GetChild(chaper).GetComponent<StageMSChangeCtrl>();
				tmpCtrl.UnLock.SetActive(false);
				tmpCtrl.DownLoad.gameObject.SetActive(false);
			}

			// When CheckNewChapterUnLocked is true, the download button is hidden whatever the
			// download state.
			if(FrameWork.Singleton<StageManager>.Instance.CheckNewChapterUnLocked(chaper))
			{
				tmpCtrl.DownLoad.gameObject.SetActive(false); 
			}

		}
		
		
		if(this.name != null)
		{
			if(chaper  > FrameWork.Singleton<StageManager>.Instance.MaxChapterNum)
			{
				name.text = "???";
			}
			else
			{
				name.text = this.name.text = Localization.Instance.GetText(ChapterName[chaper - 1]);
			}
		}
		
		refashbtn();
		IsXia = 2;
		
		// Chapter 1's page never shows the lock.
		if(chaper == 1)
		{
			ChapterParent.GetChild(chaper).GetComponent<StageMSChangeCtrl>().UnLock.SetActive(false);
		}
	}
	
	public void changeStageGround()
	{
		// Marker chaper - 1 turns yellow and the rest use hui; afterwards only page chaper - 1
		// stays active.
		for(int i = 0;i < StageGround.Count;i ++)
		{
			if(i == chaper - 1)
			{
				StageGround[i].color = yellow;
			}
			else
			{
				StageGround[i].color = hui;
			}
		}
		
		for(int i = 0;i < trans.Count;i ++)
		{
			trans[i].gameObject.SetActive(false);
		}
		trans[chaper - 1].gameObject.SetActive(true);
		IsXia = 2;
		
	}
	
	
	
	public void refashbtn()
	{
		// The left arrow hides on chapter 1 and the right arrow on the last page; with eight
		// pages, chapter 8 shows only the left one.
		if(chaper == 1)
		{
			Leftbtn.gameObject.SetActive(false);
			RightBtn.gameObject.SetActive(true);

		}
		else
		{
			Leftbtn.gameObject.SetActive(true);
		}
		
		if(chaper == trans.Count)
		{
			Leftbtn.gameObject.SetActive(true);
			RightBtn.gameObject.SetActive(false);
		}
		else
		{
			RightBtn.gameObject.SetActive(true);
		}
	}
	
}
