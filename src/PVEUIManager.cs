/*
 * Drives the in-battle HUD for PVE levels as a single scene-wide instance, reached through
 * Instance. Gameplay code reports ammo, health, hits, reloads and timer changes here, and each
 * call is passed on to the BattleControl, BattleIndicator or CrosshairManager wired in the
 * inspector. Init must be called to start GameInit, which sets up the top menu and the control,
 * preloads the pause page and binds the canvas to the UI camera. ShowWin and ShowFailed build a
 * result page, block input and freeze time 0.3 seconds later. The Go* methods leave the battle by
 * loading the UI scene, unless CheckTutorialPhase has already redirected.
 */
using System.Collections;
using System.Collections.Generic;
using FrameWork;
using Outset;
using UnityEngine;

using Image = UnityEngine.UI.Image;
using Text = UnityEngine.UI.Text;
using FrameWork.HotUpdate;

public class PVEUIManager : MonoBehaviour
{
    public BattleControl control;
    public BattleIndicator indicator;
    public CrosshairManager crosshairMng;
    public PausePage pausePage;
    public WinPage winPage;
    public LosePage losePage;

    private LevelUpPage levelUpPage;
    

    private bool gveEnable = false;

    public Text HeartText;

    public Image Mask;

    public GameObject ShootEffectImage;

    [Header("Animator")]
    public Animator ReloadMove;

    public Animator _hbtextani;


    public GameObject entermask;

    /// <summary>
    /// Fraction of the way to the next level, set once in GameInit; e.g. 150 exp with 600 needed
    /// for level lv+1 gives 0.25.
    /// </summary>
    public float ExpProgress = .0f;

    public Transform BattleUIRoot;

    public GameObject BattlePopUIRoot;

    public GameObject BattleTopMenuUIRoot;

    private static PVEUIManager _instance;
    public static PVEUIManager Instance { get { return _instance; } }
    public GameObject[] gameObjects;

    public int battleTotalDuration = 300;

    private float speed = 0.1f;
    /// <summary>
    /// Starts true and is cleared in GameInit only when playing one of the four level-based modes
    /// on a level not yet won; CheckTutorialPhase redirects only while it is false.
    /// </summary>
    protected bool _hasPlayed = true;

    /// <summary>
    /// Deactivates every entry of gameObjects in array order.
    /// </summary>
    public void UIClose()
    {
        for (int i = 0; i < gameObjects.Length; i++)
        {
            gameObjects[i].SetActive(false);
        }
    }

    /// <summary>
    /// Keeps the first instance as the singleton; any later one removes itself.
    /// </summary>
    void Awake()
    {
        if (null == _instance)
        {
            _instance = this;
        }
        else
        {
            // Destroy(this) removes only this component, so the duplicate GameObject and its
            // children stay in the scene.
            Destroy(this);
        }
    }

    /// <summary>
    /// Timestamp reset between GameInit steps so that each Debug.Log prints the seconds that step
    /// took.
    /// </summary>
    System.DateTime dd;

    /// <summary>
    /// Filled by PreLoadPausePage and set back to null by CreatePausePage once it has been
    /// instantiated.
    /// </summary>
    PausePage pausePrefab;

    public void Init()
    {
        StartCoroutine(GameInit());
    }

    /// <summary>
    /// Runs across several frames: top menu and control first, then an end-of-frame wait, then the
    /// pause page preload after a second wait, and finally the mode check, exp ratio and canvas
    /// setup.
    /// </summary>
    IEnumerator GameInit()
    {
        UIAudioManager.Instance.StopBgMusic();
        dd = System.DateTime.Now;
        CreateTopMenu();
        control.Init();
        Debug.Log((System.DateTime.Now  - dd).TotalSeconds);
        dd = System.DateTime.Now;
        yield return new WaitForEndOfFrame();
        Debug.Log((System.DateTime.Now  - dd).TotalSeconds);
        dd = System.DateTime.Now;
        // Preloads only once; later Init calls skip the extra frame while the prefab is still
        // held.
        if(pausePrefab == null)
        {
            yield return new WaitForEndOfFrame();
            PreLoadPausePage();
        }
        Debug.Log((System.DateTime.Now  - dd).TotalSeconds);
        dd = System.DateTime.Now;

        if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.SinglePVE ||
            GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.RewardMode ||
            GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.BlackList||
            GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.TargetRange)
        {
            // A level already won keeps _hasPlayed true, so leaving that level never triggers the
            // tutorial redirect.
            if (!StageManager.Instance.IsStageLevelWin(SectionManager.Instance.CurLevelId))
            {
                _hasPlayed = false;
            }
        }
        

        ShootEffectImage.SetActive(false);

        ExpProgress = (float)UserRoleManager.Instance.userRoleInfo.srvData.exp / (float)UserRoleInfo.GetNeedExpByLv(UserRoleManager.Instance.userRoleInfo.srvData.lv + 1);
        Canvas canvas = GetComponent<Canvas>();
        // ScreenSpaceCamera with the UI camera makes the HUD render through that camera rather
        // than as an overlay.
        canvas.renderMode = RenderMode.ScreenSpaceCamera;
        canvas.worldCamera = PVECameraController.Instance.UICamera;
        // Unity's async upload settings: a 4 MB ring buffer and up to 2 ms per frame for uploading
        // textures and meshes.
        QualitySettings.asyncUploadBufferSize = 4;
        QualitySettings.asyncUploadTimeSlice = 2;
    }

    /// <summary>
    /// Last value written to HeartText; because it starts at 1, a first reading of 1 neither
    /// animates nor updates the text.
    /// </summary>
    private int hbv = 1; //枯竭值
    /// <summary>
    /// Plays the change animation and rewrites the text only when the manager's value differs from
    /// the cached one, so repeated calls with the same value cost nothing.
    /// </summary>
    private void HeartBeatingTextChaning()
    {
        if (hbv != HeartBeatingManager.Instance.HeatBeatValue)
        {
            _hbtextani.CrossFadeInFixedTime("HeartbeatValueChaing", 0);
            HeartText.text = HeartBeatingManager.Instance.HeatBeatValue.ToString();
            hbv = HeartBeatingManager.Instance.HeatBeatValue;
        }
    }

    public void OnPlayerStateChange(AI_STATE state)
    {
        control.OnPlayerStateChange(state);
    }

    /// <summary>
    /// The reload indicator is hidden even with no local player; the crosshair and control update
    /// only when one exists.
    /// </summary>
    public void OnCurrentWeaponReloadOver(HWeapon weapon, bool isPlayerNotStd)
    {
        crosshairMng.HideReloadIndicator();
        ActionController ai = ActorManager.Instance.LocalPlayer;
        if (ai == null)
            return;

        crosshairMng.ChangeWeaponCrosshair(weapon, isPlayerNotStd);
        control.OnReloadOver(weapon);
    }

    public void ShowDamageText(int damage, Vector3 position, BodyType type = BodyType.Chest, bool isCrit = false)
    {
    }

    public void OnPlayerHpChange(float curHp, int totalHp, int deltaHp)
    {
        indicator.OnPlayerHpChange(curHp, totalHp, deltaHp);
    }

    public void OnTeamMemHpChange(int instanceId, float newPercent)
    {
        indicator.OnTeamMemHpChange(instanceId, newPercent);
    }

    public void OnTeamMemBeKill(int instanceId)
    {
        indicator.OnTeamMemBeKill(instanceId);
    }

    public void OnSBDead(int killerID, int deadID, int weaponID, bool isRevenge)
    {
    }

    public void OnPlayerReborn()
    {
    }

    public void ShowItemWarning(bool leftWarning, bool rightWarning)
    {
    }

    public void OnPVPStart()
    {
    }

    public void OnPVPEnd()
    {
    }

    public void OnPlayerBeHit(Pawn ac, ActionController player)
    {
        indicator.OnPlayerBeHit(ac, player);
    }

    /// <summary>
    /// 开枪后
    /// </summary>
    /// <param name="cur"></param>
    /// <param name="total"></param>
    public void OnFireAmmo(int cur, int total)
    {
        control.OnFireAmmo(cur, total);
        crosshairMng.OnFireAmmo();
    }

    public void ShowMoveAni(float x, float y)
    {
        crosshairMng.ShowMoveAni(x, y);
    }

    public void ShowRecoil()
    {
        crosshairMng.ShowSinperRecoil();
    }

    public void ShowBx()
    {
        crosshairMng.ShowBx();
    }

    public void QuitBx()
    {
        crosshairMng.QuitBx();
    }

    public void OnMoveToBunker(Bunker bunker)
    {
        control.OnMoveToBunker(bunker);
    }

    /// <summary>
    /// Loads the pause page prefab ahead of time so that the first ShowPause only has to
    /// instantiate it.
    /// </summary>
    private void PreLoadPausePage()
    {
        pausePrefab = ResManager.GetInstance().Load<PausePage>(Constant.UIPagesPath + "PausePage");
    }

    /// <summary>
    /// Creates the pause page at most once and not at all while any TutorialExcute sits under this
    /// object. It is parented with worldPositionStays false so it keeps its prefab layout, then
    /// hidden until ShowPause.
    /// </summary>
    private void CreatePausePage()
    {
        TutorialExcute []models= this.gameObject.GetComponentsInChildren<TutorialExcute>();
        if (models != null && models.Length > 0)
        {
            return;
        }
        if (pausePage == null)
        {
            pausePage = Instantiate(pausePrefab);
            pausePage.transform.SetParent(BattleUIRoot, false);
            pausePage.gameObject.SetActive(false);

            // Releases the prefab reference once the instance exists; pausePage now carries the
            // state.
            pausePrefab = null;
        }
    }

    public PackagePopPage Package;

    public PackagePopPage LosePackage;
    /// <summary>
    /// Package and LosePackage point to the same PackagePopPage component on one hidden instance.
    /// </summary>
    public void CreatLibao()
    {
        GameObject package = Instantiate(ResManager.GetInstance().Load(Constant.UIPopPagesPath + "PackagePopPage", false)) as GameObject;
        Package = package.GetComponent<PackagePopPage>();
        LosePackage = package.GetComponent<PackagePopPage>();
        package.transform.SetParent(BattleUIRoot, false);
        package.SetActive(false);
    }

    /// <summary>
    /// Each call instantiates a new hidden WinPage under BattleUIRoot and repoints winPage at it.
    /// </summary>
    public void CreateWinPage()
    {
        GameObject win = Instantiate(ResManager.GetInstance().Load(Constant.UIPagesPath + "WinPage", false)) as GameObject;
        winPage = win.GetComponent<WinPage>();
        win.transform.SetParent(BattleUIRoot, false);
        win.SetActive(false);
    }

    private void CreateLosePage()
    {
        GameObject lose = Instantiate(ResManager.GetInstance().Load(Constant.UIPagesPath + "LosePage", false)) as GameObject;
        losePage = lose.GetComponent<LosePage>();
        lose.transform.SetParent(BattleUIRoot, false);
        lose.SetActive(false);
    }

    public void RefreshCrosshair(float currAccuracy)
    {
        crosshairMng.DrawCrosshair(currAccuracy);
    }

    /// <summary>
    /// Standing (or already stood) shows the item crosshair, Sniper for a sniper master weapon and
    /// BattleUp otherwise. Otherwise the default crosshair is switched on only when the current
    /// weapon is not a sniper.
    /// </summary>
    public void ShowCrossHair()
    {
        var ai = ActorManager.Instance.LocalPlayer.AIAgent as AIPlayerBase;
        var isSnipe = ai._weaponManager.MasterWeapon.IsSnipeGun();
        if (ai.IsStand() || ai.IsStanded())
        {
            crosshairMng.ShowUseItemCrosshair(isSnipe ? CrosshairType.Sniper : CrosshairType.BattleUp);
        }
        else if (!ActorManager.Instance.LocalPlayer.AIAgent._weaponManager.CurrentWeapon().IsSnipeGun())
        {
            crosshairMng.SetDefaultCrossfireEnable(true);
        }
    }

    /// <summary>
    /// 显示CD,scorller
    /// </summary>
    public void ShowCoolDown(int skillId, float cd)
    {
        control.ShowCoolDownBySkillId(skillId, cd);
    }

    public void InitItems(List<EquipSkill> skills)
    {
        control.InitItemCount(skills);
        FrameWork.Singleton<PVEGameManager>.Instance.InitSkills(skills);
    }

    public void UpdateItems(EquipSkill skill, ItemOpType type)
    {
        control.UpdateItemCount(skill, type);
        FrameWork.Singleton<PVEGameManager>.Instance.UpdateSkill(skill);
    }

    public void InitWeapons(HWeapon weapon)
    {
        control.InitWeapons(weapon);
    }

    public void ShowUseLimit(float limitTime)
    {
        crosshairMng.ShowCoolDown(limitTime);
    }

    public void HideUseLimit()
    {
        crosshairMng.StopCoolDown();
    }

    public void Hide()
    {
        GetComponent<Canvas>().enabled = false;
    }

    public void HideBattleControl()
    {
        StartCoroutine(Delay(() => { 
            control.SniperSlider.gameObject.SetActive(false);
        }, 1f));
    }

    /// <summary>
    /// Waits the given number of seconds and then runs the action; it only takes effect when passed
    /// to StartCoroutine.
    /// </summary>
    public static IEnumerator Delay(System.Action action, float delaySeconds)
    {
        yield return new WaitForSeconds(delaySeconds);
        action();
    }

    public void HidenBattleControl()
    {
    }

    public void AccordingBattleControl()
    {
    }

    /// <summary>
    /// Disables the Button components so they ignore clicks, while the GameObjects stay visible;
    /// GetComponentsInChildren without includeInactive skips buttons on inactive objects.
    /// </summary>
    public void DisableBattleControl()
    {
        var btns = control.GetComponentsInChildren<UnityEngine.UI.Button>();
        foreach (var item in btns)
        {
            item.enabled = false;
        }
    }

    public void EnableBattleControl()
    {
        var btns = control.GetComponentsInChildren<UnityEngine.UI.Button>();
        foreach (var item in btns)
        {
            if (!item.enabled)
                item.enabled = true;
        }
    }

    /// <summary>
    /// The breath icon is ended before the control is deactivated, so it is not left running on a
    /// hidden object.
    /// </summary>
    public void HideAttackControl(bool toHide)
    {
        if (toHide)
        {
            control.EndBreathIcon();
            control.gameObject.SetActive(false);
        }
        else
        {
            control.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Re-enables the canvas before the child objects so they become visible at once, then pushes
    /// current ammo through RefreshAmmo.
    /// </summary>
    public void ShowBattleControl()
    {
        Show();
        control.gameObject.SetActive(true);
        crosshairMng.gameObject.SetActive(true);
        indicator.Show();
        RefreshAmmo();
        control.SniperSlider.gameObject.SetActive(true);
    }

    public void Show()
    {
        if (!GetComponent<Canvas>().enabled)
        {
            GetComponent<Canvas>().enabled = true;
        }
    }

    /// <summary>
    /// Builds a fresh win page and schedules the time freeze, then cuts input (touch layer, fire
    /// trigger, sniper slider) and marks the task as complete. It stops the rain sound, fills the
    /// page and sets the game-over shader. In TargetRange mode it also offers the temporary weapon
    /// when storage does not hold that weapon.
    /// </summary>
    public void ShowWin(LevelUpData levelUpData, PVELevelManager.SrvAward[] awards, PVELevelManager.KillAward[] kllAwards, int score)
    {
        CreateWinPage();
        // Invoke looks the method up by name, so renaming DealyTimePause silently stops the
        // freeze; the 0.3 s delay lets the page appear before time stops.
        Invoke("DealyTimePause", 0.3f);
        control.HideTouchlayer();
        control.RemoveFireBtnTriger();
        control.SniperSlider.enabled = false;
        HideBattleControl();
        indicator.IsKillAll = true;
        indicator.IsKilltarget = true;
        indicator.ShowTaskLabel();
        winPage.gameObject.SetActive(true);
        ActorManager.Instance.LocalPlayer._aiAgent._sndEffect.StopRain();
        control.HideBtEffect();
        StartCoroutine(WaiteTime(levelUpData, awards, kllAwards, score));
        control.IsCanSetShader = false;
        control.IsGameoverSetShader();

        if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.TargetRange && StorageManager.Instance.GetWeaponData(UserRoleManager.Instance.userRoleInfo.TargetRangeTempWapon.TempWeapondata.weaponInfo.id) == null)
        {
			PageManager.Instance.PopPage("WeaponDescountPopPage",new object[]{ UserRoleManager.Instance.userRoleInfo.TargetRangeTempWapon});
         
        }
    }

    /// <summary>
    /// ChangeInfo runs on the coroutine's first step, right when ShowWin starts it; the 3-second
    /// wait that follows has nothing after it.
    /// </summary>
    IEnumerator WaiteTime(LevelUpData levelUpData, PVELevelManager.SrvAward[] awards, PVELevelManager.KillAward[] kllAwards, int score)
    {
        winPage.ChangeInfo(levelUpData, awards, kllAwards);
        StopCoroutine("WaiteTime");
        yield return new WaitForSeconds(3.0f);
        
    }
    /// <summary>
    /// Sets scaled time to zero, which halts Update-driven motion, animations on scaled time and
    /// WaitForSeconds waits.
    /// </summary>
    void DealyTimePause()
    {
        Time.timeScale = 0f;
    }
    /// <summary>
    /// Mirrors ShowWin for a loss, with a new LosePage filled through Show and the same input
    /// cut-off and delayed freeze.
    /// </summary>
    public void ShowFailed(PVELevelManager.SrvAward[] awards, PVELevelManager.KillAward[] kllAwards)
    {
        CreateLosePage();
        Invoke("DealyTimePause", 0.3f);
        HideBattleControl();
        control.RemoveFireBtnTriger();
        control.SniperSlider.enabled = false;
        control.HideTouchlayer();
        control.HideBtEffect();
        losePage.gameObject.SetActive(true);
        StartCoroutine(WaiteLoseTime(awards, kllAwards));
        control.IsCanSetShader = false;
        control.IsGameoverSetShader();
    }

    IEnumerator WaiteLoseTime(PVELevelManager.SrvAward[] awards, PVELevelManager.KillAward[] kllAwards)
    {
        losePage.Show(awards, kllAwards);
        StopCoroutine("WaiteLoseTime");
        yield return new WaitForSeconds(3.0f);
    }

    /// <summary>
    /// Sends the player to SurvivalModePage and returns true when the level has not been won before
    /// and the tutorial phase is TutorialBattle, or is the BlackList or Reward tutorial with the
    /// matching stage level already won. Callers then skip their own navigation.
    /// </summary>
    bool CheckTutorialPhase()
    {
        TutorialPhase phase = GlobalMiscData.TutorialPhase;
        if ((StageManager.Instance.IsStageLevelWin((int)StaticValueManager.Instance.GetStaticValue(StaticType.BlackList)) && phase == TutorialPhase.TutorialBlackListMode) ||
             (StageManager.Instance.IsStageLevelWin((int)StaticValueManager.Instance.GetStaticValue(StaticType.RewardMode)) && phase == TutorialPhase.TutorialReMode) ||
             phase == TutorialPhase.TutorialBattle)
        {
            if (!_hasPlayed)
            {
                PageManager.PageData targetPageData = new PageManager.PageData("WeaponDisplayPage");
                PageManager.PageData curPageData = new PageManager.PageData("SurvivalModePage");
                PageManager.Instance.GoScene("UIScene", new object[] { "SurvivalModePage" });

                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Each Go* method follows the same pattern: it loads the UI scene with a target page only when
    /// CheckTutorialPhase did not redirect.
    /// </summary>
    public void RestartGame()
    {
        if (!CheckTutorialPhase())
            PageManager.Instance.GoScene("UIScene", new object[] { "WeaponReplace" });
    }

    public void GoSelectLevelPage()
    {
        if (!CheckTutorialPhase())
        {
            PageManager.Instance.GoScene("UIScene", new object[] { "WeaponDisplayPage" });
            // Downloads are resumed only on this exit path.
            DownloadMgr.Instance.ResumeAllDownload();
        }
    }

    public void GoWeaponPartinfo( int id,Outset.StageLevel sl )
    {
        if (!CheckTutorialPhase())
        {
            PageManager.Instance.GoScene("UIScene", new object[] { "Weaponpartinfopage", id,sl });
        }
    }

    public void GoPreparePage()
    {
        if (!CheckTutorialPhase())
        {
            PageManager.Instance.GoScene("UIScene", new object[] { "SurvivalModePage" });
        }
    }

    public void GoWeaponInfoPage()
    {
        if (!CheckTutorialPhase())
        {
            PageManager.Instance.GoScene("UIScene", new object[] { "WeaponInfoPage",UserRoleManager.Instance.userRoleInfo.GetPrimaryWeapon().props.id,false });
        }
    }

    public void GoStoragePage()
    {
        if (!CheckTutorialPhase())
        {
        }            
    }

    public void GoMissionPage()
    {
        if (!CheckTutorialPhase())
        {
            PageManager.Instance.GoScene("UIScene", new object[] { "MissionPage" });
        }            
    }

    /// <summary>
    /// Creates the page on demand, then shows it only when no routine animation, bullet time or
    /// task label is active; SetAsLastSibling draws it above the other battle UI.
    /// </summary>
    public void ShowPause()
    {

        CreatePausePage();

        if (pausePage != null && !GameRoutineAnimation.Instance.ISPlayerAniamtor() && !PVELevelManager.Instance.IsBulletFlyTime && !indicator.TaskShowUIObj.activeSelf)
        {
            pausePage.Show();
            pausePage.transform.SetAsLastSibling();

        }
    }

    /// <summary>
    /// Requires pausePage to exist, so it works only after ShowPause has created it.
    /// </summary>
    public void ClosePause()
    {
        pausePage.OnClickContinue();
    }


    /// <summary>
    /// Negative times are ignored. The value is truncated to whole seconds, e.g. 125.7 becomes 125
    /// and shows "02:05". IsTimeOver is set once the text reads "00:00", which is any remaining
    /// time under one second.
    /// </summary>
    public void SetTimeText(float remainTime)
    {
        if (remainTime >= 0)
        {
            int time = (int)remainTime;
            indicator.timmer.text = string.Format("{0:d2}:{1:d2}", time / 60, time % 60);
            Instance.indicator.timmer.transform.parent.gameObject.SetActive(true);
            if (indicator.timmer.text == "00:00")
            {
                Instance.indicator.IsTimeOver = true;
            }
        }
    }

    public void ReleaseFireButton()
    {
        control.EndBreathIcon();
    }

    public void ClearComboInfo()
    {
        indicator.ClearTmpText();
    }

    /// <summary>
    /// Captures the master weapon now and lets WaitWeapon push its ammo counts to the HUD.
    /// </summary>
    public void RefreshAmmo()
    {
        var weapon = ActorManager.Instance.LocalPlayer.AIAgent._weaponManager.MasterWeapon;
        StartCoroutine(WaitWeapon(weapon));
    }

    private IEnumerator WaitWeapon(HWeapon weapon)
    {
        // Rechecks each frame until the captured reference is non-null.
        yield return new WaitUntil(() => { return weapon != null; });
        Instance.OnFireAmmo(weapon.CurrAmmo, weapon.CurrAmmoTotal);
    }

    /// <summary>
    /// Clears the singleton only when this is the registered instance, so destroying a duplicate
    /// leaves the live one reachable.
    /// </summary>
    public void OnDestroy()
    {
        CancelInvoke("HeartBeatingTextChaning");
        if (_instance == this)
            _instance = null;
    }

    /// <summary>
    /// Weapon switching is allowed only outside award mode.
    /// </summary>
    public void EnableAwardMode(bool isAward)
    {
        //只有武器是撞机时，开关可用
        control.EnableSwitchWeapon(!isAward);
    }

    public void EnableGVEMode()
    {
    }

    public void ShowGveResult(bool isWin)
    {
        HideBattleControl();
    }

    public Text upcontent;

    public Text downcontent;

    public GameObject talkFarm;

    /// <summary>
    /// up and down are localization keys passed through Localization.GetText before display, each
    /// line in its own colour.
    /// </summary>
    public void ShowTalkFarm(Color upc, string up, Color downc, string down)
    {
        talkFarm.gameObject.SetActive(true);
        upcontent.color = upc;
        downcontent.color = downc;
        this.upcontent.text = Outset.Localization.Instance.GetText(up);
        this.downcontent.text = Outset.Localization.Instance.GetText(down);
    }

    public GameObject btimage;

    public void ColBtEffect(bool show)
    {
        this.btimage.SetActive(show);
    }
    /// <summary>
    /// Initializes the shared top menu and then hides it and puts it in its battle state, so it
    /// exists but stays out of view during play.
    /// </summary>
    public void CreateTopMenu()
    {
        FrameWork.Singleton<PageManager>.Instance.InitTopMenu();
        FrameWork.Singleton<PageManager>.Instance.topMenu.gameObject.SetActive(false);
        FrameWork.Singleton<PageManager>.Instance.topMenu.BattleHide();

        
    }
}
