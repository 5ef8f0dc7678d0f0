/*
 * Runs one battle scene. Awake publishes this component as Instance, subscribes its handlers to
 * level events and finds the PvpGameRoutine on LevelConfig, and OnDestroy undoes all of it.
 * StartLevel prepares network IDs and the effect agent, then clears battle data and starts
 * background music. While the level runs, LateUpdate raises left or right warnings for living
 * enemies off screen, and the handlers react to the last enemy dying, to UI locking and to offline
 * rebirth. Static Pause and TimeScale wrap Unity's global time scale so that pausing and resuming
 * restore the wanted speed.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Outset
{
    public class LevelManager : MonoBehaviour
    {
        /// <summary>
        /// Static, so the pause state and the saved scale outlive any one scene and are shared by
        /// all instances.
        /// </summary>
        private static bool         _pause = false;
        private static float        _timeScaleWanted = 1;

        public bool                 isDebug;                                          // 本地调试开关
        public bool                 robotDebug;                                       // 机器人模式
        public DebugMode            debugMode;

        public GameObject           _player;
        public GameObject           _client;

        private ActorManager        _actorManager;

        public float                _groudHeight;

        public int                  _aiLevel        = 1;                              // 通过地图设置AI等级
        private static LevelManager _instance;

        private MMEffectAgent       _effectAgent;

        // 战斗开始，结束背景音乐
        public GameObject           _battleUI;

        public AudioClip[]          _backgroundMusic;
        public AudioClip            _winMusic;
        public AudioClip            _failedMusic;

        private AudioSource         _audioSource;
        private PvpGameRoutine      _pvpGameRoutine;
        private bool                _enemyLeft    = false;
        private bool                _enemyRight   = false;

        public static bool Pause
        {
            get { return _pause; }
            set
            {
                // Saves the current scale only on the change from running to paused; otherwise
                // pausing twice would save 0. For example, at scale 0.5, pausing stores 0.5 and
                // sets 0, and unpausing restores 0.5.
                if (value && !_pause)
                {
                    _timeScaleWanted = Time.timeScale;
                }
                _pause = value;
                if (_pause)
                {
                    Time.timeScale = 0;
                }
                else
                {
                    Time.timeScale = _timeScaleWanted;
                }
            }
        }

        public static float TimeScale
        {
            get { return Time.timeScale; }
            set
            {
                // While paused, the new value is only remembered and takes effect when Pause is
                // set to false.
                if (Pause)
                {
                    _timeScaleWanted = value;
                }
                else
                {
                    // Keeps fixed steps at 30 per real second. For example, at scale 0.5,
                    // fixedDeltaTime becomes 0.5/30 ≈ 0.0167 game seconds, which pass in 1/30 of a
                    // real second.
                    Time.timeScale = value;
                    // 目的：在动作帧数不变的情况下更改time.timescale
                    Time.fixedDeltaTime = Time.timeScale * 1.0f / 30f;
                }
            }
        }

        public ActorManager ActorManager
        {
            get { return _actorManager; }
        }

        public bool LevelEnd
        {
            get;
            set;
        }

        public static LevelManager Instance
        {
            // Null before a LevelManager's Awake and again after its OnDestroy.
            get
            {
                return _instance;
            }
        }

        private void TryToUseDebugData(ActorData data)
        {
            // Applies only inside the editor with isDebug on. It overwrites the given data's stats
            // from debugMode.debugPlayer and appends three skills, so calling it twice adds the
            // skills twice.
            if (!UnityEngine.Application.isEditor || !isDebug)
            {
                return;
            }
            data.hp = debugMode.debugPlayer.hp;
            data.armor = debugMode.debugPlayer.armor;
            data.criticalPercent = debugMode.debugPlayer.critPercent;
            data.speed = debugMode.debugPlayer.speed;
            data.propStrength = debugMode.debugPlayer.propStrength;
            data.propCdFactor = debugMode.debugPlayer.propCdFactor;
            data.reloadSpeedFactor = 1.0f;
            data.skills.Add(new EquipSkill(0, 1001, debugMode.debugPlayer.grenadeCount, 0));
            data.skills.Add(new EquipSkill(0, 1002, debugMode.debugPlayer.rpgCount, 0));
            data.skills.Add(new EquipSkill(0, 1003, debugMode.debugPlayer.medicalKitCount, 0));
        }


        //播放战斗背景中的音乐
        public void PlayBackGround()
        {
            // A stored music setting of 0 skips playback. With an empty _backgroundMusic array,
            // Random.Range(0, 0) returns 0 and the index access throws.
            if (FrameWork.Singleton<LocalDataManager>.Instance.GetSettingMusicState() == 0)
            {
                return;
            }
     
            _audioSource.loop = true;
            int index = Random.Range(0, _backgroundMusic.Length);
            _audioSource.clip = _backgroundMusic[index];
            _audioSource.Play();
        }

        /// <summary>
        /// Replaces the looping background clip on the same source and plays it once; unlike
        /// PlayBackGround, it does not check the music setting.
        /// </summary>
        public void PlayWinMusic()
        {
            _audioSource.loop = false;
            _audioSource.clip = _winMusic;
            _audioSource.Play();
        }

        public void PlayFailedMusic()
        {
            _audioSource.loop = false;
            _audioSource.clip = _failedMusic;
            _audioSource.Play();
        }

        void Awake()
        {
            _instance = this;

            _actorManager = Outset.ActorManager.Instance;

            _audioSource = GetComponent<AudioSource>();
            EventDispatcher.RegEvent("SpawnEnemy", AddEnemy);
            EventDispatcher.RegEvent("LevelFinish", OnLevelFinish);
            EventDispatcher.RegEvent("LastEnemyDie", OnLastEnemyDie);
            EventDispatcher.RegEvent("LockAllControll", OnLockAllControll);
            EventDispatcher.RegEvent("EndTriggerEnter", OnEndTriggerEnter);
            EventDispatcher.RegEvent("PlayerReborn", PlayerReborn);
            EventDispatcher.RegEvent("LockPvpUiControll", OnLockPvpUiControll);
            EventDispatcher.RegEvent("OfflineReborn", OfflineReborn);

            // Needs a scene object named LevelConfig, or this line throws; InitialLevel and
            // GetRandomBunker rely on the routine found here.
            _pvpGameRoutine = GameObject.Find("LevelConfig").GetComponent<PvpGameRoutine>();
        }
        void Start()
        {
         // Sent in Start, after the Awake calls of the scene's objects, so listeners registered in
         // Awake receive it.
         EventDispatcher.SendEvent("OnEnterPvpGame");
        }
        void OnDestroy()
        {
            EventDispatcher.SendEvent("OnLeavePvpGame");
            EventDispatcher.UnRegEvent("SpawnEnemy", AddEnemy);
            EventDispatcher.UnRegEvent("LevelFinish", OnLevelFinish);
            EventDispatcher.UnRegEvent("LastEnemyDie", OnLastEnemyDie);
            EventDispatcher.UnRegEvent("LockAllControll", OnLockAllControll);
            EventDispatcher.UnRegEvent("EndTriggerEnter", OnEndTriggerEnter);
            EventDispatcher.UnRegEvent("PlayerReborn", PlayerReborn);
            EventDispatcher.UnRegEvent("LockPvpUiControll", OnLockPvpUiControll);
            EventDispatcher.UnRegEvent("OfflineReborn", OfflineReborn);

            _pvpGameRoutine = null;

            _instance = null;
        }

        //清理掉可能鼓存的静态数据
        public static void ClearStaticData()
        {
            HObjectManager.ClearAllDic();
        }

        /// <summary>
        /// Order matters: InitialLevel creates _effectAgent, which the Play...Audio methods need.
        /// LevelEnd is reset so that a previous finish does not carry over.
        /// </summary>
        public void StartLevel(int levelID)
        {
            LevelEnd = false;

            InitialLevel(0);

            //pvp测试
            StartLevel();
            PVEUIManager.Instance.HideBattleControl();
        }

        // 初始化PVP地图
        public void InitialLevel(int level_id)
        {
            _pvpGameRoutine.InitNetID();

            // Keeps the instantiated prefab's MMEffectAgent; every method that plays or stops
            // through _effectAgent throws a null reference if called before this.
            GameObject audio_config = Object.Instantiate(ResManager.GetInstance().Load("Prefabs/Env_audio_config", false)) as GameObject;
            _effectAgent = audio_config.GetComponent<MMEffectAgent>();
        }

        // 侧方出现警示
        void LateUpdate()
        {
            // Uses the screen coordinates of living enemies: x below 0 means off the left edge and
            // x above Screen.width off the right. For example, an enemy at screen x −40 sets the
            // left warning. The loop stops once both sides are flagged.
            bool warningL = false;
            bool warningR = false;
            List<ActionController> actors = _actorManager.GetEnemyBysID(GROUP_ID.Enemy);
            if (actors != null)
            {
                Camera cam = PVECameraController.Instance.Core;
                Vector3 p = Vector3.zero;
                for (int i = 0; i < actors.Count; i++)
                {
                    if (!actors[i].IsAlived) continue;
                    p = cam.WorldToScreenPoint(actors[i].transform.position);
                    if (p.x < 0) warningL = true;
                    if (p.x > Screen.width) warningR = true;
                    if (warningL && warningR) break;
                }
            }
            // Sends ShowEnemyWarning only when either flag changes, not every frame.
            if (warningL != _enemyLeft || warningR != _enemyRight)
            {
                _enemyLeft = warningL;
                _enemyRight = warningR;
                EventDispatcher.SendEvent("ShowEnemyWarning", _enemyLeft, _enemyRight);
            }
        }

        private System.Object[] OnLockAllControll(bool needCallBack, System.Object[] options)                 //UI 面板展开和收缩操作排斥
        {
            // options[0] true hides the battle UI, and false shows it again.
            _battleUI.SetActive(!(bool)options[0]);
            return null;
        }

        private System.Object[] OnLockPvpUiControll(bool needCallBack, System.Object[] options)
        {
            return null;
        }

        private void StartLevel()
        {
            FrameWork.Singleton<PVEGameManager>.Instance.ClearBattleData();
            //切换背景音乐为战斗音乐
            PlayBackGround();
        }

        public void PlayComboAudio()
        {
            _effectAgent.Play("combo_kill");
        }

        public void PlayGrandAudio()
        {
            // Integer Random.Range excludes 5, so the name is grand1 to grand4; PlayHeadshotAudio
            // picks headshot1 to headshot4 the same way.
            int index = UnityEngine.Random.Range(1, 5);
            _effectAgent.Play(string.Format("grand{0}", index));
        }

        public void PlayHeadshotAudio()
        {
            int index = UnityEngine.Random.Range(1, 5);
            _effectAgent.Play(string.Format("headshot{0}", index));
        }

        public void PlayHeartbeatAudio()
        {
            _effectAgent.Play("heartbeat");
        }

        public void StopHeartBeatAudio()
        {
            _effectAgent.Stop("heartbeat");     
        }

        public void PlayWinAudio()
        {
            PlayWinMusic();
        }

        public void PlayFailedAudio()
        {
            PlayFailedMusic();
        }

        private System.Object[] AddEnemy(bool needCallBack, System.Object[] options)
        {
            return null;
        }

        private System.Object[] OnLevelFinish(bool needCallBack, System.Object[] options)
        {
            AudioManager.Instance.StopBackground();

            return null;
        }

        // 特写镜头中走到目的地，结束特写镜头
        private System.Object[] OnEndTriggerEnter(bool needCallBack, System.Object[] options)
        {
            // Requires a registered local player; with none, LocalPlayer is null and this throws.
            _actorManager.LocalPlayer._aiAgent.OnBattleFinish(true);

            return null;
        }

        private System.Object[] OnLastEnemyDie(bool needCallBack, System.Object[] options)

        {
            // Expects options in the order success flag, AIBehaviorAgent, ActionController; other
            // types fail the casts.
            bool isSuccess = (bool)options[0];
            AIBehaviorAgent agent = (AIBehaviorAgent)options[1];
            ActionController ac = (ActionController)options[2];
            EventDispatcher.SendEvent("SlowTime", 0.2f, 1.5f);
            // This class subscribes to LockAllControll in Awake, so its own OnLockAllControll
            // handler hides the battle UI.
            EventDispatcher.SendEvent("LockAllControll", true);
            //镜头开启特写

            EventDispatcher.SendEvent("LookAtTarget", agent.AcOwner._spine);

            Debug.Log(string.Format("OnLastEnemyDie {0} {1} {2}", isSuccess, agent, ac));
            LevelEnd = true;
            return null;
        }

        private System.Object[] PlayerReborn(bool needCallBack, System.Object[] options)
        {
            return null;
        }

        public Bunker GetRandomBunker(int side, int sidePos)
        {
            return _pvpGameRoutine.GetRandomBunker(side, sidePos);
        }

        private System.Object[] OfflineReborn(bool needCallBack, System.Object[] options)
        {
            // These casts unbox, so options must hold boxed int values; other numeric types throw.
            int netID = (int)(options[0]);
            int side = (int)(options[1]);
            StartCoroutine(UpdateReborn(netID, side));

            return null;
        }

        /// <summary>
        /// Counts down 3 seconds of scaled time. While Pause holds the time scale at 0, deltaTime
        /// is 0 and the wait does not advance. It then calls PlayerReborn with netID, side and a
        /// random value from 0 to 998.
        /// </summary>
        System.Collections.IEnumerator UpdateReborn(int netID, int side)
        {
            float timeCount = 3.0f;
            while (timeCount > 0)
            {
                timeCount -= Time.deltaTime;
                yield return null;
            }

            object[] options = new object[3];
            options[0] = netID;
            options[1] = side;
            options[2] = UnityEngine.Random.Range(0, 999);
            PlayerReborn(false, options);
        }
    }
}
