/*
 * Boots and runs the game as one persistent MonoBehaviour. Awake picks a quality level and a
 * frame-rate cap from the device's memory and CPU speed. The Start coroutine then initializes the
 * game's managers in a fixed order and fires the enter-game UI event at the end. Each frame,
 * Update raises onUpdate and turns the Escape key into back navigation that respects tutorials,
 * popups and the page stack, ending in a quit confirmation at the root page. Instance finds or
 * creates the object on first use, and it returns null once OnDestroy has set isQuiting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using Outset;
using FrameWork;
using FrameWork.Commercialization;
using FrameWork.HotUpdate;
using SDK;

/// <summary>
/// 游戏启动监听器
/// </summary>
public class GameRoot : MonoBehaviour
{
    private static class Quality
    {
        /// <summary>
        /// SetQuality compares these names against QualitySettings.names, so they must match the
        /// project's quality level names exactly, or the level stays unchanged.
        /// </summary>
        public static string High = "High";
        public static string Low = "Low";
        public static string VeryLow = "VeryLow";
    }
    public static readonly string TUTORIAL_01 = "Tutorial01";
    public static readonly string TUTORIAL_02 = "scenes_city00_01";
    public static readonly string TUTORIAL_03 = "Tutorial03";

    public static readonly int SecondWeaponID = 114;     //第二把武器初始Id

    public static int first_Ingame = 0;

    /**
     * gameroot 创建
     * 
     * 各种mgr
     * 
     * */
    private static GameRoot _instance;

    // Unity Log文件写入
    public StreamWriter logWriter;

    public GameObject battleUIPrefab;
    public GameObject battlePlayer;

    private static object _lock = new object();
    /// <summary>
    /// Set in OnDestroy and never cleared; after that, Instance returns null.
    /// </summary>
    private static bool isQuiting = false;

    public static GameRoot Instance
    {
        get
        {
            // 确保只有gameroot对象结束后才销毁
            if (!isQuiting)
            {
                if (_instance != null)
                {
                    return _instance;
                }

                if (_instance == null)
                {
                    // Reuses a scene object named GameRoot if one exists, otherwise creates it;
                    // either way a new GameRoot component is added and Initialize is called on it.
                    GameObject go = GameObject.Find("GameRoot");
                    if (go == null)
                    {
                        go = new GameObject("GameRoot");
                    }
                    _instance = go.AddComponent<GameRoot>();
                    _instance.Initialize();
                }
                return _instance;
            }
            else
            {
                // Returning null during shutdown stops late callers from building a fresh GameRoot
                // object after OnDestroy has run.
                return null;
            }
        }
    }

    // 运行步骤
    DateTime m_record;

    void Awake()
    {
        // Keeps the root and its managers alive across scene loads, such as the switch to UIScene.
        DontDestroyOnLoad(this);

        // SystemInfo reports memory in megabytes and CPU speed in megahertz, so m makes High need
        // at least 6000 MB and 2000 MHz, and Low need 2000 MB and 1500 MHz.
        float m = 1000;
        string quality = string.Empty;
        int targetFps = 30;

        Debug.Log(string.Format("\n\tSystem:--------------------------------\n\t    cup({0}: {1}*{2})\n\t    gpu({3}, {4} vendor: {5})\n\t    memery:{6} gup_memery:{7}\n", SystemInfo.processorType,
            SystemInfo.processorCount,
            SystemInfo.processorFrequency,
            SystemInfo.graphicsDeviceType,
            SystemInfo.graphicsDeviceVersion,SystemInfo.graphicsDeviceVendor,
            SystemInfo.systemMemorySize, SystemInfo.graphicsMemorySize));

        // Example: a device with 4096 MB and 1800 MHz fails High because 4096 < 6000, passes Low,
        // and gets Low at 30 fps; a 1024 MB device falls to VeryLow.
        if (SystemInfo.systemMemorySize >= 6 * m && SystemInfo.processorFrequency >= 2 * 1000)
        {
            quality = Quality.High;
            targetFps = 60;
        }
        else if (SystemInfo.systemMemorySize >= 2 * m && SystemInfo.processorFrequency >= 1.5f * 1000)
        {
            quality = Quality.Low;
            targetFps = 30;
        }
        else
        {
            quality = Quality.VeryLow;
            targetFps = 30;
        }

        Debug.Log(string.Format("Quality:{0}\tTargetFps:{1}", quality, targetFps));

        SetQuality(quality);

        Application.targetFrameRate = targetFps;
    }

    /// <summary>
    /// Each yield return waits for that manager's initialization coroutine to finish before the
    /// next one starts, so later managers can rely on earlier ones; the Init calls that are not
    /// yielded run back to back in the same frame.
    /// </summary>
    IEnumerator Start()
    {
        m_record = DateTime.Now;

        // 提前初始化hudmanager避免SDK回调改变hud状态
        HudManager.Instance.Init();
        
        yield return SniperSDKMgr.GetInstance().InitALLSDK();

        // Stops the screen from dimming or locking while the game runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        yield return SectionManager.Instance.Init();
        yield return DBManager.Instance.Init(); // initialize player data
        yield return DBListManager.Instance.Init(); // initialize arena ladder data
        yield return StaticValueManager.Instance.Init();

        yield return PageManager.Instance.Init();

        //pushgit
        yield return PushgitManager.Instance.Init();

        //PVE玩法管理初始化
        yield return PVEGameManager.Instance.Init();

        TaskManager.Instance.Init();
        yield return AdvertisingManager.Instance.Init();
        StorageManager.Instance.Init();

        //arena
        StageManager.Instance.Init();

        //user role
        UserRoleManager.Instance.Init();

        //login manager
        LoginManager.Instance.Init();
        LocalDataManager.Instance.Init();
        UIAudioManager.Instance.Init();

        StoreManager.Instance.Init();

        ATMManager.Instance.Init();

        SniperSDKMgr.GetInstance().MyGoogleBillingSDK.InitializeSDK();

        //通知管理器
        NotifyMsgManager.Instance.Init();

        //系统通知队列管理
        SystemTaskManager.Instance.Init();

        NotifyMsgManager.Instance.Init();
        TimeManager.Instance.Init();
        DropDataManager.Instance.Init();
       
        VipController.Instance.Init();
       
        SubTutorialManager.Instance.Init();

        WeaponPartUpgradeManager.Instance.Init();

        BattleBotManager.Instance.Init();

        OnlineRewardManager.Instance.Init();
		//Resource资料刷新

        ResMgr.Instance.ResInit();
        DownloadMgr.Instance.StartCheckDownloader();

        // Seeding from Environment.TickCount, the milliseconds since system start, gives a
        // different random sequence on each launch.
        UnityEngine.Random.seed = Environment.TickCount;
        Screen.fullScreen = true;

        PVEGameEvents.Instance.Init();

        Player3DManager.Instance.Init();

        // Both prefabs are loaded once and kept on the root; battlePlayer is what the U key
        // instantiates in Update.
        battleUIPrefab = ResManager.GetInstance().Load<GameObject>("Prefabs/Pve/BattleUI_PVE");

        string prefabPath = "Characters/Prefabs/Soldier_PVE";
        this.battlePlayer = ResManager.GetInstance().Load<GameObject>(prefabPath);

        // The enter-game event is sent last, after every manager above has been initialized, so
        // its handlers can use any of them.
        EventDispatcher.SendEvent(UIEventKeyDef.UI_EnterPage_EnterGame);
    }

    /// <summary>
    /// Prints the seconds elapsed since m_record and then resets the mark, so each call reports the
    /// time since the previous one; Start sets the first mark, so a call 2.5 s later prints "--用时:
    /// 2.5".
    /// </summary>
    void Log(string content)
    {
        Debug.Log(content + "--用时: " + (DateTime.Now - m_record).TotalSeconds);
        m_record = DateTime.Now;
    }

    void Initialize()
    {
    }

    /// <summary>
    /// Outside the editor, subscribes HandleLog and opens a file in the temporary cache folder
    /// named by month, day, hour, minute and second; Append mode creates the file, or extends one
    /// that already has that name.
    /// </summary>
    private void InitLogSystem()
    {
        if (Application.isEditor)
        {
            return;
        }

        Application.logMessageReceived += HandleLog;
        string path = Path.Combine(Application.temporaryCachePath
            , string.Format("unity_log_{0}.txt", string.Format("{0:MM_dd_HH_mm_ss}", System.DateTime.Now)));
        FileStream fs = new FileStream(path, FileMode.Append);
        logWriter = new StreamWriter(fs);
    }

    private void HandleLog(string condition, string stackTrace, LogType type)
    {
        if (Application.isEditor)
        {
            return;
        }

        // Only errors and exceptions are written, each with its stack trace; flushing after every
        // entry puts it on disk even if the app ends before OnDestroy closes the writer.
        if (type == LogType.Error || type == LogType.Exception)
        {
            logWriter.WriteLine(condition);
            logWriter.WriteLine(stackTrace);
            logWriter.Flush();
        }
    }

    void OnDestroy()
    {
        // From here on, Instance returns null for the rest of the process.
        isQuiting = true;

        Application.logMessageReceived -= HandleLog;
        if (logWriter != null)
        {
            logWriter.Close();
        }
    }

    /// <summary>
    /// Raised once per frame from Update, after the U key check and before Escape handling.
    /// </summary>
    public event System.Action onUpdate;

    public event System.Action onDestroy;

    public event System.Action onLateUpdate;

    public void PauseGame()
    {
        // A time scale of 0 freezes everything driven by scaled time, such as Time.deltaTime and
        // physics, until ResumeGame restores it to 1.
        Time.timeScale = 0f;
    }


    public void ResumeGame()
    {
        Time.timeScale = 1f;
    }

    public void DisableDamageOnPlayer()
    {
        // In TeamPVE mode invincibility is left untouched; otherwise the local player from
        // ActorManager is toggled.
        if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.TeamPVE) return;
        ActorManager.Instance.LocalPlayer.SetInvincible(true, 100f);
    }

    public void EnableDamageOnPlayer()
    {
        if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.TeamPVE) return;
        ActorManager.Instance.LocalPlayer.SetInvincible(false, 100f);
    }

    public static void SetTimeScale(float scale)
    {
        Time.timeScale = scale;
    }

    public static void GC()
    {
        // Unloads assets that are no longer referenced, then forces a managed garbage collection.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.U))
        {
            GameObject.Instantiate(battlePlayer);
        }

        if (this.onUpdate != null)
            onUpdate();

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            //新手引导屏蔽ESC	
            if (TutorialManager.UIInstance != null && TutorialManager.UIInstance.Phases != null)
            {
                if (!TutorialManager.UIInstance.Phases.IsProcessingTutorial)
                {
                    //黑名单界面屏蔽返回键
                    if (PageManager.Instance != null && PageManager.Instance.GetCurPageName() == "EnterBlackList")
                        return;
                    OnClickBack();
                }
            }
            else if (Application.loadedLevelName == "UIScene")
            {
                //黑名单界面屏蔽返回键
                if (PageManager.Instance != null && PageManager.Instance.GetCurPageName() == "EnterBlackList")
                    return;
                OnClickBack();
            }
        }
        else if (Input.GetKeyDown(KeyCode.Home))
        {
            // OnClickHome has an empty body, so the Home key has no effect here.
            OnClickHome();
        }
    }

    void OnClickHome()
    {
    }

    /// <summary>
    /// Checks run in order. A tutorial mask or a visible wait view swallows the key. In the UI
    /// scene the topmost popup is closed, except a SimplePopPage, which stays open. With no popup,
    /// UI_Click_Back_Key is dispatched, and only a null result leads to the default handling: going
    /// back one page, or asking to quit on the root page. Outside the UI scene, the PVE UI shows
    /// its pause menu unless the current level id is 100001.
    /// </summary>
    void OnClickBack()
    {
        // 新引导中,面板切换黑屏时,返回按键屏蔽
        if (TutorialManager.UIInstance != null && Booter._isUnderMask)
        {
            return;
        }

        if (HudManager.Instance.WaitViewIsShow())
        {
            return;
        }

        if (PageManager.Instance != null && PageManager.Instance.IsInUIScene == true)
        {
            PopPageBase pop = PageManager.Instance.GetTopStackPopPage();
            if (pop != null)
            {
                if (pop is SimplePopPage)
                {
                    return;
                }
                pop.Close();
            }
            else
            {
                if (EventDispatcher.SendEvent(UIEventKeyDef.UI_Click_Back_Key) == null)
                {
                    if (PageManager.Instance.IsRootPage() == false)
                    {
                        PageManager.Instance.Back();
                    }
                    else
                    {
                        this.PopQuitView();
                    }
                }
            }
        }
        else if (PVEUIManager.Instance != null)//添加对PVE返回按钮处理
        {
            int levelId = SectionManager.Instance.CurLevelId;
            if (levelId != 100001)
                PVEUIManager.Instance.ShowPause();
        }
    }

    /// <summary>
    /// Builds a two-button confirmation with localized texts; only the right button is given an
    /// action, and that action quits the application.
    /// </summary>
    private void PopQuitView()
    {
        SimplePopPage.Options opts = new SimplePopPage.Options();
        opts.style = SimplePopPage.Style.TwoBtn;
        opts.title = Localization.Instance.GetText("warn001");
        opts.content = Localization.Instance.GetText("warn070");
        opts.tipLBtn = Localization.Instance.GetText("set006");

        opts.tipRBtn = Localization.Instance.GetText("set005");
        opts.actionRBtn = delegate()
        {
            Application.Quit();
        };
        HudManager.Instance.PopSimplePopView(opts);
    }

    /// <summary>
    /// On pause, the early return when no PVE UI exists also skips pausing the background audio. On
    /// resume, time tracking in TimeManager and WeaponPartUpgradeManager is reset before the music
    /// restarts.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)//按下Home
        {
            if (PVEUIManager.Instance == null)
                return;
            PVEUIManager.Instance.ShowPause();

            if (AudioManager.Instance != null)
            {
                AudioManager.Instance.PauseBackground();
            }
        }
        else//恢复
        {
            TimeManager.Instance.ResetTime();
            WeaponPartUpgradeManager.Instance.ResetTime();
            if (AudioManager.Instance != null)
            {
                AudioManager.Instance.PlayBackground(true);
            }
        }
    }

    void BackToUI()
    {
        // Loads UIScene and passes "CoopPage" as the scene argument.
        PageManager.Instance.GoScene("UIScene", new System.Object[] { "CoopPage" });
    }

    /// <summary>
    /// Looks up the level by exact name in QualitySettings.names; if no name matches, the current
    /// quality level is kept.
    /// </summary>
    void SetQuality(string name)
    {
        int index = -1;
        for (int i = 0; i < QualitySettings.names.Length; i++)
        {
            if (name == QualitySettings.names[i])
            {
                index = i;
                break;
            }
        }

        if (index != -1)
        {
            QualitySettings.SetQualityLevel(index);
        }
    }   
}
