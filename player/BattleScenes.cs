// The battle scenes' root objects (the scene names come from the stages' scene_name in the data file), and the
// battle assets the code loads by path laid out as the game's prefabs hold them: the stand-in answers an untyped
// prefab load with a blank object, so the components the code looks for on them are put on the placeholders here.
using Outset;
using UnityEngine;

public static class BattleScenes
{
    // scene_name of the stages in src/StreamingAssets/DB/player.sql
    public static readonly string[] Names = { "scenes_city00_01" };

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

    // what GameRoutine, PVELevelManager and the camera need; the level config is instantiated by PVELevelManager
    private static void BuildBattle()
    {
        GameObject routine = new GameObject("GameRoutine");
        GameRoutine gameRoutine = routine.AddComponent<GameRoutine>();
        gameRoutine.enterPoint = Child(routine, "EnterPoint").transform;
        gameRoutine.closeUpConfigs = new CloseUpNormalEvent[0];

        GameObject bunker = new GameObject("Bunker0");
        bunker.transform.position = new Vector3(0f, 0f, 5f);
        Bunker cover = bunker.AddComponent<Bunker>();
        cover.coverPoint = Child(bunker, "coverPoint").transform;

        GameObject level = new GameObject("PVELevelManager");
        PVELevelManager manager = level.AddComponent<PVELevelManager>();
        manager._backgroundMusics = new AudioClip[0];
        manager.awardCountDownEffect = new AudioClip[0];

        GameObject cameraRoot = new GameObject("Main Camera");
        cameraRoot.tag = "MainCamera";
        PVECameraController cameraController = cameraRoot.AddComponent<PVECameraController>();
        cameraController.Core = cameraRoot.AddComponent<Camera>();
    }

    // the battle UI and the player's soldier, loaded by GameRoot.Start
    private static void LayOutBattlePrefabs()
    {
        Resources.Load<PVEUIManager>("Prefabs/Pve/BattleUI_PVE");
        LayOutSoldier("Characters/Prefabs/Soldier_PVE", true);
    }

    private static void LayOutSoldier(string path, bool player)
    {
        Resources.Load<ActionController>(path);
        if (player)
        {
            Resources.Load<AIPlayer>(path);
        }
        else
        {
            Resources.Load<AIBehaviorAgent>(path);
        }
    }

    private static object[] LayOutLevelConfigs(bool hasCallback, params object[] options)
    {
        foreach (StageLevel stage in DAO<StageLevel>.GetAllInfos("StageLevel"))
        {
            LayOutLevelConfig(Constant.StagePath + stage.id + "/LevelConfig");
        }
        foreach (BotBase bot in DAO<BotBase>.GetAllInfos("BotBase"))
        {
            LayOutSoldier(Constant.Path_AI + bot.szPrefabPath, false);
        }
        return null;
    }

    // one wave that spawns one enemy at the level's spawn point and ends the level's spawning
    private static void LayOutLevelConfig(string path)
    {
        TaskLevel level = Resources.Load<TaskLevel>(path);
        if (level._waves.Length > 0)
        {
            return;
        }
        GameObject point = Child(level.gameObject, "SpawnPoint01");
        point.transform.localPosition = new Vector3(0f, 0f, 30f);
        point.AddComponent<SpawnPoint>();
        SpawnWaveConfig wave = new SpawnWaveConfig();
        wave.activeType = SpawnWaveActiveType.AUTO;
        wave.isCheckFinish = true;
        wave.spawnItems = new[] { new SpawnItem { _spawnPoint = point, _dbId = WaveBotId, WaveEventIDs = new TeammateReceiveEventID[0] } };
        level._waves = new[] { wave };
        level.randomSpawnWaveTemplate = new SpawnWaveGroup[0];
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }
}
