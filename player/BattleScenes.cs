// The battle scenes' root objects (the scene names come from the stages' scene_name in the data file), and the
// battle assets the code loads by path laid out as the game's prefabs hold them where the stand-in's blank
// placeholders fall short: the scripts of their own (a blank AIAgent is no AIPlayer), the filled serialized arrays
// and the wave of each stage's level config.
using Outset;
using UnityEngine;
using UnityEngine.UI;

public static class BattleScenes
{
    // scene_name of the stages in src/StreamingAssets/DB/player.sql
    public static readonly string[] Names = { "scenes_city00_01", "Tutorial01" };

    // the enemy every stage's wave spawns (BotBase id)
    public const int WaveBotId = 1;

    public static void Register()
    {
        foreach (string name in Names)
        {
            Engine.RegisterScene(name, BuildBattle);
        }
        LayOutBattlePrefabs();
        // the stages' level configs are laid out once the data is loaded, just before the game enters the main page
        EventDispatcher.RegEvent(UIEventKeyDef.UI_EnterPage_EnterGame, LayOutLevelConfigs);
    }

    // what GameRoutine, PVELevelManager and the cameras need; the level config is instantiated by PVELevelManager
    private static void BuildBattle()
    {
        GameObject routine = new GameObject("GameRoutine");
        GameRoutine gameRoutine = routine.AddComponent<GameRoutine>();
        gameRoutine.enterPoint = Scenes.Child(routine, "EnterPoint").transform;
        gameRoutine.closeUpConfigs = new CloseUpNormalEvent[0];
        // the soldier starts crouched at his first bunker, facing the enemies' side (+z)
        gameRoutine._enterMode = GameRoutine.EnterMode.CROUCH_AT_BUNKER;

        GameObject bunker = new GameObject("Bunker0");
        bunker.transform.position = new Vector3(0f, 0f, 5f);
        Bunker cover = bunker.AddComponent<Bunker>();
        cover.coverPoint = Scenes.Child(bunker, "coverPoint").transform;

        GameObject level = new GameObject("PVELevelManager");
        PVELevelManager manager = level.AddComponent<PVELevelManager>();
        manager._backgroundMusics = new AudioClip[0];
        manager.awardCountDownEffect = new AudioClip[0];

        // the scene's main camera; the player's battle camera (PVECameraController) comes with his soldier
        GameObject cameraRoot = new GameObject("Main Camera");
        cameraRoot.tag = "MainCamera";
        cameraRoot.AddComponent<Camera>();
    }

    // the battle UI and the player's soldier, loaded by GameRoot.Start
    private static void LayOutBattlePrefabs()
    {
        LayOutBattleUI("Prefabs/Pve/BattleUI_PVE");
        LayOutSoldier("Characters/Prefabs/Soldier_PVE", true);
        // the soldier's view hangs from his rig's root bone, which is turned a quarter about x; the shooting lesson sets
        // the view's own turn back to its rest against that bone
        Transform view = Resources.Load<AIPlayer>("Characters/Prefabs/Soldier_PVE").GetComponentInChildren<PVECameraController>().transform;
        Transform bone = Scenes.Child(view.parent.gameObject, "Bip001").transform;
        bone.localEulerAngles = new Vector3(-90f, 0f, 0f);
        bone.localPosition = new Vector3(0f, 1.6f, 0f);
        view.SetParent(bone, false);
        view.localEulerAngles = new Vector3(90f, 0f, 0f);
        // the blacklist mode's page: its prefab is named EnterBlackList, its script EnterBackList
        Resources.Load<EnterBackList>(Constant.UIPagesPath + "EnterBlackList");
    }

    // the battle HUD; the result and pause pages are made from their own prefabs when needed
    private static void LayOutBattleUI(string path)
    {
        PVEUIManager ui = Resources.Load<PVEUIManager>(path);
        // the HUD is its own canvas
        ui.gameObject.AddComponent<Canvas>();
        foreach (string field in PageFields)
        {
            Transform blank = ChildNamed(ui.transform, field);
            if (blank != null)
            {
                Object.DestroyImmediate(blank.gameObject, true);
            }
        }
        ui.pausePage = null;
        ui.losePage = null;
        // the shooting lesson's win page, which the HUD holds hidden (a level's end makes its own from the prefab)
        WinPage win = Resources.Load<WinPage>(Constant.UIPagesPath + "WinPage");
        win.gameObject.SetActive(false);
        ui.winPage = Object.Instantiate(win, ui.BattleUIRoot, false);
        // the sniper crosshair the player's aim reads (the crosshair manager finds its crosshairs among its children):
        // the scope's, with the animator that plays its bolt and recoil
        Crosshair_Snipe snipe = Resources.Load<Crosshair_Snipe>("Prefabs/Pve/Crosshair_Snipe");
        snipe.type = CrosshairType.SnipeAim;
        Resources.Load<Animator>("Prefabs/Pve/Crosshair_Snipe");
        snipe.clip = new AnimationClip();
        snipe.transform.SetParent(ui.crosshairMng.transform, false);
        // the scope slider and the fire button as the prefab holds them: a slider that is no button, a button that is no
        // slider (the tutorial's lessons hook whichever of these an object holds)
        BattleControl control = ui.control;
        control.SniperSlider = Replace(control.SniperSlider.gameObject).AddComponent<Slider>();
        control.Fire = Replace(control.Fire.gameObject).AddComponent<Button>();
        // the bottom row, which a bolt or reload hides: its fire and reload buttons are the HUD's own; its skill node
        control.bottom.btn_Fire = control.Fire;
        control.bottom.btn_Reload = control.reloadBt;
        control.bottom.node_Skill = Scenes.Child(control.bottom.gameObject, "node_Skill");
        // the skill bar lays its slots out in a row
        control.Skills.AddComponent<HorizontalLayoutGroup>();
        // the timer text sits in its own holder, which the battle hides until a mode's timer runs
        ui.indicator.timmer.transform.SetParent(UIPrefabs.Children<RectTransform>(ui.indicator, 1)[0], false);
        // the mission rows of the indicator: the current one and the next
        ui.indicator.Taskobj = new GameObject[2];
        ui.indicator.NewTaskLable = new Label[2];
        for (int i = 0; i < 2; i++)
        {
            ui.indicator.Taskobj[i] = Scenes.Child(ui.indicator.gameObject, "Task" + i);
            ui.indicator.NewTaskLable[i] = Scenes.Child(ui.indicator.Taskobj[i], "Label").AddComponent<Label>();
        }
    }

    private static readonly string[] PageFields = { "pausePage", "winPage", "losePage" };

    // a laid-out object in the blank one's place
    internal static GameObject Replace(GameObject blank)
    {
        GameObject go = new GameObject(blank.name);
        go.transform.SetParent(blank.transform.parent, false);
        go.transform.SetSiblingIndex(blank.transform.GetSiblingIndex());
        Object.DestroyImmediate(blank, true);
        return go;
    }

    // a soldier prefab: the pawn, its AI and the agents they find on their own object; the blank children the stand-in
    // made for the fields that the prefab points at its own components are dropped, as Awake points them there
    private static void LayOutSoldier(string path, bool player)
    {
        ActionController pawn = Resources.Load<ActionController>(path);
        if (player)
        {
            Resources.Load<AIPlayer>(path);
            Resources.Load<PVEMoveAgent>(path);
            Resources.Load<BuffManager>(path);
        }
        else
        {
            Resources.Load<BotAgent>(path);
            Resources.Load<UnityEngine.AI.NavMeshAgent>(path);
            Resources.Load<BotMoveAgent>(path);
            Resources.Load<BotSndEffect>(path);
            Resources.Load<UIAgent>(path);
            // the body the player's bullets hit
            if (ChildNamed(pawn.transform, "Body") == null)
            {
                GameObject body = Scenes.Child(pawn.gameObject, "Body");
                body.AddComponent<BoxCollider>().size = new Vector3(1f, 2f, 1f);
                body.AddComponent<HitTriggerAgent>();
                // the head at a man's height (the shooting lesson aims 1.6 below it from the player's feet, at it from
                // his eyes)
                pawn._head.localPosition = new Vector3(0f, 1.6f, 0f);
                pawn._head.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.4f, 0.4f);
                pawn._head.gameObject.AddComponent<HitTriggerAgent>().bodyType = BodyType.Head;
            }
        }
        Resources.Load<PVEWeaponManager>(path);
        Resources.Load<AniAgent>(path);
        Resources.Load<RagdollAgent>(path);
        Resources.Load<CharSndEffect>(path);
        Resources.Load<Animator>(path);
        foreach (string field in SelfFields)
        {
            Transform blank = ChildNamed(pawn.transform, field);
            if (blank != null)
            {
                Object.DestroyImmediate(blank.gameObject, true);
            }
        }
    }

    private static readonly string[] SelfFields = { "_aiAgent", "_aniAgent", "_ragdollAgent", "_acOwner", "_weaponManager", "_sndEffect", "_target", "_dietarget", "buffManager", "HitTransform", "_botMoveAgent", "spawnPos", "_curMovBunker", "_curAtkBunker" };

    private static object[] LayOutLevelConfigs(bool hasCallback, params object[] options)
    {
        foreach (StageLevel stage in DAO<StageLevel>.GetAllInfos("StageLevel"))
        {
            LayOutLevelConfig(Constant.StagePath + stage.id + "/LevelConfig", Boss(stage.id));
            // the level's cut-scenes (none here)
            Resources.Load<GameRoutineAnimation>(Constant.StagePath + stage.id + "/AnimatorManager").EventsAnimaoter = new EventAnimator[0];
        }
        foreach (BotBase bot in DAO<BotBase>.GetAllInfos("BotBase"))
        {
            LayOutSoldier(Constant.Path_AI + bot.szPrefabPath, false);
        }
        foreach (WeaponInfo weapon in DAO<WeaponInfo>.GetAllInfos("WeaponInfo"))
        {
            LayOutWeapon(weapon);
        }
        return null;
    }

    // a gun prefab: the weapon script of its type and its effects, with the kill shot's bullet flight
    private static void LayOutWeapon(WeaponInfo info)
    {
        string path = Constant.Path_Weapon + info.prefab_name + "/" + info.prefab_name;
        switch ((WeaponType)info.type)
        {
            case WeaponType.Snipe:
                Resources.Load<Weapon_Snipe>(path);
                break;
            case WeaponType.Shotgun:
                Resources.Load<HWeapon_ShotGun>(path);
                break;
            default:
                Resources.Load<HWeaponBase>(path);
                break;
        }
        WeaponEffect effect = Resources.Load<WeaponEffect>(path);
        effect._BulletEffctAniamtion = Resources.Load<BulletFlyEffect>("Prefabs/Effect/BulletFly").gameObject;
    }

    // the boss of a level whose kill-target mission names him by his tag (BotBase id), else 0
    private static int Boss(int stageId)
    {
        LevelResult mission = DAO<LevelResult>.GetAllInfos("LevelResult").Find(r => r.level_id == stageId && r.type == (int)LevelTaskType.KILLTARGET);
        BotBase boss = mission == null ? null : DAO<BotBase>.GetAllInfos("BotBase").Find(b => b.iTag == mission.param1);
        return boss == null ? 0 : boss.id;
    }

    // one wave that spawns one enemy at the level's spawn point, and the level's boss behind him in the line of fire, and ends the
    // level's spawning
    private static void LayOutLevelConfig(string path, int bossId)
    {
        TaskLevel level = Resources.Load<TaskLevel>(path);
        if (level._waves.Length > 0)
        {
            return;
        }
        GameObject point = Scenes.Child(level.gameObject, "SpawnPoint01");
        point.transform.localPosition = new Vector3(0f, 0f, 30f);
        point.AddComponent<SpawnPoint>();
        SpawnWaveConfig wave = new SpawnWaveConfig();
        wave.activeType = SpawnWaveActiveType.AUTO;
        wave.isCheckFinish = true;
        wave.spawnItems = new[] { new SpawnItem { _spawnPoint = point, _dbId = WaveBotId, WaveEventIDs = new TeammateReceiveEventID[0] } };
        if (bossId != 0)
        {
            GameObject bossPoint = Scenes.Child(level.gameObject, "SpawnPoint02");
            bossPoint.transform.localPosition = new Vector3(0f, 0f, 34f);
            bossPoint.AddComponent<SpawnPoint>();
            wave.spawnItems = new[] { wave.spawnItems[0], new SpawnItem { _spawnPoint = bossPoint, _dbId = bossId, WaveEventIDs = new TeammateReceiveEventID[0] } };
        }
        level._waves = new[] { wave };
        level.randomSpawnWaveTemplate = new SpawnWaveGroup[0];
    }

    // a child laid out on a prefab (Transform.Find on a placeholder would make a blank one)
    private static Transform ChildNamed(Transform parent, string name)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            if (parent.GetChild(i).name == name)
            {
                return parent.GetChild(i);
            }
        }
        return null;
    }
}
