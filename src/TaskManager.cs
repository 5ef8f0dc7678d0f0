/*
 * Builds a PVE stage's win and lose conditions as Task objects from LevelResult rows, passes
 * gameplay events on to subscribers of its events, and decides each frame whether the stage is
 * won, lost or ready for its next phase. Init hooks Update into GameRoot's frame callback. Once
 * OnGameStart or a phased reset sets _gameStart, each Update fires onUpdate and then runs
 * CheckGameEnd. DoTaskWin or DoTaskLose stores the decided result as a _notifyGameEnd closure, and
 * the TaskWin or TaskLose coroutine sends it after a delay, unless NotifyGameEnd has cleared it
 * first. Phased stages load one task_phase at a time.
 */
using FrameWork;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Outset;
using DG.Tweening;

public class TaskManager : Singleton<TaskManager>, PVEGameEvents.GameEventSender
{
    private delegate void GameEventNofifier();

    /// <summary>
    /// When false, CheckGameEnd does no checks and reports the game as over, so no task can win or
    /// lose the stage.
    /// </summary>
    public static bool enableCheckLevelEnd = true;

    /// <summary>
    /// Phase whose tasks are loaded now. The phased InitTaskWithStageId may move it one past the
    /// requested phase.
    /// </summary>
    private int curTaskPhase;
    /// <summary>
    /// Highest task_phase of the stage. It is only recomputed when the requested phase has no rows,
    /// and it is zeroed when phase 0 is requested.
    /// </summary>
    private int totalTaskPhase;
    private int _stageId;
    /// <summary>
    /// The failing task that ended the game, set in CheckGameEnd's lose branch.
    /// </summary>
    public Task CurFailtask;
    /// <summary>
    /// Set from outside this class. While true, the next CheckGameEnd pass advances to the next
    /// task phase instead of checking for a win.
    /// </summary>
    public bool IsPush;
    public bool IsNeedClose_Up;
    /// <summary>
    /// Keeps the challenge branch of CheckGameEnd from running again in the same phase after the
    /// move button has been shown.
    /// </summary>
    private bool IsShowPushButtton;
    /// <summary>
    /// Latches after the first win or lose, so that only one result is produced until Clear,
    /// OnRevival or the setter resets it.
    /// </summary>
    private bool _gameOverChecked;
    /// <summary>
    /// Gates Update. It is set by OnGameStart, OnRevival and the phased reset, and cleared by Clear
    /// and NotifyGameEnd.
    /// </summary>
    private bool _gameStart;
    public float _taskFailCallbackDelay;
    /// <summary>
    /// Pending end-of-game report, built by DoTaskWin or DoTaskLose and invoked by the TaskWin or
    /// TaskLose coroutine.
    /// </summary>
    private GameEventNofifier _notifyGameEnd;
    private float delaytimer;
    private List<Task> _taskList = new List<Task>();
    /// <summary>
    /// Default wait before reporting a win. CheckGameEnd overwrites it with the stage's delay
    /// before use, and TaskWin then sets it to 0.
    /// </summary>
    public float _taskWinCallbackDelay = 0.5f;
    /// <summary>
    /// Alive pawns copied in CheckGameEnd's challenge branch for KillAll to hide later. No code
    /// here removes entries.
    /// </summary>
    private List<Pawn> bots = new List<Pawn>();

    public int CurTaskPhase
    {
        get { return curTaskPhase; }
    }

    public int TotalTaskPhase
    {
        get { return totalTaskPhase; }
    }

    public bool GameOverChecked
    {
        get { return _gameOverChecked; }
        set { _gameOverChecked = value; }
    }

    public static List<Task> CurrentStageTaskList
    {
        get
        {
            // A new list is built on each read. It holds only valid tasks that are not failure
            // conditions, so lose-only tasks never appear.
            List<Task> list = new List<Task>();
            TaskManager _this = TaskManager.Instance;
            for (int i = 0; i < _this._taskList.Count; i++)
            {
                if (_this._taskList[i].IsValid && !_this._taskList[i].FailedWhenComplete)
                {
                    list.Add(_this._taskList[i]);
                }
            }
            return list;
        }
    }

    /// <summary>
    /// Drops all tasks and nulls most event subscribers, so every task must register again after a
    /// reset. onMultipleKill and onHoldBreath are not nulled here, and curTaskPhase, IsPush and
    /// bots are left unchanged.
    /// </summary>
    public void Clear()
    {
        _taskList.Clear();

        _stageId = 0;

        onGameStart = null;
        onKill = null;
        onGameEnd = null;
        onMissKill = null;
        onBossEscape = null;
        onUpdate = null;
        onHeadshoot = null;
        onLimbaShoot = null;
        onChestShoot = null;
        onDounbleHeadShoot = null;
        onTribleHeadShoot = null;
        onGemkill = null;
        onBombBoom = null;
        onUseSkill = null;
        onComboKill = null;
        onComboHeadShoot = null;
        onFire = null;
        onExecute = null;
        onRanklevel = null;
        onTargetEscape = null;
        onUpdateTaskPhase = null;
        onTaskStart = null;

        _gameStart = false;
        _gameOverChecked = false;

        _notifyGameEnd = null;
    }

    /// <summary>
    /// Must run before any of this runs per frame, since Update is only ever driven through
    /// GameRoot's onUpdate.
    /// </summary>
    public void Init()
    {
        GameRoot.Instance.onUpdate += Update;
        GameRoot.Instance.onDestroy += OnDestroy;
    }

    /// <summary>
    /// Reopens the game after a revive: it clears the game-over latch, restarts Update and lets
    /// each TaskPlayerDead task reset through its own OnRevival.
    /// </summary>
    public void OnRevival()
    {
        _gameOverChecked = false;
        _gameStart = true;
        for (int i = 0; i < _taskList.Count; i++)
        {
            if (_taskList[i] is TaskPlayerDead)
            {
                TaskPlayerDead t = _taskList[i] as TaskPlayerDead;
                if (t != null)
                {
                    t.OnRevival();
                }
            }
        }
    }
    // Use this for initialization
    void Start()
    {

    }

    void OnDestroy()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Nothing is checked before the game starts or after NotifyGameEnd.
        if (!_gameStart)
            return;
        {
            if (onUpdate != null)
            {
                // Tasks that track time get their per-frame tick from this event, which carries no
                // data.
                onUpdate(null);
            }
        }

        CheckGameEnd(true);
    }

    public void OnTaskStart(TaskEventData eventData)
    {
        if (onTaskStart != null)
        {
            onTaskStart(eventData);
        }
    }

    /// <summary>
    /// Setting _gameStart here is what lets Update begin ticking tasks and checking for the end of
    /// the game.
    /// </summary>
    public void OnGameStart(TaskEventData eventData)
    {
        _gameStart = true;
        if (onGameStart != null)
        {
            onGameStart(eventData);
        }

        DailyTaskService.Instance.GetTaskInfo();
    }

    public void OnKill(TaskEventData eventData)
    {
        if (onKill != null)
        {
            onKill(eventData);
        }

        // Kills are also counted toward daily tasks, whether or not any stage task listens.
        DailyTaskService.Instance.CheckDailyTask(eventData, DailyTaskType.KillTarget);
    }

    public void OnMissKill(TaskEventData eventData)
    {
        if (onMissKill != null)
        {
            onMissKill(eventData);
        }
    }
    public void OnComboKill(TaskEventData eventData)
    {
        if (onComboKill != null)
        {
            onComboKill(eventData);
        }
    }

    public void OnComboHeadShoot(TaskEventData eventData)
    {
        if (onComboHeadShoot != null)
        {
            onComboHeadShoot(eventData);
        }
    }

    public void OnBossEscape(TaskEventData eventData)
    {
        if (onBossEscape != null)
        {
            onBossEscape(eventData);
        }
    }

    public void OnHeadShoot(TaskEventData eventData)
    {
        if (onHeadshoot != null)
        {
            onHeadshoot(eventData);
        }
    }

    public void OnMultipleKill(TaskEventData eventData)
    {
        if (onMultipleKill != null)
        {
            onMultipleKill(eventData);
        }
    }

    public void OnLimbaShoot(TaskEventData eventData)
    {
        if (onLimbaShoot != null)
        {
            onLimbaShoot(eventData);
        }
    }

    public void OnHoldBreath(TaskEventData eventData)
    {
        if (onHoldBreath != null)
        {
            onHoldBreath(eventData);
        }
    }

    public void OnDoubleHeadShoot(TaskEventData eventData)
    {
        if (onDounbleHeadShoot != null)
        {
            onDounbleHeadShoot(eventData);
        }
    }

    public void OnTribleHeadShoot(TaskEventData eventData)
    {
        if (onTribleHeadShoot != null)
        {
            onTribleHeadShoot(eventData);
        }
    }

    public void OnChestShoot(TaskEventData eventData)
    {
        if (onChestShoot != null)
        {
            onChestShoot(eventData);
        }
    }

    public void OnGemSkill(TaskEventData eventData)
    {
        if (onGemkill != null)
        {
            onGemkill(eventData);
        }
    }

    public void OnBombBoom(TaskEventData eventData)
    {
        if (onBombBoom != null)
        {
            onBombBoom(eventData);
        }
    }

    public void OnUseSkill(TaskEventData eventData)
    {
        if (onUseSkill != null)
        {
            onUseSkill(eventData);
        }
    }

    public void OnFire(TaskEventData eventData)
    {
        if (onFire != null)
        {
            onFire(eventData);
        }
    }

    public void OnExecute(TaskEventData eventData)
    {
        if (onExecute != null)
        {
            onExecute(eventData);
        }
    }

    public void OnRanklevel(TaskEventData eventData)
    {
        if (onRanklevel != null)
        {
            onRanklevel(eventData);
        }
    }

    public void OnTargetEscape(TaskEventData eventData)
    {
        if (onTargetEscape != null)
        {
            onTargetEscape(eventData);
        }
    }

    public void OnUpdateTaskPhase(TaskEventData eventData)
    {
        if (onUpdateTaskPhase != null)
        {
            onUpdateTaskPhase(eventData);
        }
    }

    /// <summary>
    /// Creates a task of the given type, feeds it its LevelResult row and lets it Register before
    /// storing it. T must have a parameterless constructor.
    /// </summary>
    void AddTask<T>(LevelResult data) where T: Task,new()
    {
        Task t = new T();
        t.InitWithData(data);
        t.Register();
        _taskList.Add(t);
    }

    /// <summary>
    /// Clear runs first, so the old tasks' subscriptions are dropped before the new ones register.
    /// </summary>
    public void ResetTaskWithStageId(int stageId)
    {
        Clear();
        InitTaskWithStageId(stageId);
    }

    public void ResetTaskWithStageId(int stageId, int taskPhase)
    {
        Clear();
        // Set before loading so that Update keeps checking the new phase without waiting for
        // another OnGameStart.
        _gameStart = true;
        InitTaskWithStageId(stageId, taskPhase);
    }

    /// <summary>
    /// Loads every row of the stage regardless of task_phase. A null query result logs and returns
    /// without firing OnTaskStart.
    /// </summary>
    public void InitTaskWithStageId(int stageId)
    {
        _stageId = stageId;

        var list = DAO<LevelResult>.GetInfosWithCondition("LevelResult", "level_id", stageId);
        if (list==null)
        {
            Debug.Log(string.Format("invalid stage id : {0}", stageId));
            return;
        }

        for (int i=0; i<list.Count; i++)
        {
            // Each row's type picks its Task class. Types with no case are skipped, and NOCHINA
            // rows get the same TaskTimeReached class as TIMEREACHED.
            switch (list[i].type)
            {
                case (int)LevelTaskType.KILLALL:
                    AddTask<TaskKillAll>(list[i]);
                    break;
                case (int)LevelTaskType.TIMELIMIT:
                    AddTask<TaskTimeLimit>(list[i]);
                    break;
                case (int)LevelTaskType.COMBO:
                    AddTask<TaskCombo>(list[i]);
                    break;
                case (int)LevelTaskType.HEADSHOT:
                    AddTask<TaskHeadshot>(list[i]);
                    break;
                case (int)LevelTaskType.GRENADE:
                    AddTask<TaskUseGrenade>(list[i]);
                    break;
                case (int)LevelTaskType.HEALTH:
                    AddTask<TaskUseMedkit>(list[i]);
                    break;
                case (int)LevelTaskType.ROCKET:
                    AddTask<TaskUseRPG>(list[i]);
                    break;
                case (int)LevelTaskType.FOCUS:
                    AddTask<TaskUseFocus>(list[i]);
                    break;
                case (int)LevelTaskType.KILLTARGET:
                    AddTask<TaskKillTarget>(list[i]);
                    break;
                case (int)LevelTaskType.BARREL:
                    AddTask<TaskBarrelExplosion>(list[i]);
                    break;
                case (int)LevelTaskType.VEHICLE:
                    AddTask<TaskDestroyVehicle>(list[i]);
                    break;
                case (int)LevelTaskType.BOMB:
                    AddTask<TaskBombboom>(list[i]);
                    break;
                case (int)LevelTaskType.PLAYERDIE:
                    AddTask<TaskPlayerDead>(list[i]);
                    break;
                case (int)LevelTaskType.TIMEREACHED:
                    AddTask<TaskTimeReached>(list[i]);
                    break;
                case (int)LevelTaskType.BOSSESCAPE:
                    AddTask<TaskBossEscape>(list[i]);
                    break;
                case (int)LevelTaskType.HPLIMIT:
                    AddTask<TaskHpLimit>(list[i]);
                    break;
                case (int)LevelTaskType.ONLYWEAPON:
                    AddTask<TaskOnlyUseWeapon>(list[i]);
                    break;
                case (int)LevelTaskType.NOCHINA:
                    AddTask<TaskTimeReached>(list[i]);
                    break;
                case (int)LevelTaskType.SAVEHOSTAGE:
                    AddTask<TaskSaveHostage>(list[i]);
                    break;
                case (int)LevelTaskType.PROTECT:
                    AddTask<TaskProtect>(list[i]);
                    break;
                case (int)LevelTaskType.EXECUTE:
                    AddTask<TaskExecute>(list[i]);
                    break;
                case (int)LevelTaskType.RANKLEVEL:
                    AddTask<TaskBattleRank>(list[i]);
                    break;
                case (int)LevelTaskType.ONLYKILLESCAPE:
                    AddTask<TaskTargetEscape>(list[i]);
                    break;
                case (int)LevelTaskType.ROUNDREACHED:
                    AddTask<TaskWaveReached>(list[i]);
                    break;
                case (int)LevelTaskType.SHOOTTARGER:
                    AddTask<TaskShootLimb>(list[i]);
                    break;
            }
        }

        // Tells subscribers that the task set is ready, with no event data.
        OnTaskStart(null);
    }

    //taskphase : curTaskPhase;
    public void InitTaskWithStageId(int stageId, int taskphase)
    {
        _stageId = stageId;
        curTaskPhase = taskphase;
        IsNeedClose_Up = false;
        // Query for the rows that match both the stage and the requested phase.
        List<LevelResult> list = DAO<LevelResult>.GetInfosWithCondition("LevelResult", "level_id", stageId, "task_phase", curTaskPhase);
        if (curTaskPhase == 0)
        {
            totalTaskPhase = 0;
        }
        if (list == null)
        {
			// The requested phase has no rows, so the next phase is used. For example, with rows
			// in phases 1, 1 and 2 and a request for phase 0, curTaskPhase becomes 1, two rows
			// load and totalTaskPhase ends at 2.
			curTaskPhase = taskphase+1;
            list = new List<LevelResult>();
            totalTaskPhase = 0;
            List<LevelResult> addLevelResult = DAO<LevelResult>.GetInfosWithCondition("LevelResult", "level_id", stageId);
            for (int i = 0; i < addLevelResult.Count; i++)
            {
                if ((addLevelResult[i] as LevelResult).task_phase == curTaskPhase)
                {
                    list.Add(addLevelResult[i]);
                }
                // totalTaskPhase keeps the largest task_phase seen across all of the stage's rows.
                if (totalTaskPhase < addLevelResult[i].task_phase)
                {
                    totalTaskPhase = addLevelResult[i].task_phase;
                }
            }
        }
        if (list == null)
        {
            Debug.Log(string.Format("invalid stage id : {0}", stageId));
            return;
        }

        for (int i = 0; i < list.Count; i++)
        {
            switch (list[i].type)
            {
                case (int)LevelTaskType.KILLALL:
                    AddTask<TaskKillAll>(list[i]);
                    break;
                case (int)LevelTaskType.TIMELIMIT:
                    AddTask<TaskTimeLimit>(list[i]);
                    break;
                case (int)LevelTaskType.COMBO:
                    AddTask<TaskCombo>(list[i]);
                    break;
                case (int)LevelTaskType.HEADSHOT:
                    AddTask<TaskHeadshot>(list[i]);
                    break;
                case (int)LevelTaskType.GRENADE:
                    AddTask<TaskUseGrenade>(list[i]);
                    break;
                case (int)LevelTaskType.HEALTH:
                    AddTask<TaskUseMedkit>(list[i]);
                    break;
                case (int)LevelTaskType.ROCKET:
                    AddTask<TaskUseRPG>(list[i]);
                    break;
                case (int)LevelTaskType.FOCUS:
                    AddTask<TaskUseFocus>(list[i]);
                    break;
                case (int)LevelTaskType.KILLTARGET:
                    AddTask<TaskKillTarget>(list[i]);
                    break;
                case (int)LevelTaskType.BARREL:
                    AddTask<TaskBarrelExplosion>(list[i]);
                    break;
                case (int)LevelTaskType.VEHICLE:
                    AddTask<TaskDestroyVehicle>(list[i]);
                    break;
                case (int)LevelTaskType.BOMB:
                    AddTask<TaskBombboom>(list[i]);
                    break;
                case (int)LevelTaskType.PLAYERDIE:
                    AddTask<TaskPlayerDead>(list[i]);
                    break;
                case (int)LevelTaskType.TIMEREACHED:
                    AddTask<TaskTimeReached>(list[i]);
                    break;
                case (int)LevelTaskType.BOSSESCAPE:
                    AddTask<TaskBossEscape>(list[i]);
                    break;
                case (int)LevelTaskType.HPLIMIT:
                    AddTask<TaskHpLimit>(list[i]);
                    break;
                case (int)LevelTaskType.ONLYWEAPON:
                    AddTask<TaskOnlyUseWeapon>(list[i]);
                    break;
                case (int)LevelTaskType.NOCHINA:
                    AddTask<TaskTimeReached>(list[i]);
                    break;
                case (int)LevelTaskType.SAVEHOSTAGE:
                    AddTask<TaskSaveHostage>(list[i]);
                    break;
                case (int)LevelTaskType.PROTECT:
                    AddTask<TaskProtect>(list[i]);
                    break;
                case (int)LevelTaskType.EXECUTE:
                    AddTask<TaskExecute>(list[i]);
                    break;
                case (int)LevelTaskType.RANKLEVEL:
                    AddTask<TaskBattleRank>(list[i]);
                    break;
                case (int)LevelTaskType.ONLYKILLESCAPE:
                    AddTask<TaskTargetEscape>(list[i]);
                    break;
                case (int)LevelTaskType.ROUNDREACHED:
                    AddTask<TaskWaveReached>(list[i]);
                    break;
                case (int)LevelTaskType.SHOOTTARGER:
                    AddTask<TaskShootLimb>(list[i]);
                    break;
            }
        }

        // OnTaskStart fires here too, once the phase's tasks are in place.
        OnTaskStart(null);
    }


    // Return true if game over
    private bool CheckGameEnd(bool callback)
    {
        // Only one callback when win lose
        if (_gameOverChecked)
            return true;

        if (!enableCheckLevelEnd)
        {
            return true;
        }

        {
            // Tasks are scanned in list order, and the first branch that decides a result returns,
            // so list order sets which task wins or loses.
            for (int i = 0; i<_taskList.Count; i++)
            {
                Task t = _taskList[i];
                int phase = t.TaskPhase;
                // 失败优先
                if (t.FailedWhenComplete && t.IsComplete)
                {
                    if (t.TaskPhase == phase || t.TaskPhase == 0)
                    {
                        // Losing: behaviour-tree state is left, the report is queued with no
                        // delay, and CurFailtask records the cause.
                        BtManager.Instance.QuitBtState();

                        _taskFailCallbackDelay = 0f;

                        _gameOverChecked = true;
                        CurFailtask = t;
                        DoTaskLose(i);

                        StartCoroutine(TaskLose(_taskFailCallbackDelay));

                        return true;
                    }
                }

                // 判断是不是完成挑战标准
                if (t.IsComplete && ActorManager.Instance.LocalPlayer.IsAlived && t.TaskPhase != 0 && !t.SuccessWhenComplete && !t.FailedWhenComplete && !IsPush && !IsShowPushButtton)
                {
                    // A mid-stage challenge finished: neither a win nor a lose task, phase above
                    // 0, player alive. The alive pawns are saved for KillAll before the player
                    // gets the move button.
                    for (int j = 0; j < Pawn.AlivedPawns.Count; j++)
                    {
                        bots.Add(Pawn.AlivedPawns[j]);
                    }

                    // The player is made invulnerable while waiting to move, except in the
                    // TutorialSkillSecond tutorial phase.
                    if (GlobalMiscData.TutorialPhase != TutorialPhase.TutorialSkillSecond)
                    {
                        (ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase).god = true;
                    }

                    (ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase)._weaponManager.MasterWeapon.ChangeshowMoveState(true);

                    // With ammo left, the move button is shown. Level 100103 also brings back the
                    // attack controls and crosshair. With no ammo, the magazine is refilled from
                    // CurrAmmoTotal and fast-reloaded first.
                    if ((ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase)._weaponManager.MasterWeapon.CurrAmmo > 0)
                    {
                        IsShowPushButtton = true;

                        if (SectionManager.Instance.CurLevelId == 100103)
                        {
                            PVEUIManager.Instance.HideAttackControl(false);

                            PVEUIManager.Instance.crosshairMng.gameObject.SetActive(true);
                        }

                        PVEUIManager.Instance.control.ShowMoveBtn();
                    }
                    else
                    {
                        IsShowPushButtton = true;

                        PVEUIManager.Instance.control.ShowMoveBtn();

                        (ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase)._weaponManager.MasterWeapon.CurrAmmo = (ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase)._weaponManager.MasterWeapon.CurrAmmoTotal;

                        (ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase)._weaponManager.MasterWeapon.FastReload();
                    }
                }
                else if (IsPush)
                {
                    // Reached once IsPush is set. The saved enemies are hidden after one second,
                    // and the phase after this task's phase is loaded through
                    // ResetTaskWithStageId.
                    StartCoroutine(KillAll(1f));

                    phase++;
                    // This replaces _taskList while the loop is still running, so any later
                    // iterations of this pass read the new phase's tasks.
                    TaskManager.Instance.ResetTaskWithStageId(SectionManager.Instance.CurLevelId, phase);
                    TaskLevel.Instance.OnTaskPhaseEventFire();
                    // Both flags are cleared so that the new phase's challenge can show the move
                    // button again.
                    IsPush = false;
                    IsShowPushButtton = false;
                }
                // 通过不算完成挑战
                else if (t.SuccessWhenComplete && t.IsComplete && ActorManager.Instance.LocalPlayer.IsAlived)
                {
                    if (t.TaskPhase == phase || t.TaskPhase == 0)
                    {
                        // Winning: the stage's own delay replaces the default before any of the
                        // paths below schedule TaskWin.
                        _taskWinCallbackDelay = SectionManager.Instance.stageLevel.delay;
                        
                        BtManager.Instance.QuitBtState();
                        _gameOverChecked = true;

                        // Outside MultipleHit and RewardMode, a Bomb bullet type on the main
                        // weapon wins at once without a bullet-fly animation.
                        if (GlobalMiscData.Instance._gameMode != GlobalMiscData.GameMode.MultipleHit && GlobalMiscData.Instance._gameMode != GlobalMiscData.GameMode.RewardMode)
                        {
                            if (ActorManager.Instance.LocalPlayer._aiAgent._weaponManager.MasterWeapon.Detail._BulletType == BulletType.Bomb)
                            {
                                DoTaskWin(i);
                                StartCoroutine(TaskWin(_taskWinCallbackDelay));
                                return true;
                            }
                        }

                        // When the target or dying target is a BombActionController, the win is
                        // also reported without an animation.
                        if (ActorManager.Instance.LocalPlayer.AIAgent.Target is BombActionController
                                     || ActorManager.Instance.LocalPlayer.AIAgent.DieTarget is BombActionController)
                        {
                            DoTaskWin(i);
                            StartCoroutine(TaskWin(_taskWinCallbackDelay));
                            return true;
                        }
                        else if (ActorManager.Instance.LocalPlayer.AIAgent.Target is BombPawnCtrl)
                        {
                            // Win is reported only after the bullet-fly animation reaches
                            // HitPoint. _gameOverChecked is already set, so later frames return
                            // early while it plays. The closure captures i, which stays fixed
                            // because the method returns right away.
                            ActorManager.Instance.LocalPlayer._aiAgent._weaponManager.MasterWeapon.GenerateBulletFlyAnimationEffect(ActorManager.Instance.LocalPlayer.AIAgent._weaponManager.MasterWeapon.HitPoint, () =>
                            {
                                DoTaskWin(i);
                                StartCoroutine(TaskWin(_taskWinCallbackDelay));
                            });
                            return true;
                        }
                        else if(TaskManager.Instance.CurTaskPhase == TaskManager.Instance.TotalTaskPhase && TaskLevel.Instance.IsFinishSpawn && ActorManager.Instance.LocalPlayer._aiAgent is AIPlayerBase
                            && (IsNeedClose_Up == true) && (int)(ActorManager.Instance.LocalPlayer._aiAgent._weaponManager.MasterWeapon._WeaponBulletType) == 0 
                            && ActorManager.Instance.LocalPlayer.AIAgent.DieTarget != null && ActorManager.Instance.LocalPlayer._aiAgent._weaponManager.MasterWeapon.Detail._BulletType != BulletType.Bomb)
                        {
                            // Final-phase close-up: once spawning is done, the weapon's bullet
                            // type is 0, there is a dying target and no Bomb bullet, the win waits
                            // for the bullet-fly animation.
                            ActorManager.Instance.LocalPlayer._aiAgent._weaponManager.MasterWeapon.GenerateBulletFlyAnimationEffect(ActorManager.Instance.LocalPlayer.AIAgent._weaponManager.MasterWeapon.HitPoint, () =>
                            {
                                DoTaskWin(i);
                                StartCoroutine(TaskWin(_taskWinCallbackDelay));
                            });
                            return true;
                        }//多条任务并存时,先触发终点任务,激进挑战任务等最后一个任务在执行判断任务失败;
                        else if (TaskManager.Instance.CurTaskPhase == TaskManager.Instance.TotalTaskPhase)
                        {
                            // In MultipleHit and RewardMode, the final phase gets the close-up
                            // animation whenever it is flagged and a dying target exists, whatever
                            // the weapon.
                            if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.MultipleHit || GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.RewardMode)
                            {
                                if (ActorManager.Instance.LocalPlayer._aiAgent is AIPlayerBase
                                && IsNeedClose_Up == true && ActorManager.Instance.LocalPlayer.AIAgent.DieTarget != null)
                                {
                                    BtManager.Instance.QuitBtState();
                                    ActorManager.Instance.LocalPlayer._aiAgent._weaponManager.MasterWeapon.GenerateBulletFlyAnimationEffect(ActorManager.Instance.LocalPlayer.AIAgent._weaponManager.MasterWeapon.HitPoint, () =>
                                    {
                                        DoTaskWin(i);
                                        StartCoroutine(TaskWin(_taskWinCallbackDelay));
                                    });
                                    return true;
                                }
                            }
                        }
                        // Any win that no special case above handled is reported right away.
                        DoTaskWin(i);
                        StartCoroutine(TaskWin(_taskWinCallbackDelay));
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Waits, then sends the queued win report if NotifyGameEnd has not already dropped it. It then
    /// sets the win delay to 0.
    /// </summary>
    IEnumerator TaskWin(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        if (_notifyGameEnd != null)
        {
            _notifyGameEnd();
        }
        _taskWinCallbackDelay = 0;

        Log.D(Log.Color.red,"!!!!!!!!!!!!!!!!!TaskWin");
    }

    /// <summary>
    /// Hides the enemy pawns saved in bots after the delay and removes them from AlivedPawns, so
    /// they no longer count as alive.
    /// </summary>
    IEnumerator KillAll(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        for (int i = 0; i < bots.Count; i++)
        {
            // The null check comes before the group id is read, so a destroyed bot is skipped.
            if (bots[i] != null && bots[i]._aiAgent._groupId == GROUP_ID.Enemy)
            {
                bots[i].gameObject.SetActive(false);
                if (Pawn.AlivedPawns.Contains(bots[i]))
                {
                    Pawn.AlivedPawns.Remove(bots[i]);
                }
            }
        }
    }
    /// <summary>
    /// Same as TaskWin but for a loss, and it sets the fail delay to 0.
    /// </summary>
    IEnumerator TaskLose(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        if (_notifyGameEnd != null)
        {
            _notifyGameEnd();
        }
        _taskFailCallbackDelay = 0;
    }

    /// <summary>
    /// Only builds the win report holding the completed task. Sending it is left to the TaskWin
    /// coroutine after its delay.
    /// </summary>
    void DoTaskWin(int i)
    {
        GameEventTaskWin eventData = new GameEventTaskWin();
        eventData.list.Add(_taskList[i]);
        Log.D(Log.Color.red, "!!!!!!!!!!!!!!!!!DoTaskWin!!!!!!!!" + eventData.list);
        _notifyGameEnd = () =>
        {
            PVEGameEvents.NotifyGameEndWithResult(true, this, eventData);
        };

        Log.D(Log.Color.red, "!!!!!!!!!!!!!!!!!DoTaskWin");
    }

    /// <summary>
    /// Builds the loss report holding the failed task for TaskLose to send.
    /// </summary>
    void DoTaskLose(int i)
    {
        GameEventTaskFail eventData = new GameEventTaskFail();
        eventData.list.Add(_taskList[i]);

        _notifyGameEnd = () =>
        {
            PVEGameEvents.NotifyGameEndWithResult(false, this, eventData);
        };
    }

    /// <summary>
    /// Stops Update, tells onGameEnd subscribers and drops any pending report so a later TaskWin or
    /// TaskLose does nothing. It forwards to PVEGameEvents even when no instance exists, passing
    /// null as sender.
    /// </summary>
    public static void NotifyGameEnd(TaskEventData eventData)
    {
        TaskManager _this = TaskManager.Instance;
        if (_this != null)
        {
            _this._gameStart = false;
            if (_this.onGameEnd != null)
            {
                _this.onGameEnd(eventData);
            }

            _this._notifyGameEnd = null;
        }

        PVEGameEvents.NotifyGameEnd(_this, null);
    }

    /// <summary>
    /// Leaves the behaviour-tree state, then moves the player on with one charge of ammo.
    /// </summary>
    public void PlayerRealyMove()
    {
        BtManager.Instance.QuitBtState();
        ProccedGameDelay();
    }

    /// <summary>
    /// Sets ammo to one charge, stops firing and sends the player to the right bunker.
    /// </summary>
    void ProccedGameDelay()
    {
        
        (ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase)._weaponManager.MasterWeapon.CurrAmmo = (ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase)._weaponManager.MasterWeapon._ammoPerCharge;
        (ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase).StopFire();
        
        (ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase).GoRightBunker();
    }

    /// <summary>
    /// All handlers share Task.EventHandler. Each is raised by its matching On method only when it
    /// has subscribers.
    /// </summary>
    public event Task.EventHandler onGameStart;
    public event Task.EventHandler onTaskStart;
    public event Task.EventHandler onKill;
    public event Task.EventHandler onGameEnd;
    public event Task.EventHandler onBossEscape;
    public event Task.EventHandler onUpdate;
    public event Task.EventHandler onHeadshoot;
    public event Task.EventHandler onMultipleKill;
    public event Task.EventHandler onLimbaShoot;
    public event Task.EventHandler onChestShoot;
    public event Task.EventHandler onDounbleHeadShoot;
    public event Task.EventHandler onTribleHeadShoot;
    public event Task.EventHandler onComboHeadShoot;
    public event Task.EventHandler onHoldBreath;
    public event Task.EventHandler onGemkill;
    public event Task.EventHandler onBombBoom;
    public event Task.EventHandler onUseSkill;
    public event Task.EventHandler onComboKill;
    public event Task.EventHandler onMissKill;
    public event Task.EventHandler onFire;
    public event Task.EventHandler onExecute;
    public event Task.EventHandler onRanklevel;
    public event Task.EventHandler onTargetEscape;
    public event Task.EventHandler onUpdateTaskPhase;
}
