/*
 * Runs one PVE battle scene from entry to result. Start calls the SDK, picks the background music,
 * then either plays an entry cutscene or sets up the local player right away. In both cases it
 * registers the win and lose handlers and calls StartGame. StartGame resets task and battle state,
 * starts the tasks for the current or debug level, spawns the player and brings it to the bunker
 * found by bunker0Name, in the way _enterMode selects. A coroutine then waits for the player's
 * master weapon before it swaps in the matching animator controller, and the win and lose handlers
 * end the game and send Battle_Win_Event with the result.
 */
using Outset;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FrameWork;
using DG.Tweening;
using BehaviorDesigner.Runtime;

public class GameRoutine : MonoBehaviour
{
    /// <summary>
    /// Copied into closeUpTypes, keyed by closeUpType, only in the entry-cutscene branch of Start.
    /// Two entries with the same closeUpType make Dictionary.Add throw.
    /// </summary>
    public CloseUpNormalEvent[] closeUpConfigs;


    public enum EnterMode
    {
        MOVE_BY_PATH,               // the default way to enter, move by the path
        CROUCH_AT_BUNKER,
        MOVE_AFTER_SHOW ,
    };
    public enum Weather
    {
        Default,
        Rain,
        Fog

    }

    /// <summary>
    /// Only Rain has an effect here: Start schedules DelayRain after DelayRainTime seconds.
    /// </summary>
    public Weather _stageWeather = Weather.Default;
    public float DelayRainTime = 0;

    [Tooltip("是否在编辑模式下运行任务")]
    public bool isDebugLevel = false;               // 是否在编辑模式下运行
    [Tooltip("关卡ID")]
    public int DebuglevelID = -1;
    /// <summary>
    /// Must be assigned. It gives the spawn position and rotation in CreatePlayer, the player's
    /// TargetForward in Init, and the placement in MakePlayerEnter.
    /// </summary>
    public Transform enterPoint = null;

    private string enterPointPlayerName = "Player_Spawn_Points";
    /// <summary>
    /// Name of a child of this object, looked up only by MakePlayerEnterAfterShow.
    /// </summary>
    private string enter0Name = "EnterPoint";
    /// <summary>
    /// Scene object found with GameObject.Find by DirectEnterGame and MakePlayerGetPosition. If no
    /// object has this name, Find returns null and the .gameObject access throws.
    /// </summary>
    private string bunker0Name = "Bunker0";
    public EnterMode _enterMode;

    //改剧情动画镜头ID
    [Tooltip("入场剧情镜头特写动画")]
    public int _EnterBattleAnimation = 0;//入场剧情特写动画ID 默认是0
    [Tooltip("退场剧情镜头特写动画")]
    public int _ExitBattleAnimation = 0;//退场剧情特写动画ID 默认是0
    private Dictionary<GameEndCloseUpType, CloseUpNormalEvent> closeUpTypes = new Dictionary<GameEndCloseUpType, CloseUpNormalEvent>();

    /// <summary>
    /// Set by Init from the local player's AI agent. It stays null until StartGame has run, and
    /// WaitWeapon relies on it.
    /// </summary>
    AIPlayer player;
    bool _isWin;
    /// <summary>
    /// Holds the failed task last seen by OnGameLose, as exposed through FailedTask.
    /// </summary>
    Task _failed;
    public Task FailedTask { get { return _failed; } }
    /// <summary>
    /// Removes the win and lose handlers so the event singleton keeps no reference to this
    /// destroyed object, then calls the SDK's EnterBattle with true.
    /// </summary>
    void OnDestroy()
    {
        UnRegisterGameEvent();
        SDK.SniperSDKMgr.GetInstance().EnterBattle(true);
        Debug.Log("exitBattle");
    }
    void Start()
    {
        Debug.Log("enterBattle");
        SDK.SniperSDKMgr.GetInstance().EnterBattle(false);

        // PVE音效播放
        if(FrameWork.Singleton<SectionManager>.Instance.CurLevelId != 100001)
        {
            if(FrameWork.Singleton<SectionManager>.Instance.stageLevel != null)
                PVELevelManager.Instance.PlayBackGround(FrameWork.Singleton<SectionManager>.Instance.stageLevel.music);
        }
        else
        {
            PVELevelManager.Instance.PlayTurFirstBGM();
        }
        //判断是否有剧情镜头
        GameObject playerObj = null; ;
        // With a nonzero cutscene id, all player setup runs in the cutscene's completion callback,
        // so no player exists until the cutscene ends. Only this branch fills closeUpTypes, and it
        // skips the trial-weapon display.
        if (_EnterBattleAnimation != 0)
        {
            GameRoutineAnimation.Instance.Playecutscenes(_EnterBattleAnimation, () =>
            {
                playerObj = CreatePlayer();
                playerObj.SetActive(true);
                //重置暂存数据
                FrameWork.Singleton<PVEGameManager>.Instance.DataManager.ResetTempData();
                ActionController ac = playerObj.GetComponent<ActionController>();
                ActorData data = InitPlayerData();
                ac.InitWithData(data);
                ActorManager.Instance.RegisterActor(ac, GROUP_ID.LocalPlayer);
                PVECameraController.Instance.Init(0);

                // Unsubscribing first keeps a second registration from adding the handlers twice.
                // Removing a handler that was never added does nothing.
                UnRegisterGameEvent();
                // Debug levels always get win and lose handlers. Otherwise PVP, Challenge and
                // stage ids 1020 and 1030 get none, so this object never ends those games.
                if (PVELevelManager.Instance.isDebug)
                {
                    RegisterGameEvent();
                }
                else if (GlobalMiscData.Instance._gameMode != GlobalMiscData.GameMode.PVP &&
               GlobalMiscData.Instance._gameMode != GlobalMiscData.GameMode.Challenge &&
              FrameWork.Singleton<SectionManager>.Instance.stageLevel.id != 1020 &&
               FrameWork.Singleton<SectionManager>.Instance.stageLevel.id != 1030)
                {
                    RegisterGameEvent();
                }

                for (int i = 0; i < closeUpConfigs.Length; i++)
                {
                    closeUpTypes.Add(closeUpConfigs[i].closeUpType, closeUpConfigs[i]);
                }
                // StartGame must run before AddPlayerAnimator, because StartGame's Init sets the
                // player field that WaitWeapon reads.
                StartGame();
                // 显示新手UI引导
                TutorialManager.CreateUITutorial();
                AddPlayerAnimator(playerObj, ac);
            });
        }
        else
        {
            playerObj = CreatePlayer();
            //重置暂存数据
            FrameWork.Singleton<PVEGameManager>.Instance.DataManager.ResetTempData();
            ActionController ac = playerObj.GetComponent<ActionController>();
            ActorData data = InitPlayerData();
            ac.InitWithData(data);
            ActorManager.Instance.RegisterActor(ac, GROUP_ID.LocalPlayer);
            PVECameraController.Instance.Init(0);

            UnRegisterGameEvent();
            if (PVELevelManager.Instance.isDebug)
            {
                RegisterGameEvent();
            }
            else if (GlobalMiscData.Instance._gameMode != GlobalMiscData.GameMode.PVP &&
           GlobalMiscData.Instance._gameMode != GlobalMiscData.GameMode.Challenge &&
          FrameWork.Singleton<SectionManager>.Instance.stageLevel.id != 1020 &&
           FrameWork.Singleton<SectionManager>.Instance.stageLevel.id != 1030)
            {
                RegisterGameEvent();
            }
            StartGame();
            // 显示新手UI引导
            TutorialManager.CreateUITutorial();
            AddPlayerAnimator(playerObj, ac);
            // Only TargetRange mode shows the trial weapon indicator.
            if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.TargetRange)
            {
                PVEUIManager.Instance.indicator.ShowTrialWeapon();
            }

            // 显示时间限制或者怪物数量限制
            PVEUIManager.Instance.indicator.ShowTaskLabel();
        }


        if (_stageWeather == Weather.Rain)
        {
            Invoke("DelayRain", DelayRainTime);
        }

    }

    /// <summary>
    /// 载入玩家动画器
    /// </summary>
    void AddPlayerAnimator(GameObject playerobj,ActionController ac)
    {
       // The animator is taken from the root of the spawned player. Its controller is replaced
       // later, once the weapon is known.
       Animator _animtor = playerobj.GetComponent<Animator>();
        StartCoroutine(WaitWeapon(_animtor,ac));
       
    }

    /// <summary>
    /// Polls every frame until the master weapon exists. It then loads a controller from a path
    /// built on the weapon's prefab name: for prefab_name "A" the path is
    /// "BattlePlayerAnimator/Mc_Base_A". If nothing loads, the animator keeps its current
    /// controller.
    /// </summary>
    IEnumerator WaitWeapon(Animator animator, ActionController ac)
    {
        yield return new WaitUntil(() =>
        {
            return player._weaponManager.MasterWeapon != null;
        });
        string Anipath = "BattlePlayerAnimator/Mc_Base_" + player._weaponManager.MasterWeapon.WeaponInfo.prefab_name;
        UnityEngine.Object wpPrefab = ResManager.GetInstance().Load(Anipath, false);
        if (wpPrefab != null)
        {
            animator.runtimeAnimatorController = wpPrefab as RuntimeAnimatorController;
        }
        /*对兔子关卡进行剧情化改造，拿枪出场动作替换掉原本出场动作*/
        if (FrameWork.Singleton<SectionManager>.Instance.CurLevelId == 100103)
        {
            PVEUIManager.Instance.HideAttackControl(true);
            PVEUIManager.Instance.crosshairMng.gameObject.SetActive(false);
            ac.AIAgent.AniAgent.CrossFade("Base.Move.MoveUp", 1f);
            ac.AIAgent._weaponManager.MasterWeapon._weaponEffect.PlayPullOutSound();
        }
       
        // Runs in both Start branches, so the task label appears once the weapon is ready, also
        // after an entry cutscene.
        PVEUIManager.Instance.indicator.ShowTaskLabel();
    }

    /// <summary>
    /// Invoked after a delay, so the local player may be gone by then. The null check skips the
    /// rain sound in that case.
    /// </summary>
    void DelayRain()
    {
        if(ActorManager.Instance.LocalPlayer!=null)
        ActorManager.Instance.LocalPlayer._aiAgent._sndEffect.RainDay();
    }

    void RegisterGameEvent()
    {
        //注册游戏赢的事件
        FrameWork.Singleton<PVEGameEvents>.Instance.OnGameWin += OnGameWin;
        //注册游戏输的事件
        FrameWork.Singleton<PVEGameEvents>.Instance.OnGameLose += OnGameLose;
    }

    void UnRegisterGameEvent()
    {
        //注销游戏赢的事件
        FrameWork.Singleton<PVEGameEvents>.Instance.OnGameWin -= OnGameWin;
        //注销游戏输的事件
        FrameWork.Singleton<PVEGameEvents>.Instance.OnGameLose -= OnGameLose;
    }

    /// <summary>
    /// Requires the local player to be registered with ActorManager, which Start does before
    /// StartGame. The cast throws if the agent is not an AIPlayer.
    /// </summary>
    public void Init()
    {
        player = (AIPlayer)ActorManager.Instance.LocalPlayer._aiAgent;
        player.TargetForward = enterPoint;
    }

    /// <summary>
    /// Detaching the instance from any parent keeps it at scene root. It is renamed "Soldier" in
    /// place of the clone name.
    /// </summary>
    GameObject CreatePlayer()
    {
        GameObject player = GameObject.Instantiate(GameRoot.Instance.battlePlayer, enterPoint.position, enterPoint.rotation) as GameObject;
        player.transform.SetParent(null);
        player.name = "Soldier";
        return player;
    }

    /// <summary>
    /// Static and shared. Each InitPlayerData call clears and refills this one list and gives its
    /// reference to actorData.skills, so an earlier ActorData sees the new contents.
    /// </summary>
    static List<EquipSkill> skills = new List<EquipSkill>();
    /// <summary>
    /// Builds the player's stats from the server role. sp starts at 0 of 20000, and only slot 0 of
    /// the three weapon slots is filled. Speed is 5 times (1 + moveSpeedFactor), so 0.2 gives 6;
    /// the reload factor 0.1 gives 1.1. Tutorial mode leaves skills unset. Without a role, only a
    /// debug run in the editor gets data.
    /// </summary>
    private ActorData InitPlayerData()
    {
        UserRoleInfo role = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo;
        ActorData actorData = new ActorData();
        if (role != null)
        {
            actorData.hp = role.roleAttr.maxHp;
            actorData.sp = 0;
            actorData.totalSp = 20000;
            actorData.armor = role.roleAttr.defense;
            actorData.playerWeapons = new WeaponData[3];
            actorData.playerWeapons[0] = role.GetPrimaryWeapon();

            actorData.criticalPercent = role.roleAttr.critRate;
            actorData.reloadSpeedFactor = (1+role.roleAttr.reloadSpeedFactor);
            actorData.propCdFactor = role.roleAttr.propCdFactor;
            actorData.speed = 5 * (1+role.roleAttr.moveSpeedFactor);
            actorData.hat = role.srvData.hat;
            actorData.mask = role.srvData.mask;
            actorData.propStrength = role.roleAttr.propStrength;
            if(GlobalMiscData.Instance._gameMode!=GlobalMiscData.GameMode.Tutorial)
            {
                skills.Clear();
                AddSkill(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primarySkill, FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.GetPrimarySkillCount());
                AddSkill(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.secondarySkill, FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.GetSecondarySkillCount());
                actorData.skills = skills;
            }
        }
        else if (PVELevelManager.Instance.isDebug && Application.isEditor)
        {
            PVELevelManager.Instance.TryToUseDebugData(actorData);
        }

        return actorData;
    }
    /// <summary>
    /// An item id of 0 adds nothing. Otherwise it looks up the SkillBase row whose iItemResId
    /// equals the item id and skips the skill if no row exists. A count of 0 adds a fixed
    /// EquipSkill(0, 1, 3, 0) in place of the found skill.
    /// </summary>
    private void AddSkill(int SkillItemID, int SkillCount)
    {
        int skillId = SkillItemID;
        if (skillId == 0)
            return;
        int skillCount = SkillCount;
        var skillbase = DAO<SkillBase>.GetInfoWithCondition("SkillBase", "iItemResId" , skillId);
        if (skillbase == null)
            return;
        EquipSkill skill = new EquipSkill(0, skillbase.id, skillCount,0);
        if (skillCount == 0)
            skill = new EquipSkill(0, 1, 3,0);
        skills.Add(skill);
    }
    /// <summary>
    /// Resets task, pawn and battle data before Init and before enemies spawn. The debug path sets
    /// the sub-level and tasks before PVELevelManager.GameStart, while the normal path starts the
    /// level first and then loads the current level's tasks.
    /// </summary>
    public void StartGame()
    {
        GameRoot.Instance.ResumeGame();
        //先初始化任务，再进行刷怪
        FrameWork.Singleton<TaskManager>.Instance.Clear();
        Pawn.AlivedPawns.Clear();
        FrameWork.Singleton<PVEGameManager>.Instance.ClearBattleData();
        Init();
        if (isDebugLevel)
        {
            FrameWork.Singleton<SectionManager>.Instance.SetSubLevelId(DebuglevelID);
            FrameWork.Singleton<TaskManager>.Instance.InitTaskWithStageId(DebuglevelID, 0);
            //调试模式下逐条战斗信息启动
            PVELevelManager.Instance.GameStart();
            LevelScoreManager.Init(FrameWork.Singleton<SectionManager>.Instance.CurLevelId);
        }
        else
        {
            PVELevelManager.Instance.GameStart();
            FrameWork.Singleton<TaskManager>.Instance.InitTaskWithStageId(FrameWork.Singleton<SectionManager>.Instance.CurLevelId, 0);
            LevelScoreManager.Init(FrameWork.Singleton<SectionManager>.Instance.CurLevelId);
        }

        //开始战斗后上线
        player.AcOwner.Spawn();

        // CROUCH_AT_BUNKER sends the player straight to the bunker, and MOVE_BY_PATH first places
        // it at enterPoint and then paths to cover. MOVE_AFTER_SHOW hides the UI, plays Idle and
        // delays the bunker entry by the length of the current layer-0 state.
        switch (_enterMode)
        {
            case EnterMode.CROUCH_AT_BUNKER:
                DirectEnterGame();
                break;
            case EnterMode.MOVE_BY_PATH:
                FindPathEnterGame();
                break;
            case EnterMode.MOVE_AFTER_SHOW:
                PVEUIManager.Instance.Hide();
                player.AniAgent.animator.Play("Base.Idle");
                Invoke("DirectEnterGame", player.AniAgent.animator.GetCurrentAnimatorStateInfo(0).length);
                break;
        }

        // Hides the whole parent container of the timer, not just the timer.
        Transform timmerContainer = PVEUIManager.Instance.indicator.timmer.transform.parent;


        timmerContainer.gameObject.SetActive(false);

        // 开始任务
        TaskLevel.Instance.StartSpawnEnemy();
        FrameWork.Singleton<TaskManager>.Instance.OnGameStart(null);

        PVEUIManager.Instance.EnableAwardMode(false);

    }

    /// <summary>
    /// Goes to the bunker directly with GotoBunker0, without placing the player at an entry point
    /// first.
    /// </summary>
    void DirectEnterGame()
    {
        GameObject bunker = GameObject.Find(bunker0Name).gameObject;
        Bunker _bunker = bunker.GetComponent<Bunker>();

        player.GotoBunker0(_bunker);
    }
    /// <summary>
    /// Places the player at the enter0Name child and hides the battle controls. In BossMode.Stand
    /// it waits 1.5 seconds before pathing to cover; otherwise it paths at once.
    /// </summary>
    public void MakePlayerEnterAfterShow()
    {
        Transform ePoint = transform.Find(enter0Name);
        player.cachedTr.position = ePoint.position;
        player.cachedTr.rotation = ePoint.rotation;
        PVEUIManager.Instance.HideBattleControl();
        if (TaskLevel.Instance.bossMode == BossMode.Stand)
        {
            Invoke("MakePlayerGetPosition", 1.5f);
        }
        else
        {
            MakePlayerGetPosition();
        }
    }

    void FindPathEnterGame()
    {
        PVEUIManager.Instance.HideBattleControl();

        MakePlayerEnter();
        MakePlayerGetPosition();
    }

    void MakePlayerEnter()
    {
        GameObject ePoint = enterPoint.gameObject;
        player.cachedTr.position = ePoint.transform.position;
        player.cachedTr.rotation = ePoint.transform.rotation;
        player.cachedTr.forward = ePoint.transform.forward;
    }

    /// <summary>
    /// Paths the player to the cover position that the bunker reports, passing the bunker along.
    /// </summary>
    void MakePlayerGetPosition()
    {
        GameObject bunker = GameObject.Find(bunker0Name).gameObject;
        Bunker _bunker = bunker.GetComponent<Bunker>();


        Vector3 targetPos = _bunker.GetCoverPosition();

        player.FindPathToPos(targetPos, _bunker);

    }

    /// <summary>
    /// args must be a GameEventTaskFail, or gefa is null and the loop throws. Challenge games keep
    /// their handlers and send no end notice. Battle_Win_Event with false is sent for each failed
    /// task, and a TaskPlayerDead stops the loop, so _failed ends up as that task or else as the
    /// last one.
    /// </summary>
    void OnGameLose(PVEGameEvents.GameEventSender sender, PVEGameEvents.GameEventArgs args)
    {
        PVELevelManager.Instance.PlayCloseUpFailed();
        _isWin = false;
        if (!GlobalMiscData.Instance.isChallengeGame())
        {
            UnRegisterGameEvent();
            TaskManager.NotifyGameEnd(null);
        }
        GameEventTaskFail gefa = args as GameEventTaskFail;
        for (int i = 0; i < gefa.list.Count; i++)
        {
            _failed = gefa.list[i];
            if (gefa.list[i] is TaskPlayerDead)
            {
                TaskPlayerDead t = gefa.list[i] as TaskPlayerDead;
                EventDispatcher.SendEvent(BattleEventDef.Battle_Win_Event, _isWin);
                break;
            }
            else if (gefa.list[i] is TaskKillTarget)
            {
                TaskKillTarget t = gefa.list[i] as TaskKillTarget;
                EventDispatcher.SendEvent(BattleEventDef.Battle_Win_Event, _isWin);
            }
            else if (gefa.list[i] is TaskBossEscape)
            {
                TaskBossEscape t = gefa.list[i] as TaskBossEscape;
                EventDispatcher.SendEvent(BattleEventDef.Battle_Win_Event, _isWin);
            }
            else
            {
                EventDispatcher.SendEvent(BattleEventDef.Battle_Win_Event, _isWin);
            }
        }
    }

    /// <summary>
    /// With an exit cutscene the UI is hidden, and showing it again, the end notice and handler
    /// removal all wait for the cutscene callback. The result event is sent only when args is a
    /// GameEventTaskWin with a non-null list.
    /// </summary>
    void OnGameWin(PVEGameEvents.GameEventSender sender, PVEGameEvents.GameEventArgs args)
    {
        if (_ExitBattleAnimation != 0)//退场特写镜头
        {
            PVEUIManager.Instance.Hide();
            GameRoutineAnimation.Instance.Playecutscenes(_ExitBattleAnimation, () => 
            {
                PVEUIManager.Instance.Show();
                TaskManager.NotifyGameEnd(null);
                _isWin = true;
                UnRegisterGameEvent();

                GameEventTaskWin win = args as GameEventTaskWin;
                if (win == null || win.list == null)
                    return;
                EventDispatcher.SendEvent(BattleEventDef.Battle_Win_Event, _isWin);
            });
        }
        else
        {
            TaskManager.NotifyGameEnd(null);
            _isWin = true;
            UnRegisterGameEvent();
            GameEventTaskWin win = args as GameEventTaskWin;
            if (win == null || win.list == null)
                return;
            EventDispatcher.SendEvent(BattleEventDef.Battle_Win_Event, _isWin);
        }
    }

}
