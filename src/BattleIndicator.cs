/*
 * Drives the in-battle HUD: pooled floating damage numbers, kill and hit flashes, ranged-weapon
 * bullet and energy displays, a shot-cooldown fill, team-member hooks and a staged task panel.
 * Update ticks most timers with unscaled time, so they keep running while TaskShow or
 * ShowTrialWeapon hold Time.timeScale at 0. ShowTaskLabel reloads the current level's results,
 * keeps one per phase in order, and moves `lenght` forward by calling itself whenever the current
 * task's completion check passes. IsInitTask separates a task's first display from later
 * refreshes. Awake must find the local player, because Update and PlayerShootCDShow read its
 * weapon.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Outset;
using DG.Tweening;
using FrameWork;

public class BattleIndicator : MonoBehaviour
{
    [Header("DamageNum 动画参数配置")]
    string[] damageNum_anis = new string[] { "up", "left", "right" };
    [Header("远程子弹开火UI参数")]
    public GameObject btshow;
    public GameObject btmask;
    public Text btvalue;
    public GameObject[] btvlueshow;
    public GameObject[] btbullet;
    public Image Btprogress;

    /// <summary>
    /// Progress count that SetExcuteNUm stores; type-28 tasks show and compare it against param1.
    /// </summary>
    private int executenum = 0;
    /// <summary>
    /// One-based position of the current task in _levelResult. ShowTaskLabel displays entry
    /// lenght-1 and increments this to advance; ShowOKTask displays entry lenght-2 as the previous
    /// task.
    /// </summary>
    public int lenght = 1;

    [Header("NewTaskLable任务UI")]
    public Label TaskLabel;
    public Text TaskNumCount;

    public DamageFromIndicator damageFromIndicator;
    public PlayerBeHitShow playerBeHitShow;
    public HealthIndicator healthIndicator;
    AudioSource fullenergy;

    public Text timmer;

    public GameObject damageNum;

    public GameObject teamKill;

    public Color[] damageColors;

    /// <summary>
    /// Keyed by instance id; the team handlers below ignore any id that has no entry.
    /// </summary>
    private Dictionary<int, TeamUnit> teamUnits = new Dictionary<int, TeamUnit>();

    //储存新的任务数据
    public List<LevelResult> _levelResult = new List<LevelResult>();
    /// <summary>
    /// Every damage number spawned by ShowHitDamage. Entries stay here after their timed despawn,
    /// so DamgaeNumClear checks the pool's spawned set before despawning one.
    /// </summary>
    List<GameObject> _tempList = new List<GameObject>();
    string headScore;
    string commoScore;
    //初始化任务状态
    bool IsInitTask = true;
    public Image shootcd;
    /// <summary>
    /// Full cooldown length taken from the weapon's FireDelay; _shootCdTimer below is the time
    /// still left.
    /// </summary>
    private float _shootcd;
    private float _shootCdTimer;
    private AIPlayerBase player;

    [Header("NewTaskLable任务UI")]
    //刷新任务面板初始化
    public Label[] NewTaskLable;

    public Text[] NewTaskNumCount;
    public Image[] TaskBG;
    public GameObject[] Taskobj;

    public void SetFrendPro(float f)
    {
        FrendPro.SetProgress(f);
    }

    //远程武器UI
    public void ShowBtBullet(int k)
    {
        // Each slot is hidden first and shown again only if its index is below k. For example, k =
        // 2 leaves slots 0 and 1 visible; k of 0 or less hides all of them.
        for (int i = 0; i < btbullet.Length; i++)
        {
            btbullet[i].gameObject.SetActive(false);
            if (i < k)
            {
                btbullet[i].gameObject.SetActive(true);
            }
        }
    }

    public void ShBtmask(bool isshow)
    {
        btmask.gameObject.SetActive(isshow);
    }

    public void BtVulaZero()
    {
        btvlueshow[0].gameObject.SetActive(false);
        btvlueshow[1].gameObject.SetActive(false);
        btvlueshow[2].gameObject.SetActive(false);
    }

    public void ShowBtVNUM(int num)
    {
        // Clears all three indicators first, so at most one is visible. num 1 to 3 maps to index 0
        // to 2, and any other value leaves all hidden. btvlueshow needs at least three elements.
        BtVulaZero();
        switch (num)
        {
            case 0:
                break;

            case 1:
                btvlueshow[0].gameObject.SetActive(true);
                break;

            case 2:
                btvlueshow[1].gameObject.SetActive(true);
                break;

            case 3:
                btvlueshow[2].gameObject.SetActive(true);
                break;

            default:
                break;
        }
    }

    public void ShowBtValue(float a, float b, Color color)
    {
        // b must be nonzero. For example, a = 30 and b = 120 gives 0.25. The text shows
        // BtManager's current value, not a.
        Btprogress.fillAmount = a / b;
        Btprogress.color = color;
        btvalue.text = BtManager.Instance.CurbtValue.ToString();
    }

    public void HideShowBTshow(bool show)
    {
        btshow.gameObject.SetActive(show);
    }

    [Header("击杀/被击中参数")]
    //击杀
    public UnityEngine.CanvasGroup KillImage;
    bool IsKillImage;
    float killtime = 0.15f;

    //被击中
    public UnityEngine.CanvasGroup HitImage;
    bool IsHitImage;
    float hittime = 0.15f;
    //被击中飞刀
    public Image HitFDY;

    //击杀提示
    public void KillEnemy()
    {
        if (KillImage != null)
        {
            // Deactivating before activating makes a repeated kill run the object's enable logic
            // again instead of being a no-op. The knife-hit image is hidden so the two never
            // overlap.
            if (KillImage.gameObject.activeSelf)
                KillImage.gameObject.SetActive(false);
            KillImage.gameObject.SetActive(true);
            HitFDY.gameObject.SetActive(false);
        }
    }

    public void HitEnemy()
    {
        if (HitImage != null)
        {
            if (HitImage.gameObject.activeSelf)
                HitImage.gameObject.SetActive(false);
            HitImage.gameObject.SetActive(true);
        }
    }

    //飞刀被击中
    public void HitEnemyFDY()
    {
        if (HitFDY != null)
        {
            if (HitFDY.gameObject.activeSelf)
                HitFDY.gameObject.SetActive(false);
            HitFDY.gameObject.SetActive(true);
        }
    }

    [Header("射击提示参数")]
    //连续爆头
    public float TextShowTime = 0.1f;
    public float WaitShowTime = 2.0f;
    public string HeadShoot = "HeadShoot";
    public string Continuity = "ContinuityKill";
    public string ChestKill = "ChestKill";
    public string LimbaKill = "LimbaKill";
    public float IconShowTime = 5f;

    //左侧提示
    public UnityEngine.UI.Text ShootText;

    //射击前提示
    public Outset.ProgressBar FrendPro;

    public float IconDeleteTime = 1f;

    public void ShowHeadShootNum(int num)
    {
        // Calls made while the indicator is inactive are dropped, because StartCoroutine cannot
        // run on an inactive object.
        if (!this.gameObject.activeSelf)
            return;
        str = Outset.Localization.Instance.GetText(HeadShoot);
        sp = HeadShootIcon;

        // The string overload of StopCoroutine only stops coroutines started by name, which is why
        // every start here passes the same string.
        StopCoroutine("ShootHeadTextShow");

        // canhide records whether a headshot display was already showing before this call.
        if (ishsshow)
            canhide = false;
        else
            canhide = true;

        ishsshow = true;

        StartCoroutine("ShootHeadTextShow");
    }

    bool ishsshow = false;
    string str;
    public void ShowChestKill()
    {
        if (!this.gameObject.activeSelf)
            return;
        str = Outset.Localization.Instance.GetText(ChestKill);
        sp = ChestKillIcon;
        StopCoroutine("ShootHeadTextShow");
        StartCoroutine("ShootHeadTextShow");
    }

    public void ShowLimbaKill()
    {
        if (!this.gameObject.activeSelf)
            return;
        str = Outset.Localization.Instance.GetText(LimbaKill);
        sp = LimbaKillIcon;

        StopCoroutine("ShootHeadTextShow");
        StartCoroutine("ShootHeadTextShow");
    }

    bool canhide = true;
    Sprite sp;

    public Sprite HeadShootIcon;

    public Sprite ChestKillIcon;

    public Sprite LimbaKillIcon;

    public Image ShootImage;

    /// <summary>
    /// Shows the chosen icon, keeps it for IconDeleteTime seconds, then fades it out. The hold and
    /// fade countdowns live in Update and are driven by IsStartShowTime and IsStartDelete.
    /// </summary>
    private IEnumerator ShootHeadTextShow()
    {
        ShootImage.sprite = sp;
        // A run stopped during its hold phase leaves IconDeleteTime partly used up, so the full
        // duration is restored from savedTime before a new run starts.
        if (IsStartShowTime)
            IconDeleteTime = savedTime;
        IsStartShowTime = false;
        IsStartDelete = false;
        float raio = 0;
        while (true)
        {
            // Because t is set to IconDeleteTime right before the division, raio is 1 on the first
            // pass when IconDeleteTime is nonzero. The loop then exits at once with the icon fully
            // opaque.
            t = IconDeleteTime;

            raio = t / IconDeleteTime;
            ShootImage.gameObject.GetComponent<CanvasGroup>().alpha = raio;
            if (raio >= 1)
            {
                break;
            }
            yield return new WaitForEndOfFrame();
        }
        IsStartShowTime = true;
        savedTime = IconDeleteTime;
        // Update counts IconDeleteTime down while IsStartShowTime is set. This waits for that hold
        // to end, then restores the duration for the fade.
        yield return new WaitUntil(() => IconDeleteTime <= 0);
        this.IconDeleteTime = savedTime;
        IsStartShowTime = false;
        IsStartDelete = true;
        // During the fade, Update lowers t and sets alpha to t / IconDeleteTime. With a 1 s
        // duration, alpha is 0.5 after half a second.
        yield return new WaitUntil(() => this.t <= 0);
        IsStartDelete = false;
        this.t = 0;
    }

    bool IsStartIE = false;
    bool IsStartShowTime = false;
    /// <summary>
    /// a and b keep the starting TextShowTime and WaitShowTime from Start. t is the fade countdown,
    /// and savedTime is the full icon hold duration.
    /// </summary>
    float a, b, t, savedTime;
    bool IsStartDelete = false;

    void Update()
    {
        // KillImage is read here without a null check, so it must be assigned.
        if (KillImage.gameObject.activeSelf)
        {
            HitFDY.gameObject.SetActive(false);
        }
        if (IsKillImage)
        {
            if (KillImage != null)
            {
                // The kill flash stays for 0.15 unscaled seconds, then its alpha drops to 0 and
                // the timer resets for the next flash.
                killtime -= Time.unscaledDeltaTime;
                if (killtime <= 0)
                {
                    killtime = 0.15f;
                    IsKillImage = false;
                    KillImage.alpha = 0;
                }
            }
        }
        if (IsHitImage)
        {
            if (HitImage != null)
            {
                hittime -= Time.unscaledDeltaTime;
                if (hittime <= 0)
                {
                    hittime = 0.15f;
                    IsHitImage = false;
                    HitImage.alpha = 0;
                }
            }
        }

        if (IsStartDelete)
        {
            t -= Time.unscaledDeltaTime;
            ShootImage.gameObject.GetComponent<CanvasGroup>().alpha = (float)t / IconDeleteTime;
        }

        if (IsStartShowTime)
        {
            IconDeleteTime -= Time.unscaledDeltaTime;
        }
        if (IsStartIE)
        {
            TextShowTime -= Time.unscaledDeltaTime;
        }

        // WaitShowTime runs down under the same flag as the icon hold phase.
        if (IsStartShowTime)
        {
            WaitShowTime -= Time.unscaledDeltaTime;
        }

        //玩家射击间隔cd
        if (_shootCdTimer > 0 && player._weaponManager.MasterWeapon.CurrAmmo >= 1)
        {
            shootcd.gameObject.SetActive(true);
            _shootCdTimer -= Time.unscaledDeltaTime;
            shootcd.fillAmount = _shootCdTimer / _shootcd;
        }
        else
        {
            _shootCdTimer = 0;
            shootcd.gameObject.SetActive(false);
        }

        // If either result page is missing, the icon check below is skipped. Stopping the
        // coroutine while a result page shows leaves its flags as they were, so Update keeps
        // running any countdown that was active.
        if (PVEUIManager.Instance.losePage == null || PVEUIManager.Instance.winPage == null)
        {
            return;
        }
        if (PVEUIManager.Instance.losePage.gameObject.activeSelf || PVEUIManager.Instance.winPage.gameObject.activeSelf)
        {
            StopCoroutine("ShootHeadTextShow");
        }
    }

    void Awake()
    {
        // Both score strings end with a {0} placeholder for later string.Format calls.
        commoScore = Localization.Instance.GetText("pub002") + " +{0}";
        headScore = Localization.Instance.GetText("pub003") + " +{0}";
        fullenergy = GetComponent<AudioSource>();
        fullenergy.enabled = false;
        // Cached once here. The cast must succeed, since Update dereferences player every frame.
        player = ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase;
    }

    void Start()
    {
        // Captures the serialized starting values before Update begins decrementing the live
        // fields.
        a = TextShowTime;
        b = WaitShowTime;
        FrendPro.SetProgress(1);
    }

    /// <summary>
    /// Despawns at once only the numbers the default pool still lists as spawned. It does not empty
    /// _tempList.
    /// </summary>
    public void DamgaeNumClear()
    {
        foreach (GameObject go in _tempList)
        {
            if (PoolUtils.GetPool(EPoolType.Default)._spawned.Contains(go.transform))
            {
                PoolUtils.Despawn(go, 0, EPoolType.Default);
            }
        }
    }

    /// <summary>
    /// Starts the cooldown display from the current master weapon's FireDelay; Update drains it
    /// each frame.
    /// </summary>
    public void PlayerShootCDShow()
    {
        _shootcd = player._weaponManager.MasterWeapon.FireDelay;
        _shootCdTimer = _shootcd;
        Invoke("ShowPlug", 0.5f);
    }

    void PlugEnd()
    {
        PVEUIManager.Instance.control.OtherStaOpenScope();
    }

    void OnDestroy()
    {
        _tempList.Clear();
    }

    public void Init()
    {
        IsInitTask = true;
    }

    public void OnTeamMemBeKill(int instanceId)
    {
        // An unknown instanceId is ignored.
        TeamUnit unit = null;
        if (teamUnits.TryGetValue(instanceId, out unit))
        {
            unit.OnKill();
        }
    }

    public void OnPlayerHpChange(float curHp, int totalHp, int deltaHp)
    {
        healthIndicator.OnPlayerHpChange(curHp, totalHp, deltaHp);
    }

    public void OnTeamMemHpChange(int instanceId, float newPercent)
    {
        TeamUnit unit = null;
        if (teamUnits.TryGetValue(instanceId, out unit))
        {
            unit.SetHpPercent(newPercent);
        }
    }

    //受击动画
    public void OnPlayerBeHit(Pawn ac, ActionController player)
    {
        // Walks the attacker's skills in order. Type 4 plays the claw hit and type 5 the jet hit,
        // but the first skill of any other type returns. For example, skills [4, 7, 5] play only
        // clawHit.
        for (int i = 0; i < ac.ConfigData.skills.Count; i++)
        {
            int type = ac.ConfigData.skills[i].skillType;
            if (type == 4)
            {
                playerBeHitShow.clawHit();
            }//如果是爪子怪被打中
            else if (type == 5)
            {
                playerBeHitShow.JetHit();
            }
            else
            {
                return;
            }
        }
    }

    public void ClearTmpText()
    {
        // Only hides the numbers; the pool objects and the list are left as they are.
        for (int i = 0; i < _tempList.Count; i++)
        {
            _tempList[i].SetActive(false);
        }
    }

    public void ShowHitDamage(int damage, Vector3 position, Outset.BodyType type = Outset.BodyType.Chest, bool isCrit = false)
    {
        if (!this.gameObject.activeSelf)
            return;
        GameObject go = PoolUtils.Spawn(damageNum, EPoolType.Default);
        // Projects the world hit point to viewport coordinates with the gameplay camera, then back
        // into world space through the UI camera, so the number sits over the hit on the HUD.
        Vector3 screenPoint = PVECameraController.Instance.Core.WorldToViewportPoint(position);
        go.transform.position = PVECameraController.Instance.UICamera.ViewportToWorldPoint(screenPoint);
        go.transform.SetParent(transform);
        Animator ani = go.GetComponentInChildren<Animator>();
        // Random.Range with int arguments excludes its maximum, giving index 0, 1 or 2.
        ani.SetTrigger(damageNum_anis[UnityEngine.Random.Range(0, 3)]);
        Text destext = go.GetComponentInChildren<Text>();
        if (isCrit)
            destext.rectTransform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        else
            destext.rectTransform.localScale = Vector3.one;
        destext.text = damage.ToString();
        // Head uses colour 0, Chest colour 1, and every other body type colour 2, so damageColors
        // needs three entries.
        switch (type)
        {
            case Outset.BodyType.Head:
                destext.color = damageColors[0];
                break;

            case Outset.BodyType.Chest:
                destext.color = damageColors[1];
                break;

            default:
                destext.color = damageColors[2];
                break;
        }
        // Scale is reset after parenting, because SetParent keeps world position and can leave an
        // inherited scale.
        go.transform.localScale = Vector3.one;
        _tempList.Add(go);
        // Returns the number to the pool after 1.5 s. The list entry stays until DamgaeNumClear or
        // OnDestroy.
        PoolUtils.Despawn(go, 1.5f, EPoolType.Default);
    }

    public void OnTeamKill(int id, string tag)
    {
        TeamUnit unit = null;
        if (teamUnits.TryGetValue(id, out unit))
        {
            unit.Kill(tag);
        }
    }

    public void OnKillTarget(Pawn victim)
    {
    }

    public void HideAll()
    {
        this.gameObject.SetActive(false);
    }

    public void Show()
    {
        this.gameObject.SetActive(true);
        healthIndicator.HideAll();
        playerBeHitShow.HideAll();
    }

    /// <summary>
    /// 最终boss警告
    /// </summary>
    public void ShowBossWarning()
    {
    }

    public bool IsKillAll;

    [Header("任务状态")]
    public bool IsKilltarget;
    public bool IsTimeOver;
    public bool IsMbRun;
    public bool IsLeveltype;
    /// <summary>
    /// Shows the current task and advances it when done. Each advance increments lenght and calls
    /// this again with IsInitTask set, so the next task first appears with counters at 0. The
    /// recursion stops when lenght passes the number of results.
    /// </summary>
    public void ShowTaskLabel()
    {
        //获取关卡数据
        _levelResult = DAO<LevelResult>.GetInfosWithCondition("LevelResult", "level_id", FrameWork.Singleton<SectionManager>.Instance.CurLevelId);

        // Keeps the first result for each phase 0 to 3, in phase order. A missing phase is
        // skipped, so indices shift: phases 0 and 2 give [phase0, phase2].
        LevelResult _levelResult1 = _levelResult.Find(p => p.task_phase == 0);
        LevelResult _levelResult2 = _levelResult.Find(p => p.task_phase == 1);
        LevelResult _levelResult3 = _levelResult.Find(p => p.task_phase == 2);
        LevelResult _levelResult4 = _levelResult.Find(p => p.task_phase == 3);

        _levelResult.Clear();

        if (_levelResult1 != null)
            _levelResult.Add(_levelResult1);

        if (_levelResult2 != null)
            _levelResult.Add(_levelResult2);

        if (_levelResult3 != null)
            _levelResult.Add(_levelResult3);

        if (_levelResult4 != null)
            _levelResult.Add(_levelResult4);

        // Runs a single pass for k = lenght-1. The break at the end and each return stop it early.
        for (int k = lenght - 1; k < lenght; k++)
        {
            #region 任务一
            //关卡技不齐
            if (_levelResult.Count < lenght)
            {
                Taskobj[0].SetActive(false);
                ShowOKTask();
                return;
            }

            if (_levelResult[k].type != 29)
            {
                // Task descriptions are localized format strings whose {0} is filled from param1.
                TaskLabel.Text = string.Format(Outset.Localization.Instance.GetText(_levelResult[k].desc), _levelResult[k].param1);

            }
            else
            {
                // Type 29 has no counter check: any refresh after its first display advances past
                // it.
                if (!IsInitTask)
                {
                    IsInitTask = true;
                    lenght++;
                    ShowTaskLabel();
                    return;
                }
                TaskLabel.Text = string.Format(Outset.Localization.Instance.GetText(_levelResult[k].desc), GetStringByParam(_levelResult[k].param1));
            }

            // Type-5 progress is the first current-stage task's CompleteCount. For example, with
            // param1 3 and CompleteCount 3 on a refresh, it advances. A first display or
            // IsLeveltype forces the count shown to 0.
            if (_levelResult[k].type == 5)
            {
                int accident = 0;
                accident = TaskManager.CurrentStageTaskList[0].CompleteCount;

                if (!IsInitTask)
                {
                    if (accident == _levelResult[k].param1)
                    {
                        IsInitTask = true;
                        lenght++;
                        ShowTaskLabel();
                        return;
                    }
                }
                if (IsInitTask)
                {
                    accident = 0;
                }
                if (IsLeveltype)
                {
                    accident = 0;
                    IsLeveltype = false;
                }
                TaskNumCount.text = accident.ToString() + "/" + _levelResult[k].param1.ToString();

            }

            if (_levelResult[k].type == 28)
            {
                // Same rule as type 5, but progress comes from executenum, which SetExcuteNUm
                // sets.
                if (!IsInitTask)
                {
                    if (executenum == _levelResult[k].param1)
                    {
                        IsInitTask = true;
                        lenght++;
                        ShowTaskLabel();
                        return;
                    }
                }
                TaskNumCount.text = executenum.ToString() + "/" + _levelResult[k].param1.ToString();
            }

            if (_levelResult[k].type == 1)
            {
                // Types 1, 21 and 30 advance on a refresh when their public flag is true; each
                // flag is consumed when it is used.
                if (!IsInitTask)
                {
                    if (IsKillAll)
                    {
                        IsKillAll = false;
                        IsInitTask = true;
                        lenght++;
                        ShowTaskLabel();
                        return;
                    }
                }
            }

            if (_levelResult[k].type == 21)
            {
                if (!IsInitTask)
                {
                    if (IsTimeOver)
                    {
                        IsTimeOver = false;
                        IsInitTask = true;
                        lenght++;
                        ShowTaskLabel();
                        return;
                    }
                }
            }

            if (_levelResult[k].type == 30)
            {
                if (!IsInitTask)
                {
                    if (IsMbRun)
                    {
                        IsMbRun = false;
                        IsInitTask = true;
                        lenght++;
                        ShowTaskLabel();
                        return;
                    }
                }
            }
            ///检测其他任务
            //靶场大师
            if (_levelResult[k].type == 13)
            {
                // When param2 is 0 or 1, the counter is hidden and the method returns, which also
                // skips the ShowOKTask call and the flag reset at the end.
                if (_levelResult[k].param2 == 0 || _levelResult[k].param2 == 1)
                {
                    TaskNumCount.gameObject.SetActive(false);
                    return;
                }
                else
                {
                    int accident = 0;
                    accident = TaskManager.CurrentStageTaskList[0].CompleteCount;

                    if (!IsInitTask)
                    {
                        if (accident == _levelResult[k].param1)
                        {
                            IsInitTask = true;
                            lenght++;
                            ShowTaskLabel();
                            return;
                        }
                    }
                    if (IsInitTask)
                    {
                        accident = 0;
                    }
                    if (IsLeveltype)
                    {
                        accident = 0;
                        IsLeveltype = false;
                    }
                    // Completion compares against param1, but the display shows the total as
                    // param2.
                    TaskNumCount.text = accident.ToString() + "/" + _levelResult[k].param2.ToString();
                }
            }
            break;
            #endregion
        }
        // Clearing IsInitTask makes later calls check completion. Resetting the flags stops one
        // set before this display from finishing the task just shown.
        ShowOKTask();
        IsInitTask = false;
        IsKilltarget = false;
        IsMbRun = false;
        IsTimeOver = false;
        IsKillAll = false;
    }

    public GameObject DaliyTask;
    public Text HitNum;

    private void OnEnable()
    {
        // Assigning null first drops every earlier subscriber, so only this instance's handler
        // remains on the event.
        FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.DaliyTaskModelHitEnemy = null;
        FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.DaliyTaskModelHitEnemy += DaliyTaskModelHitEnemy;
        if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.TargetRange)
        {
            DaliyTask.SetActive(true);
        }
        else
        {
            DaliyTask.SetActive(false);
        }
    }

    public GameObject[] hsnum;

    private void DaliyTaskModelHitEnemy(int value)
    {
        // Each daily-task hit flashes the kill indicator and shows the running value.
        KillEnemy();
        HitNum.text = value.ToString();
    }

    private void ShowOKTask()
    {
        // Runs at most once, with k = lenght-2, putting the previous task in slot 1. When lenght
        // is 1, k is -1 and nothing changes. A type-29 entry leaves slot 1's text as it was.
        for (int k = lenght - 2; k >= 0; k--)
        {
            //任务2完成的状态
            #region 任务二
            Taskobj[1].SetActive(true);
            if (_levelResult[k].type != 29)
            {
                NewTaskLable[1].Text = string.Format(Outset.Localization.Instance.GetText(_levelResult[k].desc), _levelResult[k].param1);
            }
            #endregion
            break;
        }
    }

    public void SetExcuteNUm(int num)
    {
        // Refreshes at once, so a type-28 task can advance inside this call.
        executenum = num;
        ShowTaskLabel();
    }

    //转化字母
    public string GetStringByParam(int _param)
    {
        // Maps 1 to 5 onto B, A, S, SS and SSS; any other value returns an empty string.
        string _text = string.Empty;
        switch (_param)
        {
            case 1:
                _text = "B";
                break;
            case 2:
                _text = "A";
                break;
            case 3:
                _text = "S";
                break;
            case 4:
                _text = "SS";
                break;
            case 5:
                _text = "SSS";
                break;

            default:
                break;
        }
        return _text;
    }
    //刷新任务
    public void RefreshTask()
    {
    }

    #region  old
    //血花效果
    private IEnumerator PushBloodUnenable(GameObject pushblood)
    {
        // WaitForSeconds uses scaled time, so this wait stalls while Time.timeScale is 0.
        yield return new WaitForSeconds(1.4f);
        pushblood.SetActive(false);
    }

    #endregion

    #region  任务预显示
    //任务显示bool
    public bool isShowedTargetTask = false;
    public GameObject TaskShowUIObj, TaskShowUIBubble;

    public Image TaskShowUI;
    public Label TaskShowText;
    public Label TaskTargetText;
    public Label TaskStageName;

    public void TaskShow()
    {
        // Switched to unscaled time so the enter mask keeps animating after TimeStop sets
        // timeScale to 0; CloseTaskShow switches it back.
        PVEUIManager.Instance.entermask.GetComponent<Animator>().updateMode = AnimatorUpdateMode.UnscaledTime;
        FrameWork.Singleton<PageManager>.Instance.topMenu.gameObject.SetActive(true);
        TaskShowUIObj.gameObject.SetActive(true);
        Stage stage = DAO<Stage>.GetById(FrameWork.Singleton<SectionManager>.Instance.CurLevelId);

        TaskShowUI.overrideSprite = FrameWork.Singleton<StageManager>.Instance.GetStageMapWithIconName(stage.icon);
        // The bubble appears only when a map sprite was found for the stage icon.
        if (TaskShowUI.overrideSprite != null)
        {
            TaskShowUIBubble.gameObject.SetActive(true);
        }
        else
        {
            TaskShowUIBubble.gameObject.SetActive(false);
        }
        TaskShowText.Text = Outset.Localization.Instance.GetText(stage.desc);
        // Refreshes _levelResult before index 0 is read, so the level needs at least one result
        // row.
        ShowTaskLabel();
        TaskTargetText.Text = Outset.Localization.Instance.GetText(_levelResult[0].desc);
        TaskStageName.Text = Outset.Localization.Instance.GetText(stage.name);

        Image image = PVEUIManager.Instance.entermask.GetComponent<Image>();

        StartCoroutine(TimeStop(image));
    }

    private IEnumerator TimeStop(Image image)
    {
        // WaitUntil checks each frame. The game pauses only after the mask stops blocking
        // raycasts.
        yield return new WaitUntil(()=>image.raycastTarget==false);
        Time.timeScale = 0;
    }
    public GameObject WeaponBuble, EnterMask;
    public Image WeaponIcon;
    public Text WeaponName;

    public void ShowTrialWeapon()
    {
        // The bubble shows and the game pauses only when a temporary target-range weapon exists
        // and storage has no data for its id. If TargetRangeTempWapon is null, the bubble is left
        // unchanged.
        if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.TargetRangeTempWapon != null)
        {
            if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.TargetRangeTempWapon.TempWeapondata != null)
            {
                if (FrameWork.Singleton<StorageManager>.Instance.GetWeaponData(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.TargetRangeTempWapon.TempWeapondata.weaponInfo.id) == null)
                {
                    WeaponBuble.SetActive(true);
                    EnterMask.SetActive(false);
                    Time.timeScale = 0;
                    
                    // The icon name is the purchase item's icon with "UINew" appended.
                    WeaponIcon.sprite = ResUtil.GetPropIconByIconName(DAO<PurchaseItem>.GetById(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.TargetRangeTempWapon.TempWeapondata.weaponInfo.id).icon + "UINew", true, true);
                    WeaponName.text = Outset.Localization.Instance.GetText(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.TargetRangeTempWapon.TempWeapondata.weaponInfo.name);


                }
                else
                {
                    WeaponBuble.SetActive(false);
                }
            }
            else
            {
                WeaponBuble.SetActive(false);
            }

        }
    }
    public void CloseTaskShow()
    {
        FrameWork.Singleton<PageManager>.Instance.topMenu.gameObject.SetActive(false);
        WeaponBuble.SetActive(false);
        TaskShowUIObj.gameObject.SetActive(false);

        // Undoes the pauses from TimeStop and ShowTrialWeapon, then returns the mask animator to
        // scaled time.
        Time.timeScale = 1;
        PVEUIManager.Instance.entermask.GetComponent<Animator>().updateMode = AnimatorUpdateMode.Normal;
        PVEUIManager.Instance.HideAttackControl(false);
        PVEUIManager.Instance.crosshairMng.gameObject.SetActive(true);
    }
    #endregion
}
