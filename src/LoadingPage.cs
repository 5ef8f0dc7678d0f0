/*
 * Loading screen that shows a random tip, one of three decor items and the stage description, then
 * preloads every AI prefab the stage's wave config uses before switching scenes. Start waits one
 * frame, unloads unused assets, clears tasks and pools when leaving a game scene, and collects
 * unique prefab paths. PreLoadBots then loads those paths one at a time, and OnAiLoadComplete
 * counts each finished load. When the count equals botsCount, Start asks ResMgr to load the target
 * scene.
 */
using Outset;

using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using FrameWork;

public class LoadingPage : PageBase {

    public Image bgImg;
    public Label BgTips;
    public string loadingSceneName;
    private AsyncOperation _asyncOperation;
    private bool _onLoading = false;
    private AudioSource _audio;
    public bool isLeavingGameScene;
    public GameObject[] item;
    public Text Name;

    public Image NewIcon;

    int botsCount;//预加载Bot个数
    int currentBotCount;//预加载好的Bot个数

    List<string> botsPrefabs = new List<string>();

    private bool flag = true;//异步时flag为true，直到OnAiLoadComplete时设置为false

    void Awake()
    {
        // The tip key is only replaced when BgTips is assigned.
        string bgtips = GetRandomBgTips();
        if (BgTips != null && bgtips != null)
        {
            BgTips.Key = bgtips;
        }

        // The integer Range excludes its upper bound, so item[0], item[1] or item[2] is shown. The
        // shown object's name must parse as an int for Convert.ToInt32.
        GameObject go = item[UnityEngine.Random.Range(0, 3)];
        go.SetActive(true);
        var i = DAO<PurchaseItem>.GetById(Convert.ToInt32(go.name));

        var str = Localization.Instance.GetText(FrameWork.Singleton<SectionManager>.Instance.stage.desc);
        Name.text = str;
    }

    IEnumerator Start () {
		// Waits one frame before doing the heavy work.
		yield return 0;

        Resources.UnloadUnusedAssets();

        if (isLeavingGameScene)
        {
            TaskManager.Instance.Clear();
            PoolUtils.DespawnAll();
        }
        _onLoading = true;
        _audio = GetComponent<AudioSource>();
        loadingSceneName = PageManager.Instance.GetLoadingSceneName();
        bool IsEnterBattle = false;
        GetAllAIInThisStage();
        // If waves is null, no preload starts and botsCount stays at 0, so this wait ends at once.
        yield return new WaitUntil(() => currentBotCount == botsCount);
        // The completion callback plays the page's AudioSource when one exists.
        ResMgr.Instance.LoadScene(loadingSceneName, (s) =>
        {
            if (null != _audio)
            {
               _audio.Play();
            }
            UnityEngine.Debug.Log("------------------------------------------所有物体加载完成");
        }, false);
        // The counters and prefab list are reset after the scene request, so a later Start begins
        // from zero.
        botsCount = 0;
        currentBotCount = 0;
        botsPrefabs.Clear();
    }

    void OnDestroy()
    {
        // Clears PageManager's loading flag when this page is destroyed.
        PageManager._inLoadingS = false;
    }

    private string GetRandomBgTips()
    {
        // Random.Range(0, 10) returns 0 to 9, so the result is always one of tips000 to tips009.
        int randomTip = UnityEngine.Random.Range(0, 10);
        string tip = "tips005";
        if(randomTip < 10)
        {
            tip = "tips00" + randomTip;
        }
        else
        {
            tip = "tips0" + randomTip;
        }
        return tip;
    }


    //找到本关卡所有的AI预设
    private void GetAllAIInThisStage()
    {
        botsPrefabs.Clear();
        botsPrefabs = new List<string>();
        string lvConfigPath = SectionManager.Instance.LevelConfigPath + string.Empty;
        UnityEngine.Object tmp = ResManager.GetInstance().Load(lvConfigPath);
        if (tmp == null)
        {
          
            Debug.Log("lvcfgs is null !!! : " + lvConfigPath);
        }

        // The level config is instantiated inactive only to read its TaskLevel waves, then
        // destroyed.
        GameObject go = UnityEngine.Object.Instantiate(tmp) as GameObject;
        go.SetActive(false);

        SpawnWaveConfig[] waves = go.GetComponent<TaskLevel>()._waves;
     
        Debug.Log("AI TEST-------------------000");

        UnityEngine.Object.Destroy(go);

        // One list of looked-up dbids covers both the spawn items and the vehicles. Prefab paths
        // are deduplicated separately, since several dbids can share one prefab.
        List<int> dbids = new List<int>();

        if (waves != null)
        {
            for (int i = 0; i < waves.Length; i++)
            {
                for (int j = 0; j < waves[i].spawnItems.Length; j++)
                {
                    int dbid = waves[i].spawnItems[j]._dbId;
                    if (!dbids.Contains(dbid))
                    {
                        BotBase tankItem = DAO<BotBase>.GetById(dbid);
                        if (!botsPrefabs.Contains(tankItem.szPrefabPath))
                        {
                            botsPrefabs.Add(tankItem.szPrefabPath);
                        }
                        dbids.Add(dbid);
                    }
                }

                //坦克
                for (int k = 0; k < waves[i].vehicleSpawns.Length; k++)
                {
                    int vehicleDbId = waves[i].vehicleSpawns[k].dbid;
                    if (!dbids.Contains(vehicleDbId))
                    {
                        VehicleInfo tankItem = DAO<VehicleInfo>.GetById(vehicleDbId);
                        if (!botsPrefabs.Contains(tankItem.szPrefabPath))
                        {
                            botsPrefabs.Add(tankItem.szPrefabPath);
                        }
                        dbids.Add(vehicleDbId);
                    }
                }
            }

            // Set before PreLoadBots starts, so Start's wait compares against the final count.
            botsCount = botsPrefabs.Count;

            StartCoroutine(PreLoadBots());
        }
        else
        {
            Debug.LogError("waves is null !!!!");
        }
    }

    private IEnumerator PreLoadBots()
    {
        Debug.Log("AI TEST-------------------001");
        for (int i = 0; i < botsPrefabs.Count; i++)
        {
            // Loads run one after another: flag is raised before each request, and the loop waits
            // until OnAiLoadComplete lowers it.
            flag = true;
            string path = Constant.Path_AI + botsPrefabs[i];
            Debug.Log("预加载AI：" + botsPrefabs[i]);
            ResMgr.Instance.LoadAsset(path, null, OnAiLoadComplete);
            yield return new WaitUntil(() => !flag);
        }
        Debug.Log("AI TEST-------------------002");
    }

    private void OnAiLoadComplete(UnityEngine.Object arg1, object[] arg2)
    {
        // Each completion counts once, and Start proceeds when this count reaches botsCount.
        currentBotCount++;
        flag = false;
    }

}
