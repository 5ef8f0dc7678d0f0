/*
 * Runs a level's enemy waves as a single scene component. Start pools one inactive object per
 * configured spawn item. Once StartSpawnEnemy is called, FixedUpdate moves waves into a queue and
 * lets the head of the queue spawn its enemies through Spawn. AUTO and TIMER waves are queued by
 * the component itself. EVENT and EVENT_AUTO waves are queued only when OnEventFire or
 * OnTaskPhaseEventFire finds a matching event or task phase. Deaths reported through OnAIDead
 * close out the owning wave and can fire follow-up event ids, which FireEvent feeds back into
 * OnEventFire, while registered listeners hear of each spawn, event and death.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using FrameWork;
using Outset;

public class TaskLevel : MonoBehaviour
{
	/// <summary>
	/// Every entry is initialized in Start and scanned by wave activation, event dispatch and death
	/// handling; AUTO waves enter the queue in array order.
	/// </summary>
	[Tooltip("")]public SpawnWaveConfig[] _waves;
	[Tooltip("")]public bool _forceLansquenetCrouch = false;
	
	public bool ShowTrain = false;
	public float moveSpeed;
	
	#region do not serialize fileds
	public int _levelId = 0;
	
	/// <summary>
	/// Waves waiting to spawn. Only the head is advanced, so a head wave that is not yet active
	/// holds back every wave behind it; events can enqueue the same wave more than once.
	/// </summary>
	protected Queue<SpawnWaveConfig> _waveQueue;
	/// <summary>
	/// Set from the last finished wave's isCheckFinish and cleared by OnTaskPhaseEventFire; read
	/// through IsFinishSpawn.
	/// </summary>
	private bool _isAllWaveFinish = false;
	private float _startTime = 0.0f;
	/// <summary>
	/// Armed by StartAllDeadCheck and cleared by the first OnAIDead that finds no living pawns.
	/// </summary>
	private bool _checkAllDead = false;
	private bool _isStart = false;
	protected int _eventIDOnAllDead;
	protected bool _notifyShowResultOnAllDead = false;
	protected bool _notifyShowAwardTimeOnAllDead = false;
	protected bool _notifyPlayerMoveOnAllDead = false;
	protected float _notifyPlayerMoveOnAllDeadDelayTime = 0;
	/// <summary>
	/// True while ProceedToNextStage moves the player, so FixedUpdate spawns nothing for about two
	/// seconds.
	/// </summary>
	protected bool _pauseSpawn = false;
	private int _tutorialWaveEventID;
	/// <summary>
	/// FixedUpdate spawns nothing until the bot pool built in Start is ready.
	/// </summary>
	private bool isStartProduceBot = false;
	private int TotalPower = 0;
	protected Route nextStageEnterRoute;
	#endregion
	
	[HideInInspector] public int CurEventID;
	protected List<LevelEventListener> _eventListeners = new List<LevelEventListener>();
	/// <summary>
	/// Bot weapon rows keyed by id, filled in Start and read by RandomWeaponwithType.
	/// </summary>
	private Dictionary<int, BotWeapon> _botweapon = new Dictionary<int, BotWeapon>();
	/// <summary>
	/// Pool of preloaded inactive bots: this map goes from instance id to object, and BotIdDic from
	/// database bot id to the instance ids not yet handed out. Spawn removes an id from BotIdDic
	/// when it takes an object but leaves the object in this map.
	/// </summary>
	private Dictionary<int, GameObject> BotGameObjectDic = new Dictionary<int, GameObject>();
	private Dictionary<int, List<int>> BotIdDic = new Dictionary<int, List<int>>();
	private List<int> WaitToRandom = new List<int>();
	private List<int> PowrToRandom = new List<int>();
	
	public BossMode bossMode = BossMode.Null;                   //TPO boss
	/// <summary>
	/// Template that OnWaveSpawnStart passes to each starting wave to fill its random spawn groups.
	/// </summary>
	public SpawnWaveGroup[] randomSpawnWaveTemplate;            //随机刷的怪物模板
	
	private static TaskLevel _instance;
	public static TaskLevel Instance
	{
		get{ return _instance; }
	}
	
	public int AlivedBots
	{
		get { return Pawn.AlivedPawns.Count; }
	}
	public bool IsStart
	{
		get { return _isStart; }
	}
	public bool IsFinishSpawn
	{
		get {return _isAllWaveFinish;}
	}
	
	void Awake()
	{
		// Only the first instance becomes the singleton; a later one destroys just this component,
		// not its GameObject, and skips registration with the game manager.
		if(_instance==null)
		{
			_instance = this;
		}
		else
		{
			Destroy(this);
			return;
		}
		
		PVEGameManager.Instance.gameLevel = this;
		// Created in Awake, so the queue exists before Start runs and before any event can enqueue
		// a wave.
		_waveQueue = new Queue<SpawnWaveConfig>();
	}
	
	void Start()
	{
		_startTime = Time.time;
		
		for(int i=0;i<_waves.Length;i++)
		{
			// Waves are initialized before the pool is built and before FixedUpdate can queue
			// them.
			_waves[i].Init();
		}
		
		{
			_botweapon.Clear();
			List<BotWeapon> bw = DAO<BotWeapon>.GetAllInfos("BotWeapon");
			for(int i = 0 ; i < bw.Count ; ++i)
			{
				_botweapon.Add(bw[i].id , bw[i]);
			}
		}
		
		// Level 100001 builds the pool with the plain method, every other level with the
		// coroutine. The coroutine has no yield before its end, so StartCoroutine runs it to
		// completion at once and both paths finish inside Start.
		if(FrameWork.Singleton<SectionManager>.Instance.CurLevelId == 100001)
		{
			InitBotAddDicV();
			isStartProduceBot = true;
		}
		else
		{
			isStartProduceBot = false;
			StartCoroutine(InitBotAddDic());
		}
	}
	
	/// <summary>
	/// Preloads one inactive instance per spawn item and records it under its bot id. If a bot row
	/// or prefab path is missing, that item is skipped and the remaining items are still pooled.
	/// </summary>
	private IEnumerator InitBotAddDic()
	{
		for(int i = 0 ; i < _waves.Length ; i++)
		{
			for(int j = 0 ; j < _waves[i].spawnItems.Length ; j++)
			{
				BotBase bb = DAO<BotBase>.GetById(_waves[i].spawnItems[j]._dbId);
				if(bb == null)
				{
					Log.E("id {0} enemy's DB  is null " , _waves[i].spawnItems[j]._dbId);
					continue;
				}
				if(bb.szPrefabPath.Trim().Equals(string.Empty))
				{
					Log.E("id {0} enemy's prefab path is null " , bb.id);
					continue;
				}
				
				string path = Constant.Path_AI + bb.szPrefabPath;
				Debug.Log("Test 1--------------");
				Object prefab = ResManager.GetInstance().Load(path, false);
				Debug.Log("Test 2--------------");
				// A prefab that fails to load is logged, and nothing is pooled for that item.
				if(prefab == null)
				{
					Debug.Log(path + " --------------is null!!!");
				}
				else
				{
					GameObject go = Object.Instantiate(prefab) as GameObject;
					Debug.Log("kakakakakakakakakaakakakakakakakakakaak" + Time.time);
					go.SetActive(false);
					int instanceId = go.GetInstanceID();
					if(!BotGameObjectDic.ContainsKey(instanceId))
					{
						BotGameObjectDic.Add(instanceId, go);
					}
					// One object is pooled per spawn item, so a bot id used by three items across
					// the waves gets three pooled objects.
					if(BotIdDic.ContainsKey(bb.id))
					{
						BotIdDic[bb.id].Add(instanceId);
					}
					else
					{
						List<int> ids = new List<int>();
						ids.Add(instanceId);
						BotIdDic.Add(bb.id, ids);
					}
				}
			}
		}
		isStartProduceBot = true;
		yield break;
	}
	
	/// <summary>
	/// Builds the same two pool maps as InitBotAddDic, directly instead of as a coroutine.
	/// </summary>
	private void InitBotAddDicV()
	{
		for(int i = 0 ; i < _waves.Length ; i++)
		{
			for(int j = 0 ; j < _waves[i].spawnItems.Length ; j++)
			{
				BotBase bb = DAO<BotBase>.GetById(_waves[i].spawnItems[j]._dbId);
				if(bb == null)
				{
					Log.E("id {0} enemy's DB  is null " , _waves[i].spawnItems[j]._dbId);
					break;
				}
				if(bb.szPrefabPath.Trim().Equals(string.Empty))
				{
					Log.E("id {0} enemy's prefab path is null " , bb.id);
					break;
				}
				
				string path = Constant.Path_AI + bb.szPrefabPath;
				Object prefab = ResManager.GetInstance().Load(path, false);
				GameObject go = Object.Instantiate(prefab) as GameObject;
				Debug.Log("VVVVVVVVVVVVVVVVVVVVVVVVV" + Time.time);
				go.SetActive(false);
				int instanceId = go.GetInstanceID();
				if(!BotGameObjectDic.ContainsKey(instanceId))
				{
					BotGameObjectDic.Add(instanceId, go);
				}
				if(BotIdDic.ContainsKey(bb.id))
				{
					BotIdDic[bb.id].Add(instanceId);
				}
				else
				{
					List<int> ids = new List<int>();
					ids.Add(instanceId);
					BotIdDic.Add(bb.id, ids);
				}
			}
		}
	}
	
	void FixedUpdate()
	{
		// Waves advance only when spawning was started, is not paused, the pool is ready and a
		// local player exists.
		if(!_isStart)
			return;

		#region pause spawn test
		if(_pauseSpawn)
			return;		
		#endregion
		
		if(!isStartProduceBot)
			return;
		
		// CheckAllWavesFinish returns false, so this check never ends the update.
		if(CheckAllWavesFinish())
			return;
		
		if(ActorManager.Instance.LocalPlayer == null)
			return;
		
		// No wave progresses while the local player is in one of these riot, float or grab states;
		// queued waves wait until the state changes.
		AI_STATE state = ActorManager.Instance.LocalPlayer.AIAgent.StateMech._state;
		if(state == AI_STATE.RiotAttck || state == AI_STATE.RiotAttckHead || state == AI_STATE.StartFloat || state == AI_STATE.StartGrab)
			return;
		
		// The queue head is advanced before new AUTO or TIMER waves are queued, so a wave queued
		// in this tick spawns from the next tick on.
		ProcessWaveQueue();
		
		CheckNeedActiveWave();
	}
	
	void OnDestroy()
	{
		// The static reference is cleared only if it points to this object, so destroying a
		// rejected duplicate leaves the live singleton in place.
		if(_instance == this)
			_instance = null;
		
		_eventListeners.Clear();
		// After this the listener list is null, so adding or triggering listeners on this object
		// would throw.
		_eventListeners = null;
		
		CancelInvoke("CostomUpdate");
	}
	
	#region  随机关卡修改
	/// <summary>
	/// Picks a weapon id at random among rows of the given type with non-zero power, each candidate
	/// equally likely; power filters but does not weight. Type 0 or no candidate returns 0.
	/// Example: rows 1 to 4 with types 2,2,3,2 and powers 5,0,1,7, asked for type 2, leave the
	/// weapon ids of rows 1 and 4.
	/// </summary>
	public int RandomWeaponwithType(int type)
	{
		WaitToRandom.Clear();
		PowrToRandom.Clear();
		if(type == 0)
		{
			return 0;
		}
		
		// Rows are looked up by the keys 1 through Count, so the BotWeapon ids must run from 1
		// without gaps or the lookup throws.
		for(int i = 1 ; i <= _botweapon.Count ; i++)
		{
			if(_botweapon[i].type == type)
			{
				TotalPower++;
				WaitToRandom.Add(_botweapon[i].weaponid);
				PowrToRandom.Add(_botweapon[i].power);
			}
		}
		for(int i = PowrToRandom.Count - 1 ; i >= 0 ; i--)
		{
			if(PowrToRandom[i] == 0)
			{
				// Entries are removed from both lists, walking backwards so the indices stay aligned.
				WaitToRandom.RemoveAt(i);
				PowrToRandom.RemoveAt(i);
			}
		}
		if(WaitToRandom.Count == 0)
		{
			return 0;
		}
		// Random.Range(int,int) excludes the upper bound. With 3 candidates it returns index 0, 1
		// or 2.
		int index = Random.Range(0, WaitToRandom.Count);
		return WaitToRandom[index];
	}
	#endregion
	
	#region run
	public void ProcessWaveQueue()
	{
		if(_waveQueue.Count==0)
			return;
		
		// Peek, not Dequeue: the wave stays at the head across ticks until it reports that it has
		// finished.
		SpawnWaveConfig wave = _waveQueue.Peek();
		if(!wave.CheckIsActive(this))
			return;
		
		wave.UpdateSpawn(this);
		
		if(!wave.IsFinished)
			return;
		
		// The flag follows the wave that just finished, so a later wave with isCheckFinish false
		// clears it again.
		_isAllWaveFinish=wave.isCheckFinish;
		_waveQueue.Dequeue();
		
	}
	
	public void CheckNeedActiveWave()
	{
		for(int i=0;i<_waves.Length;i++)
		{
			switch(_waves[i].activeType)
			{
			case SpawnWaveActiveType.AUTO:
				// IsQueued lets each AUTO and TIMER wave enter the queue once; this method never
				// resets it.
				if(!_waves[i].IsQueued)
				{
					_waveQueue.Enqueue(_waves[i]);
					_waves[i].IsQueued = true;
				}
				break;
			case SpawnWaveActiveType.TIMER:
				// Example: with Start at time 2 and waveDelay 5, the wave is queued on the first
				// tick after time 7. The delay counts from Start, not from StartSpawnEnemy.
				if(!_waves[i].IsQueued && Time.time - _startTime > _waves[i].waveDelay)
				{
					_waveQueue.Enqueue(_waves[i]);
					_waves[i].IsQueued = true;
				}
				break;
			}
		}
	}
	
	void GameOver()
	{
		Debug.Log("Game Over!");
	}
	
	bool CheckAllWavesFinish()
	{
		return false;
	}
	#endregion
	
	/// <summary>
	/// Adds four skills, one from each skill type, id and weight column of the bot row.
	/// </summary>
	private static void EquipSkillForBot(ActorData data , BotBase bb)
	{
		EquipSkill skill1 = new EquipSkill(bb.iSkillType , bb.iSkillID, 99 , 0);
		EquipSkill skill2 = new EquipSkill(bb.iSkillType1 , bb.iSkillID1, 99 , 0);
		EquipSkill skill3 = new EquipSkill(bb.iSkillType2 , bb.iSkillID2, 99 , 0);
		EquipSkill skill4 = new EquipSkill(bb.iSkillType3 , bb.iSkillID3, 99 , 0);
		
		skill1.SkillWeight = bb.iSkillWeight;
		skill2.SkillWeight = bb.iSkillWeight1;
		skill3.SkillWeight = bb.iSkillWeight2;
		skill4.SkillWeight = bb.iSkillWeight3;
		
		data.skills.Add(skill1);
		data.skills.Add(skill2);
		data.skills.Add(skill3);
		data.skills.Add(skill4);
	}
	
	/// <summary>
	/// Copies the bot row's strike columns into data.strick, and the strike value also into
	/// data.st.
	/// </summary>
	private static void EquipStrickForBot(ActorData data, BotBase bb)
	{
		StrickData sd = new StrickData();
		sd.sType = (StrikeType)bb.iStrickType;
		sd.sValue = bb.iStrickValue;
		sd.sValueFactor = bb.iStrickValueFactor;
		sd.sDamageFactor = bb.iStrickDamageFactor;
		sd.sDuration = bb.iStrickDuration;
		data.strick = sd;
		data.st = bb.iStrickValue;
	}
	
	/// <summary>
	/// Builds one enemy for a spawn item. It takes a pooled object for the item's bot id if one is
	/// left, otherwise it instantiates the prefab. It then fills ActorData from the bot row and its
	/// attribute row, initializes the pawn and AI, registers the enemy and notifies listeners.
	/// Returns null when the prefab path is blank.
	/// </summary>
	public GameObject Spawn(SpawnItem item)
	{
		Vector3 pos = item._spawnPoint.transform.position;
		Quaternion rot = item._spawnPoint.transform.rotation;
		int dbid = item._dbId;
		
		BotBase bb = DAO<BotBase>.GetById(dbid);
		string path = bb.szPrefabPath;
		if(path.Trim().Equals(string.Empty))
		{
			Log.E("id {0} enemy's prefab path is null " , dbid);
			return null;
		}
		
		// The prefab is loaded on every call, also when a pooled object is used.
		Object prefab = ResManager.GetInstance().Load(Constant.Path_AI + path, false);
		GameObject go = null;
		List<int> pooledIds;
		// The first pooled id is taken and removed, so each pooled object is handed out once;
		// later spawns of that bot id instantiate new objects.
		if(BotIdDic.TryGetValue(dbid, out pooledIds) && pooledIds.Count > 0)
		{
			BotGameObjectDic.TryGetValue(pooledIds[0], out go);
			pooledIds.Remove(pooledIds[0]);
		}
		else
		{
			go = Object.Instantiate(prefab, pos, rot) as GameObject;
		}
		Pawn pawn = go.GetComponent<Pawn>();
		
		// Pooled objects were instantiated without a position, so both paths get position and
		// rotation here, before activation.
		go.transform.position = pos;
		go.transform.rotation = rot;
		go.SetActive(true);
		
		pawn.Type = item._spawnType;
		
		BotProp bp = DAO<BotProp>.GetById(bb.iAttrType);
		
		ActorData data = new ActorData();
		
		
		// Example: _incLevel 2 and bot iLevel 1 give level 3. A sum of exactly 0 becomes 1, while
		// a negative sum is kept.
		int level = item._incLevel + bb.iLevel;
		if( level == 0 )
			level = 1;
		data.dbid = dbid;
		data.name = bb.szDisplayName;
		data.icon = bb.icon;
		data.level = level;
		data.titleColor = bb.szTitle;
		data.rewardScoreFactor = bb.fRewardScoreFactor;
		data.atkLansChance = item._atkLansChance;
		data.WaveEventIDs = item.WaveEventIDs;
		
		// Example: fBaseHP 100, fGrowHP 10, level 3 and fHealthFactor 1.5 give (100 + 10*2) * 1.5
		// = 180. The cast truncates, and any result of 0 or less becomes 1.
		data.hp = (int)((bp.fBaseHP+bp.fGrowHP*(level-1)) * bb.fHealthFactor);
		if( data.hp <= 0 )
			data.hp = 1;
		
		data.armor = bp.fBaseArmor+bp.fGrowArmor*level;
		data.weaponDamage = (int)((bp.fBaseDamage+bp.fGrowDamage*level-1) * bb.fDamageFactor);
		data.fSkillPowerFactor = bb.fSkillPowerFactor;
		data.skillPower = bp.fBaseSkillDamage+bp.fGrowSkillDamage*level;
		data.aiHitPercent = bp.fHitPercent * bb.fHitRateFactor;
		
		data.speed = bb.fMoveSpeed;
		data.tag = bb.iTag;
		data.headIcon = bb.szHeadIconID;
		data.botWeaponIds = new int[] { bb.iMainWeaponResId };
		data.dropId = bb.iDropItemTableID;
		data.killDropId = bb.pkg_id;
		data.DropRate = bb.drop_rate;
		data.spawnPoint = item._spawnPoint.transform;
		data._needBornAnim = (bb.iPlaySpawnAnim == 1);
		data.BornAnimTime = bb.fSpawnAnimDuration;
		
		data.damagePercent = bp.fDamagePercent;
		data.energyFactor = bp.fEnergyFactor;
		data.iUnitype = bb.iUnitType;
		data.speed2 = bb.fMoveSpeed2;
		data.CSpeed_health = bb.Speed_HealthFactor;
		data.pulse_off = bb.pulse_off;
		data.stoic_hurt = bb.stoic_hurt;
		data.stoic_value1 = bb.stoic_value1;
		data.stoic_value2 = bb.stoic_value2;
		
		data.Color = bb.Color;
		data.clothes = bb.clothes;
		data.number = bb.number;
		
		data.heatBeHit = bb.heatBeHit;
		data.limbBeHit = bb.limbBeHit;
		data.chestBeHit = bb.chestBeHit;
		data.shieldBeHit = bb.shieldBeHit;
		
		data.head = bb.head;
		data.back = bb.back;
		
		EquipStrickForBot(data , bb);
		
		// The pawn is initialized with the filled data before the AI branch below adds skills to
		// the same data object.
		pawn.InitWithData(data);
		AIBehaviorAgent bag = go.GetComponent<AIBehaviorAgent>();
		// Only objects with an AIBehaviorAgent get a spawn point, skills and an AI config, and
		// InitBot runs after the config is assigned.
		if(null != bag)
		{
			bag.spawnPos = item._spawnPoint.GetComponent<SpawnPoint>();
			go.transform.rotation = item._spawnPoint.transform.rotation;
			
			EquipSkillForBot(data , bb);
			
			AIBehaviorAgent _aiBehaviorAgent = go.GetComponent<AIBehaviorAgent>();
			_aiBehaviorAgent._botAIConfig = DAO<BotAIConfig>.GetById(bb.iAIID);
			_aiBehaviorAgent.InitBot();
		}
		
		//register unit to ActorManager
		if(pawn is ActionController)
		{
			ActorManager.Instance.RegisterActor((ActionController)pawn, GROUP_ID.Enemy);
			// A clothes value containing "|1" uses the text before its first '|' as a fixed
			// material with data.number; "a|1" gives "a". Any other value except "0" goes to
			// RandomMaterial.
			if(data.clothes.Contains("|1"))
			{
				string path1 = data.clothes.Split('|')[0];
				Debug.Log("path:" + path1);
				Debug.Log("number:" + data.number);
				go.GetComponent<ActionController>().SetMaterial(path1, data.number);
				Debug.Log(string.Format("{0}:设置材质：{1}", go.name, data.number));
			}
			else if(data.clothes != "0" && !data.clothes.Contains("|1"))
			{
				
				go.GetComponent<ActionController>().RandomMaterial(data.clothes, data.number);
			}
		}
		go.GetComponent<Pawn>().Spawn();
		
		// Bot rows whose unit type is 10 also show the boss warning.
		if(bb.iUnitType == 10) {
			PVEUIManager.Instance.indicator.ShowBossWarning();
		}
		
		// Listeners are notified through the static Instance, which is this object while it is the
		// singleton.
		Instance.TriggerEvent_OnUnitSpawn(go);
		
		//开场光效设置
		ActionController ac_con = go.GetComponent<ActionController>();
		if(ac_con != null)
		{
			ac_con.SelfXray(1);
			ac_con.SelfBlurEffect(data.Color);
		}
		// Units with Color 2, bomb controllers and target controllers skip the delayed call.
		if(ac_con != null && data.Color != 2 && !(ac_con is BombActionController) && !(ac_con is TargetActionController))
		{
			StartCoroutine(Wait4Second(ac_con, data.Color));
		}
      
		return go;
	}
	
	/// <summary>
	/// Waits before calling WaitScendLater with the color. The wait is 8 seconds when the current
	/// stage has stage_no above 20 or chapter_id above 1, and 9999 seconds otherwise, including
	/// when the stage row is missing. Example: chapter 1, stage 21 waits 8 seconds.
	/// </summary>
	private IEnumerator Wait4Second(ActionController controller, int color)
	{
		int time = 9999;
		StageLevel level = DAO<StageLevel>.GetById(FrameWork.Singleton<SectionManager>.Instance.CurLevelId);
		if(level != null)
		{
			if(level.stage_no > 20 || level.chapter_id > 1)
			{
				time = 8;
			}
		}
		yield return new WaitForSeconds(time);
		controller.WaitScendLater(color);
	}
	
	/// <summary>
	/// Static and outside the bot pool: each vehicle is instantiated at its spawn point and
	/// initialized from its VehicleInfo row and incLevel with a new empty ActorData. The assert
	/// checks for the row before its prefab path is read.
	/// </summary>
	public static GameObject SpawnVehicle(VehicleItem vehicle)
	{
		VehicleInfo _vehicleBase = DAO<VehicleInfo>.GetById(vehicle.dbid);
		Assert.Be(_vehicleBase!=null, string.Format("invalid vehicle data id : {0}", vehicle.dbid));
		
		string path = string.Format(Constant.Path_AI + "{0}", _vehicleBase.szPrefabPath);
		Object prefab = ResManager.GetInstance().Load(path, false);
		GameObject go = GameObject.Instantiate(prefab, vehicle.SpawnPoint.transform.position, vehicle.SpawnPoint.transform.rotation) as GameObject;
		
		VehicleController vehicle_ctrl = go.GetComponent<VehicleController>();
		vehicle_ctrl.Type = vehicle._type;
		
		ActorData data = new ActorData();

		vehicle_ctrl.InitWithData(data, _vehicleBase, vehicle.incLevel);
		
		vehicle_ctrl.Spawn();
		
		return go;
	}

	#region AutoFighter

	/// <summary>
	/// Arms a one-shot check in OnAIDead for the moment no pawn is left alive; the arguments are
	/// stored until then.
	/// </summary>
	public void StartAllDeadCheck(int eventID, bool notifyShowResult, bool notifyShowAwardTime, bool notifyPlayerMove,float notifyPlayerMoveDelayTime)
	{
		_checkAllDead = true;
		
		_eventIDOnAllDead = eventID;
		_notifyShowResultOnAllDead = notifyShowResult;
		_notifyShowAwardTimeOnAllDead = notifyShowAwardTime;
		_notifyPlayerMoveOnAllDead = notifyPlayerMove;
		_notifyPlayerMoveOnAllDeadDelayTime = notifyPlayerMoveDelayTime;
	}

	/// <summary>
	/// Listeners hear every id, including 0 and negative ones, but only positive ids reach
	/// OnEventFire and can queue waves.
	/// </summary>
	public void FireEvent(int eventID)
	{	
		TriggerEvent_OnWaveDead(eventID);
		if(eventID > 0)
			OnEventFire(eventID);
	}

	public void StartSpawnEnemy()
	{
		_isStart = true;
	}


	public void StopSpawnEnemy()
	{
		_isStart = false;
	}

	#endregion

	#region proceed to next stage

	/// <summary>
	/// Pauses spawning, moves the player to the route start after one second and resumes spawning
	/// one second later; nextStageEnterRoute holds the route between the two Invoke calls.
	/// </summary>
	public void ProceedToNextStage(Route enterRoute, StageType stageType =StageType.Pass)
	{
		//pause enemy spawning
		_pauseSpawn = true;

		//1s后把玩家传送到下一关开始路线出发点

		nextStageEnterRoute = enterRoute;
		Invoke("ProceedToNextStage_Transmit", 1.0f);

	}

	protected void ProceedToNextStage_Transmit()
	{
		// The cast needs the local player's agent to be an AIPlayer. The player is stopped before
		// the teleport and then sent toward its current bunker.
		AIPlayer aiPlayer = ((AIPlayer)ActorManager.Instance.LocalPlayer._aiAgent);
		aiPlayer.StopMove();

		ActorManager.Instance.LocalPlayer.transform.position=nextStageEnterRoute.GetStartPosition();

		//forcibly move to nearest bunker
		Bunker currentBunker = aiPlayer.CurrentBunker;
		aiPlayer.FindPathToPos(currentBunker.gameObject.transform.position, currentBunker);

		Invoke("ProceedToNextStage_Finish", 1.0f);

	}

	protected void ProceedToNextStage_Finish()
	{
		_pauseSpawn = false;
	}

	#endregion

	#region tutorial

	public void NotifySpawnNextTutorialWave()
	{
		// Pre-increment: the first call fires event 1, the next event 2, and so on.
		FireEvent(++_tutorialWaveEventID);
	}
	#endregion

	#region AutoFight

	public void AddEventListener(LevelEventListener listener)
	{
		_eventListeners.Add(listener);
	}

	public void ClearEventListener()
	{
		_eventListeners.Clear();
	}

	protected void TriggerEvent_OnUnitSpawn(GameObject spawn)
	{
		SpawnEventArgs args = new SpawnEventArgs();
		args.sender = gameObject;
		args.spawn = spawn;

		for (int i = 0; i < _eventListeners.Count; ++i)
		{
			_eventListeners[i].OnUnitSpawn(args);
		}
	}

	protected void TriggerEvent_OnWaveDead(int eventIDOnWaveAllDead)
	{
		WaveAllDeadEventArgs args = new WaveAllDeadEventArgs();
		args.sender = gameObject;
		args.eventID = eventIDOnWaveAllDead;
		
		for (int i = 0; i < _eventListeners.Count; ++i)
		{
			_eventListeners[i].OnWaveAllDead(args);
		}
	}

	public void OnPlayerEvent(AIPlayer player, PlayerEvent evtType)
	{
		for (int i = 0; i < _waves.Length; i++)
		{
			SpawnWaveConfig wave = _waves[i];
			wave.OnPlayerEvent(player, evtType);
		}
	}
	
	/// <summary>
	/// Only the first wave that claims the dead unit is handled. If that wave has finished spawning
	/// and has no living bots, its all-dead event fires, after the closing cutscene when
	/// AfAnimatorID is set.
	/// </summary>
	public void OnAIDead(GameObject ai)
	{
		for (int i = 0; i < _waves.Length;i++)
		{
			SpawnWaveConfig wave = _waves[i];
			if (wave.OnUnitDead(ai))
			{
				if (wave.IsFinished && wave.GetAlivedBotsCount()<=0)
				{
					if (wave.AfAnimatorID != 0)
					{
						// The event fires from the cutscene callback, so it waits for the
						// cutscene, and the break skips the direct FireEvent below.
						GameRoutineAnimation.Instance.Playecutscenes(wave.AfAnimatorID, () =>
						{
							if(wave.eventIDOnWaveAllDead > 0)
							{
								FireEvent(wave.eventIDOnWaveAllDead);
							}
						});
						break;
					}
					if(wave.eventIDOnWaveAllDead > 0)
					{
						FireEvent(wave.eventIDOnWaveAllDead   );
					}
				}
				
				break;
			}
		}

		// AlivedBots counts Pawn.AlivedPawns, so a living pawn from any wave keeps the check
		// armed.
		if (_checkAllDead && AlivedBots == 0)
		{
			if (_eventIDOnAllDead > 0)
				FireEvent(_eventIDOnAllDead   );
			
			if (_notifyPlayerMoveOnAllDead){
                
                ActionController monster = ActorManager.Instance.LocalPlayer;
                // The player is made invincible with a 1.5 second argument before being told to
                // move on.
                monster.SetInvincible(true , 1.5f);

				NotifyPlayerMove();
            }
            
			// One StartAllDeadCheck call yields one all-dead handling.
			_checkAllDead = false;
		}

		// Listeners get the death after wave and all-dead handling, so events fired above reach
		// them first.
		UnitDeadEventArgs args = new UnitDeadEventArgs();
		args.sender = gameObject;
		args.dead = ai;
		for (int i = 0; i < _eventListeners.Count;++i)
		{
			_eventListeners[i].OnUnitDead(args);
		}
	}



	private void NotifyPlayerMove()
	{
		AIPlayer aiPlayer = (ActorManager.Instance.LocalPlayer._aiAgent as AIPlayer);
		aiPlayer.OnNotifyMove();
	}

	#endregion

	/// <summary>
	/// Fills the starting wave's random groups from randomSpawnWaveTemplate. It then fires the
	/// wave's start event, after the opening cutscene when BeAnimatorID is set.
	/// </summary>
	public void OnWaveSpawnStart(SpawnWaveConfig wave)
	{
		wave.RandomSpawnGroupItem(this, randomSpawnWaveTemplate);

		if (wave.BeAnimatorID != 0)
		{
			GameRoutineAnimation.Instance.Playecutscenes(wave.BeAnimatorID, () =>
			{
				if (wave.eventIDOnWaveStart > 0)
				{
					FireEvent(wave.eventIDOnWaveStart);
				}
			});
		}
		else if (wave.eventIDOnWaveStart > 0)
		{
			FireEvent(wave.eventIDOnWaveStart);
		}


		//波次第一波执行射击时关闭准星显示并引导
		if(Instance._waves.Length > 0 && Instance._waves[0].BeAnimatorID == 0 && FrameWork.Singleton<SectionManager>.Instance.CurLevelId != 100103
			&& GlobalMiscData.Instance._gameMode != GlobalMiscData.GameMode.TargetRange && !PVEUIManager.Instance.indicator.isShowedTargetTask) {
			PVEUIManager.Instance.HideAttackControl(true);
			PVEUIManager.Instance.crosshairMng.gameObject.SetActive(false);
			PVEUIManager.Instance.indicator.TaskShow();
			PVEUIManager.Instance.indicator.isShowedTargetTask = true;
		}
	}
	
	public void OnWaveSpawnEnd(SpawnWaveConfig wave)
	{
		if (wave.eventIDOnWaveFinish > 0)
		{
			FireEvent(wave.eventIDOnWaveFinish);
		}
	}

	public void TalkFame(Color colorup,string up,Color colordown, string down)
	{
		PVEUIManager.Instance.ShowTalkFarm(colorup,up,colordown,down);
	}
	
	/// <summary>
	/// The task phase is updated first, so the phase check below compares against the phase after
	/// this event.
	/// </summary>
	public void OnEventFire(int eventID)
	{
		TaskEventData data = new TaskEventData();
		TaskManager.Instance.OnUpdateTaskPhase(data);
		
		CurEventID = eventID;
		for(int i = 0 ; i < _waves.Length ; ++i)
		{
			SpawnWaveConfig wave = _waves[i];
			
			if(wave.eventID == eventID)
			{
				// A TaskPhaseID of 0 matches any phase.
				if (wave.TaskPhaseID == 0 || wave.TaskPhaseID == TaskManager.Instance.CurTaskPhase)
				{
					switch(wave.activeType) 
					{
					case SpawnWaveActiveType.EVENT:
						// EVENT waves are queued only when maxRepeatCount is 0 or less or
						// CanRepeat is true. EVENT_AUTO waves are queued on every matching event,
						// even if already in the queue.
						if (wave.maxRepeatCount <= 0 || wave.CanRepeat)
						{


							_waveQueue.Enqueue(wave);
						}

						break;
					case SpawnWaveActiveType.EVENT_AUTO:
						_waveQueue.Enqueue(wave);
						break;
					}
				}
			}
			// The talk frame check ignores the task phase and matches on TalkFarmId alone.
			if(wave.TalkFarmId == eventID)
			{
				TalkFame(wave._upColor,wave.keyup,wave._downColor,wave.keydown);
			}
		}
	}
    
    /// <summary>
    /// Advances the task phase and, for the first wave bound to the new phase, replaces the queue
    /// with that wave if it is EVENT or EVENT_AUTO. The loop stops at that first matching wave
    /// whatever its type, so a matching AUTO or TIMER wave leaves the queue unchanged.
    /// </summary>
    public void OnTaskPhaseEventFire()
    {
        TaskEventData data = new TaskEventData();
        TaskManager.Instance.OnUpdateTaskPhase(data);
		// The finish flag is cleared even when no wave matches the new phase.
		_isAllWaveFinish = false;
		
        for(int i = 0 ; i < _waves.Length ; ++i)
		{
			SpawnWaveConfig wave = _waves[i];
			if (wave.TaskPhaseID == TaskManager.Instance.CurTaskPhase)
			{
				switch(wave.activeType) 
				{
				case SpawnWaveActiveType.EVENT:
                    _waveQueue.Clear();
					if (wave.maxRepeatCount <= 0 || wave.CanRepeat)
					{

						
						_waveQueue.Enqueue(wave);
					}
					break;
				case SpawnWaveActiveType.EVENT_AUTO:
                    
                    _waveQueue.Clear();
                    _waveQueue.Enqueue(wave);
					break;
				}
                break;
			}
		}
    }
}
