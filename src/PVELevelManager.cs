/*
 * Runs one PVE battle scene as a singleton component. On Awake it records the player's level and
 * experience, loads the stage's animator and level-config prefabs, and creates two AudioSources:
 * one for music and one for effects. GameStart marks the battle as running and stamps its start
 * time. The first Battle_Win_Event received while the battle is running calls EndGame, which
 * freezes the battlefield, builds a report from task states and score counters, and posts it to
 * the end service chosen by game mode. The success and error callbacks store the reply in shared
 * fields, and TryShowResult reads them to show the win or fail UI, or an error popup that returns
 * to the main scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Outset;
using LitJson;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using FrameWork;

public class PVELevelManager : MonoBehaviour
{

	/// <summary>
	/// PlayBackGround reads this array with a 1-based index, so PlayBackGround(1) plays element 0.
	/// </summary>
	public AudioClip[] _backgroundMusics;
	/// <summary>
	/// PlayEffect uses its argument directly as a zero-based index into this array.
	/// </summary>
	public AudioClip[] awardCountDownEffect;
	//新手关背景音乐
	public AudioClip FirstBGM;
	public AudioClip _winMusic;
	public AudioClip _failedMusic;

	public AudioClip _closeupMissionSucc;
	public AudioClip _closeupMissionFail;

	public AudioClip _challengeStageResult;
	public AudioClip _challengeScore;
	public AudioClip _RankUP;

	//新手教学背景雨声
	public AudioClip _RainMusic;



	public AudioClip _chaeseMusic;
	public bool isDebug;
	public DebugMode debugMode;
	/// <summary>
	/// Used as the ease of the time-scale tween in SubTimeScale.
	/// </summary>
	public AnimationCurve curve;
	/// <summary>
	/// Duration in seconds of the SubTimeScale tween.
	/// </summary>
	public float SubTimeContinue;
	/// <summary>
	/// The Time.timeScale value that the SubTimeScale tween ends at.
	/// </summary>
	public float SubTimePower;
	/// <summary>
	/// Set by the first Awake and cleared in OnDestroy only by that same instance.
	/// </summary>
	private static PVELevelManager _instance;
	private ActionController player;
	private AudioSource _audioSource;
	//特效音效
	private AudioSource _effectAudioSource;
	/// <summary>
	/// Both timestamps come from Time.time, so they are scaled game time.
	/// </summary>
	private float _gameStartTime;
	private float _gameEndTime;
	/// <summary>
	/// These three are written by OnStageEndResponse or OnStageEndError and read by TryShowResult,
	/// so they must be set before TryShowResult runs.
	/// </summary>
	private int _errorCode;
	private JsonData _responseData;
	private ResponseType _responseType;
	/// <summary>
	/// Maps each stage task id to 1 if complete or 0 if not; EndGame rebuilds it and OnDestroy
	/// releases it.
	/// </summary>
	private Dictionary<string, int> _taskTempDic;
	/// <summary>
	/// A snapshot taken before the battle so OnLevelSuccess can compare it with the post-battle
	/// level; see the worked value in InitBatttle.
	/// </summary>
	private int _oldLevel;
	private float _oldExpPercent;
	/// <summary>
	/// Loaded in GameStart from the current StageLevel's guardtime.
	/// </summary>
	private float _guardtime;
	private bool _IsBulletflyTime;
	/// <summary>
	/// True from GameStart until EndGame; OnBattleResult ignores events while it is false.
	/// </summary>
	private bool _isBattleProcessing;
	public float Guardtime
	{
		get
		{
			return _guardtime;
		}
		set
		{
			_guardtime = value;
		}
	}
	public bool IsBulletFlyTime
	{
		get
		{
			return _IsBulletflyTime;
		}
		set
		{
			_IsBulletflyTime = value;
		}
	}
	public float GameTime
	{
		get
		{
			// Only meaningful after EndGame sets the end time; for example, a start of 12.5 and an
			// end of 87.0 give 74.5 seconds.
			return _gameEndTime - _gameStartTime;
		}
	}
	public float GameStartTime
	{
		get
		{
			return _gameStartTime;
		}
	}

	public static PVELevelManager Instance
	{
		get
		{
			return _instance;
		}
	}

	public bool IsBattleProcessing
	{
		get
		{
			return _isBattleProcessing;
		}
	}

	public void TryToUseDebugData(ActorData data)
	{
		debugMode.DebugMe(data);
	}
	private void Awake()
	{

		// A duplicate removes only this component, not its GameObject, and returns before
		// registering, so only the first instance handles battle results.
		if (null == _instance)
		{
			_instance = this;
		}
		else
		{
			Destroy(this);
			return;
		}

		InitBatttle();
		// Paired with the UnRegEvent call in OnDestroy.
		EventDispatcher.RegEvent(BattleEventDef.Battle_Win_Event, OnBattleResult);
	}

	// GameRoutine sends the result once per decided task; the first one ends the battle.
	private object[] OnBattleResult(bool hasCallback, params object[] options)
	{
		if (_isBattleProcessing)
		{
			// options[0] is unboxed to bool, so the sender must pass a bool as the first argument.
			EndGame((bool)options[0]);
		}
		return null;
	}

	//编辑器下调试玩家数据
	private IEnumerator DebugInit()
	{
		// Waits 4 seconds of scaled time, then reloads all user data and runs InitBatttle again.
		yield return new WaitForSeconds(4);
		Singleton<UserDataManager>.Instance.InitAllUserData(null, () =>
		{
			InitBatttle();
		});
	}

	void InitBatttle()
	{
		if (Singleton<UserRoleManager>.Instance == null)
		{
			// Returning here also skips creating the two AudioSources at the end of this method.
			return;
		}

		UserRoleInfo userRoleInfo = Singleton<UserRoleManager>.Instance.userRoleInfo;

		if (userRoleInfo != null)
		{
			_oldLevel = Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.lv;
			int userCurrentExp = Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.exp;
			int userNeedExp = UserRoleInfo.GetNeedExpByLv(_oldLevel + 1);
			// The float cast avoids integer division; for example, 150 exp toward a 600
			// requirement gives 0.25.
			_oldExpPercent = (float)userCurrentExp / userNeedExp;
			//加载城市关卡
			LoadCityStage();
		}
		else
		{
			// Without role info, it falls back to TaskLevel and BunkersInitor objects in the
			// scene; a level id of 0 counts as unset.
			TaskLevel taskLevel = FindObjectOfType<TaskLevel>();
			BunkersInitor barriorInit = FindObjectOfType<BunkersInitor>();

			if (taskLevel != null && barriorInit != null && taskLevel._levelId != 0)
			{
				// The bunker and barrel values are applied only when SectionManager accepts the
				// sub-level id.
				if (Singleton<SectionManager>.Instance.SetSubLevelId(taskLevel._levelId))
				{
					barriorInit.Init(
					Singleton<SectionManager>.Instance.PlayerBunkerHp,
					Singleton<SectionManager>.Instance.EnemyBunkerHp,
					Singleton<SectionManager>.Instance.BarrelHp,
					Singleton<SectionManager>.Instance.BarrelDamage);
				}
			}
		}

		// The null checks let InitBatttle run again, as DebugInit does, without adding extra
		// sources.
		if (null == _audioSource)
		{
			_audioSource = this.gameObject.AddComponent<AudioSource>();
		}

		if (null == _effectAudioSource)
		{
			_effectAudioSource = this.gameObject.AddComponent<AudioSource>();
			// A spatialBlend of 0 makes effects play fully 2D, with no distance attenuation.
			_effectAudioSource.spatialBlend = 0;
		}
	}

	private void LoadCityStage()
	{
		// In Unity units this is a 16 MB upload buffer and 4 ms per frame for async texture and
		// mesh uploads.
		QualitySettings.asyncUploadBufferSize = 16;
		QualitySettings.asyncUploadTimeSlice = 4;

		string visibleConfigSuffix = string.Empty;

		int stageId = Singleton<SectionManager>.Instance.stageLevel.id;

		// Stage id 1020 loads neither prefab.
		if (stageId == 1020)
		{
			return;
		}

		string aniConfigPath = Singleton<SectionManager>.Instance.AnimatorConfigPath + visibleConfigSuffix;
		UnityEngine.Object animatorManager = ResManager.GetInstance().Load(aniConfigPath, false);
		GameObject go = Instantiate(animatorManager) as GameObject;
		// A fixed name replaces the "(Clone)" suffix that Instantiate adds.
		go.name = "AnimatorManager";

		string levelConfigPath = Singleton<SectionManager>.Instance.LevelConfigPath + visibleConfigSuffix;
		UnityEngine.Object levelConfig = ResManager.GetInstance().Load(levelConfigPath, false);
		GameObject go2 = Instantiate(levelConfig) as GameObject;
		go2.name = "LevelConfig";
	}

	void OnDestroy()
	{
		EventDispatcher.UnRegEvent(BattleEventDef.Battle_Win_Event, OnBattleResult);
		if (_taskTempDic != null)
		{
			_taskTempDic.Clear();
			_taskTempDic = null;
		}
		// The check stops a destroyed duplicate from clearing the live singleton.
		if (_instance == this)
		{
			_instance = null;
		}
	}

	//战斗开始
	public void GameStart()
	{
		// Set first, so any Battle_Win_Event from this point on ends the battle.
		_isBattleProcessing = true;
		//创建战斗中的UI
		GameObject uiBattleContent = GameObject.Instantiate<GameObject>(GameRoot.Instance.battleUIPrefab);
		uiBattleContent.name = "BattleUI";
		uiBattleContent.SetActive(true);
		//设置战斗开始时间
		_gameStartTime = Time.time;

		Guardtime = Outset.DAO<Outset.StageLevel>.GetById(Singleton<SectionManager>.Instance.CurLevelId).guardtime;
		_IsBulletflyTime = false;
		PVEUIManager.Instance.Init();
	}

	public void PlayTurFirstBGM() 
	{ 
		_audioSource.loop = false;
		_audioSource.clip = FirstBGM;
		_audioSource.volume = 1f;
		_audioSource.Play();
	}

	public void PlayRain()
	{
		_audioSource.loop = true;
		_audioSource.clip = _RainMusic;
		_audioSource.volume = 1f;
		_audioSource.Play();
	}

	public void PlayRainEffect()
	{
		_effectAudioSource.loop = true;
		_effectAudioSource.clip = _RainMusic;
		_effectAudioSource.volume = 2f; 
		_effectAudioSource.Play();
	}

	public void PlayChase(float delay)
	{
		_audioSource.loop = true;
		_audioSource.clip = _chaeseMusic;
		_audioSource.volume = .85f;
		// The delay is in seconds before the looped chase music begins.
		_audioSource.PlayDelayed(delay);
	}

	public void  PlayCloseUpSucc()
	{
		// No volume is set here, so the clip keeps whatever volume the previous call left.
		_audioSource.loop = false;
		_audioSource.clip = _closeupMissionSucc;
		_audioSource.Play();
	}
	
	public void PlayCloseUpFailed()
	{
		_audioSource.loop = false;
		_audioSource.clip = _closeupMissionFail;
		_audioSource.Play();
	}
	
	/// <summary>
	/// 显示仓库音效
	/// </summary>
	/// <param name="index"></param>
	public void PlayEffect(int index)
	{
		// Stopping first restarts the effect source at once and replaces any looping rain started
		// by PlayRainEffect.
		_effectAudioSource.Stop();
		_effectAudioSource.loop = false;
		_effectAudioSource.clip = awardCountDownEffect[index];
		_effectAudioSource.Play();
	}

	/// <summary>
	/// 显示过关
	/// </summary>
	public void PlayGuoguan() 
	{
		_effectAudioSource.Stop();
		_effectAudioSource.loop = false;
		_effectAudioSource.clip = _challengeStageResult;
		_effectAudioSource.Play();
	}

	/// <summary>
	/// 显示玩家评分
	/// </summary>
	public void PlayScore() 
	{
		_effectAudioSource.Stop();
		_effectAudioSource.loop = false;
		_effectAudioSource.clip = _challengeScore;
		_effectAudioSource.Play();
	}

	/// <summary>
	/// 显示玩家晋升段位
	/// </summary>
	public void PlayRankUp() 
	{
		_effectAudioSource.Stop();
		_effectAudioSource.loop = false;
		_effectAudioSource.clip = _RankUP;
		_effectAudioSource.Play();
	}

	public void PlayBackGround(int Index)
	{
		// The caller's 1-based index becomes 0-based here; 0, negatives, or values above the array
		// length play nothing.
		Index--;
		//判断声音开关开启
		if(Singleton<LocalDataManager>.Instance.GetSettingMusicState()== 0)
		{
			return;
		}

		if (Index >= 0 && Index < _backgroundMusics.Length)
		{
			_audioSource.loop = true;
			_audioSource.clip = _backgroundMusics[Index];
			_audioSource.volume = 1;
			_audioSource.Play();
		}
	}

	/// <summary>
	/// 胜利
	/// </summary>
	public void PlayWinMusic(){
		//判断声音开关开启
		if(Singleton<LocalDataManager>.Instance.GetSettingMusicState()== 0)
		{
			return;
		}

		if (_audioSource != null)
		{
			_audioSource.loop = false;
			_audioSource.clip = _winMusic;
			_audioSource.volume = 1;
			_audioSource.Play();
		}
	}

	public void PlayFailedMusic()
	{
		//判断声音开关开启
		if(Singleton<LocalDataManager>.Instance.GetSettingMusicState()== 0)
		{
			return;
		}

		if (_audioSource != null)
		{
			_audioSource.loop = false;
			_audioSource.clip = _failedMusic;
			_audioSource.Play();
		}
	}

	/// <summary>
	/// 关闭背景音乐音效
	/// </summary>
	public void StopBgMusic() 
	{
		_audioSource.Stop();
	}

	/// <summary>
	/// 根据服务器返回结果显示结算或错误提示
	/// </summary>
	public void TryShowResult(RequestFrom from, bool isWin)
	{
		// On Success it reads _responseData and branches on isWin; the two error types show
		// different texts, and both popups return to the main page when closed.
		switch (_responseType)
		{
			case ResponseType.Success:
				CloudSaveService.Instance.GetSaveDate();
				if (isWin)
				{
					OnLevelSuccess(_responseData);
				}
				else
				{
					OnLevelFail(_responseData);
					PlayFailedMusic();
				}
				break;
			case ResponseType.LogicError:
				// LogicError looks up localized text keyed by the numeric error code.
				Singleton<HudManager>.Instance.PopErrPopView(_errorCode, Outset.Localization.Instance.GetText(_errorCode.ToString()), BackToMainPage);
				break;
			case ResponseType.SystemError:
				// SystemError shows a generic warning text followed by the raw code.
				string message = string.Format("{0} {1}", Outset.Localization.Instance.GetText("warn074"), _errorCode);
				Singleton<HudManager>.Instance.PopErrPopView(_errorCode, message, BackToMainPage);
				break;
		}
	}

	private void BackToMainPage()
	{
		// Loads UIScene and passes "GameMainPage" as the page to open.
		Singleton<PageManager>.Instance.GoScene("UIScene", new object[] { "GameMainPage" });
	}

	/// <summary>
	/// 战斗结束，上报结果
	/// </summary>
	public void EndGame(bool isWin)
	{
		if (isWin)
		{
			Singleton<AdvertisingManager>.Instance.LeaveGame = true;
		}
		Singleton<PushgitManager>.Instance.IsLoseTreasure = false;
		// Cleared before anything else in the battle is stopped, so later Battle_Win_Event calls
		// do nothing.
		_isBattleProcessing = false;
		// End time uses Time.time, the same clock GameStart records, so GameTime is the in-game
		// duration.
		_gameEndTime = Time.time;

		AIPlayer localAI = ActorManager.Instance.LocalPlayer._aiAgent as AIPlayer;
		// Flags the local player's AI as god and stops its rate display before the enemies are
		// frozen.
		localAI.god = true;
		localAI.StopShowRate();
		Singleton<PVEGameManager>.Instance.gameLevel.StopSpawnEnemy();

		// Every living pawn's behaviour tree is stopped before the list is cleared, so no pawn
		// keeps acting after the battle ends.
		for (int i = 0; i < Pawn.AlivedPawns.Count; i++)
		{
			object agent = Pawn.AlivedPawns[i].AIAgent;
			if (agent is AIBehaviorAgent)
			{
				(agent as AIBehaviorAgent).StopBT();
			}
		}
		Pawn.AlivedPawns.Clear();
		StopBgMusic();

		// With a level id of 0 the battlefield is still frozen, but no report is sent and no
		// result is shown.
		if (Singleton<SectionManager>.Instance.CurLevelId == 0)
		{
			return;
		}

		// The dictionary is reused across battles; Add below throws if two stage tasks share an
		// ID.
		if (_taskTempDic == null)
		{
			_taskTempDic = new Dictionary<string, int>();
		}
		else
		{
			_taskTempDic.Clear();
		}

		Conditions conditions = new Conditions();
		List<Task> stageTasks = TaskManager.CurrentStageTaskList;
		for (int i = 0; i < stageTasks.Count; i++)
		{
			Task task = stageTasks[i];
			string taskId = task.ID.ToString();
			// Task 12 with params 3 and 5 that is complete becomes the condition "12=3|5|1".
			conditions.AddCondition(taskId, task.Param1.ToString(), task.Param2.ToString(), task.IsComplete ? "1" : "0");
			_taskTempDic.Add(taskId, task.IsComplete ? 1 : 0);
		}

		Dictionary<string, string> stageParams = new Dictionary<string, string>();
		// Adding string.Empty turns the int level id into its decimal string.
		stageParams.Add("id", Singleton<SectionManager>.Instance.CurLevelId + string.Empty);
		stageParams.Add("win", isWin ? "1" : "0");
		stageParams.Add("time", GameTime.ToString());
		stageParams.Add("result", conditions.ToString());
		stageParams.Add("props", Singleton<PVEGameManager>.Instance.GetPropsParamString());
		stageParams.Add("score", LevelScoreManager.TotalScore.ToString());
		stageParams.Add("hs", LevelScoreManager.HeadShootCount.ToString());
		stageParams.Add("mk1", LevelScoreManager.CombosCountStringForSrv);
		stageParams.Add("kills", LevelScoreManager.killNum.ToString());
		stageParams.Add("killgem", LevelScoreManager.GemKillStringForSrv);
		stageParams.Add("killAward", LevelScoreManager.GoldAwardData);
		stageParams.Add("pid", Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
		stageParams.Add("chestkill", LevelScoreManager.ChestkillCount.ToString());
		stageParams.Add("limbakill", LevelScoreManager.LimbaKillCount.ToString());
		stageParams.Add("HoldBreath", LevelScoreManager.HoldBreath.ToString());
		// A friendId of -1 means no friend took part, and then "fid" is left out.
		if (PVEGameManager.friendId != -1)
		{
			stageParams.Add("fid", PVEGameManager.friendId.ToString());
		}

		int levelId = Singleton<SectionManager>.Instance.CurLevelId;
		// Each game mode posts to its own end service; a mode not listed sends no request, so no
		// callback runs and no result is shown.
		switch (GlobalMiscData.Instance._gameMode)
		{
			case GlobalMiscData.GameMode.SinglePVE:
				StageEndService.Instance.stageEnd(stageParams, (JsonData data) =>
				{
					if (isWin)
					{
						// Only SinglePVE guards the analytics call with try/catch, so a failure
						// there is logged and OnStageEndResponse still runs.
						try
						{
							SDK.SniperSDKMgr.GetInstance().UmengManager.StageWin(Singleton<SectionManager>.Instance.CurLevelId);
						}
						catch (Exception ex)
						{
							Debug.Log("StageEndService isWin Exception:" + ex.Message);
						}
					}
					else
					{
						try
						{
							SDK.SniperSDKMgr.GetInstance().UmengManager.StageLose(Singleton<SectionManager>.Instance.CurLevelId);
						}
						catch (Exception ex)
						{
							Debug.Log("StageEndService isLose Exception:" + ex.Message);
						}
						// Only a SinglePVE loss sets IsLoseTreasure back to true after EndGame
						// cleared it.
						Singleton<PushgitManager>.Instance.IsLoseTreasure = true;
					}
					OnStageEndResponse(data, isWin);
				},
				(int failCode) => OnStageEndError(failCode, ResponseType.LogicError, isWin),
				(int code) => OnStageEndError(code, ResponseType.SystemError, isWin));
				break;

			case GlobalMiscData.GameMode.RewardMode:
				RewardEndService.Instance.stageEnd(stageParams, (JsonData data) =>
				{
					if (isWin)
					{
						SDK.SniperSDKMgr.GetInstance().UmengManager.StageWin(Singleton<SectionManager>.Instance.CurLevelId);
					}
					else
					{
						SDK.SniperSDKMgr.GetInstance().UmengManager.StageLose(Singleton<SectionManager>.Instance.CurLevelId);
					}
					// RewardMode picks a random reward before the result UI reads the reply.
					Singleton<StageManager>.Instance.SetRandomReward();
					OnStageEndResponse(data, isWin);
				},
				(int failCode) => OnStageEndError(failCode, ResponseType.LogicError, isWin),
				(int code) => OnStageEndError(code, ResponseType.SystemError, isWin));
				break;

			case GlobalMiscData.GameMode.BlackList:
				SpecialActionEndService.Instance.stageEnd(stageParams, (JsonData data) =>
				{
					if (isWin)
					{
						SDK.SniperSDKMgr.GetInstance().UmengManager.StageWin(Singleton<SectionManager>.Instance.CurLevelId);
					}
					else
					{
						SDK.SniperSDKMgr.GetInstance().UmengManager.StageLose(Singleton<SectionManager>.Instance.CurLevelId);
					}
					OnStageEndResponse(data, isWin);
				},
				(int failCode) => OnStageEndError(failCode, ResponseType.LogicError, isWin),
				(int code) => OnStageEndError(code, ResponseType.SystemError, isWin));
				break;

			case GlobalMiscData.GameMode.TargetRange:
				TargetRangeEndService.Instance.stageEnd(stageParams, (JsonData data) =>
				{
					if (isWin)
					{
						SDK.SniperSDKMgr.GetInstance().UmengManager.StageWinDay(Singleton<SectionManager>.Instance.CurLevelId);
					}
					else
					{
						SDK.SniperSDKMgr.GetInstance().UmengManager.StageLoseDay(Singleton<SectionManager>.Instance.CurLevelId);
					}
					OnStageEndResponse(data, isWin);
				},
				(int failCode) => OnStageEndError(failCode, ResponseType.LogicError, isWin),
				(int code) => OnStageEndError(code, ResponseType.SystemError, isWin));
				break;

			case GlobalMiscData.GameMode.MultipleHit:
			case GlobalMiscData.GameMode.FinalMode:
				MultipleStageEndService.Instance.stageEnd(stageParams, (JsonData data) =>
				{
					if (isWin)
					{
						SDK.SniperSDKMgr.GetInstance().UmengManager.StageWinDay(Singleton<SectionManager>.Instance.CurLevelId);
						// A win in MultipleHit or FinalMode picks a random stage level for the
						// current chapter.
						Singleton<StageManager>.Instance.SetRandomMultipStagelevel(Singleton<SectionManager>.Instance.CurChapterId);
					}
					else
					{
						SDK.SniperSDKMgr.GetInstance().UmengManager.StageLoseDay(Singleton<SectionManager>.Instance.CurLevelId);
					}
					OnStageEndResponse(data, isWin);
				},
				(int failCode) => OnStageEndError(failCode, ResponseType.LogicError, isWin),
				(int code) => OnStageEndError(code, ResponseType.SystemError, isWin));
				break;
		}

		// Runs right after the request is issued, whether or not its callback has run yet.
		SDK.SniperSDKMgr.GetInstance().UmengManager.EndGameSdkRecord();
	}

	private void OnStageEndResponse(JsonData data, bool isWin)
	{
		// Both callbacks clear drop ids, store their outcome in the shared fields, then call
		// TryShowResult.
		Singleton<DropDataManager>.Instance.ClearDropIDs();
		_responseData = data;
		_responseType = ResponseType.Success;
		TryShowResult(RequestFrom.Http, isWin);
	}

	private void OnStageEndError(int code, ResponseType responseType, bool isWin)
	{
		Singleton<DropDataManager>.Instance.ClearDropIDs();
		_errorCode = code;
		_responseType = responseType;
		TryShowResult(RequestFrom.Http, isWin);
	}

	/// <summary>
	/// 关卡任务条件，结算时上报服务器
	/// </summary>
	public class Conditions
	{
		/// <summary>
		/// ToString joins the entries with commas, for example "12=3|5|1,13=0|0|0".
		/// </summary>
		public List<string> conditions = new List<string>();
		public Conditions(){}

		public void AddCondition(string cid, string p1, string p2, string status)
		{
			conditions.Add(string.Format("{0}={1}|{2}|{3}", cid, p1, p2, status));
		}

		public override string ToString()
		{
			return string.Join(",", conditions.ToArray());
		}

	}

	/// <summary>
	/// 成功结算中服务器返回的奖励
	/// </summary>
	public class SrvAward
	{
		public int id;
		public int count;

		public int star;
		public int level;
		public int rev;

		public SrvAward() { }
		public SrvAward(int _id, int _count, int _star, int _level, int _rev)
		{
			id = _id;
			count = _count;
			star = _star;
			level = _level;
			rev = _rev;
		}
	}

	/// <summary>
	/// 结算击杀奖励
	/// </summary>
	public class KillAward
	{
		public int id;
		public int count;

		public KillAward() { }
		public KillAward(int _id, int _count)
		{
			id = _id;
			count = _count;
		}

		/// <summary>
		/// 计算当局总击杀奖励
		/// </summary>
		/// <param name="killAwards"></param>
		/// <returns></returns>
		public Dictionary<KillAwardType, int> CalculateKillAwardDic(Dictionary<KillAwardType, int> KillAwardDic, KillAward killAwards)
		{
			// This mutates and returns the dictionary passed in; Add throws if the award type id
			// is already present.
			KillAwardDic.Add((KillAwardType)killAwards.id, killAwards.count);
			return KillAwardDic;
		}
	}

	public class ResponsePlayer
	{
		public int exp;
		public int level;
		public int gold;
		public int diamond;
		public ResponsePlayer() { }

		public ResponsePlayer(int _exp, int _level, int _gold, int _diamand)
		{
			exp = _exp;
			level = _level;
			gold = _gold;
			diamond = _diamand;
		}

		public ResponsePlayer(PlayerTable player)
		{
			exp = player.exp;
			level = player.level;
			// Built from a PlayerTable, gold is always 0 and diamond comes from diamond_acc.
			gold = 0;
			diamond = player.diamond_acc;
		}
	}

	private int getLevelResultAddExp(List<Outset.LevelResult> results, string type)
	{
		foreach (Outset.LevelResult res in results)
		{
			// The type string is parsed on every pass and throws if it is not numeric; the first
			// matching id wins, and no match returns 0.
			if (res.id == int.Parse(type))
			{
				return res.exp;
			}
		}
		return 0;
	}


	/// <summary>
	/// 将任务中的json格式转换成conditions
	/// </summary>
	/// <param name="conds"></param>
	/// <returns></returns>
	private string getCondJson(string[] conds)
	{
		// For example, {"12=3|5|1","13=0|0|0"} becomes {"12":1,"13":0}; only the last character
		// after '=' is checked, an empty array gives "{}", and an entry without '=' throws.
		string duration = "{";
		foreach (string cond in conds)
		{
			string[] set = cond.Split(new char[] { '=' });
			duration += "\"" + set[0] + "\":" + (set[1].EndsWith("1") ? "1" : "0");
			duration += ",";
		}

		duration = duration.TrimEnd(new char[] { ',' });

		duration += "}";
		return duration;
	}

	public void OnLevelFail(JsonData data)
	{
		// The reply must contain an "awards" array that maps onto SrvAward fields.
		SrvAward[] awards = JsonMapper.ToObject<SrvAward[]>(data["awards"].ToJson());
		PVEUIManager.Instance.ShowFailed(awards, null);
	}

	public void OnLevelSuccess(JsonData data)
	{
		// The game is resumed before the win UI is built.
		GameRoot.Instance.ResumeGame();

		SrvAward[] awards = JsonMapper.ToObject<SrvAward[]>(data["awards"].ToJson());
		Debug.Log(data["awards"].ToJson());

		Debug.Log(data["killAwards"].ToJson());
		KillAward[] killAwards = JsonMapper.ToObject<KillAward[]>(data["killAwards"].ToJson());

		// Level and exp are read from userRoleInfo at this point and compared with the snapshot
		// taken in InitBatttle.
		int newLevel = Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.lv;

		int userNeedExp = UserRoleInfo.GetNeedExpByLv(newLevel + 1);

		int newExp = Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.exp;

		//冲过级的情况要切下一行记数
		float newExpPercent = newLevel - _oldLevel + ((float)newExp / userNeedExp);
		LevelUpData levelUpData = new LevelUpData();
		levelUpData.oldLevel = _oldLevel;
		levelUpData.oldExpPercent = _oldExpPercent;
		levelUpData.newExpPercent = newExpPercent;
		// The level-up flag is true only if the level rose.
		levelUpData.isLevelUp = newLevel > _oldLevel;

		PVEUIManager.Instance.ShowWin(levelUpData, awards, killAwards, LevelScoreManager.TotalScore);
		PlayWinMusic();
	}

	public void SubTimeScale()
	{
		// Skipped while in Bt or during the heart cooldown, so the time scale stays as it is.
		if(!BtManager.Instance.isInBt && !HeartCD.Instance.isInHeartCd)
		{
			// Kills any running tween and resets to normal speed, so each call starts from 1
			// instead of stacking.
			timeScaleAnimator.Kill();
			Time.timeScale = 1;
			// SetUpdate(true) runs the tween on unscaled time, so it keeps advancing as
			// Time.timeScale drops toward SubTimePower.
			timeScaleAnimator = DOTween.To(() => Time.timeScale, (value) =>
			{
				Time.timeScale = value;
			}, SubTimePower, SubTimeContinue).SetUpdate(true).SetEase(curve);
		}

	}

	/// <summary>
	/// Holds the current time-scale tween so the next SubTimeScale call can kill it.
	/// </summary>
	TweenerCore<float, float, FloatOptions> timeScaleAnimator;
}
