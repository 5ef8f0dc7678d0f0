using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One enemy wave of a level, set up in the level's TaskLevel: the bots it spawns one after
/// another, the vehicles that follow, how it is started (activeType) and the events it fires.
/// TaskLevel queues it, calls UpdateSpawn until IsFinished, and reports deaths through OnUnitDead.
/// </summary>
[Serializable]
public class SpawnWaveConfig
{
    public SpawnItem[] spawnItems = new SpawnItem[0];
    public VehicleItem[] vehicleSpawns = new VehicleItem[0];
    public SpawnWaveActiveType activeType;
    // TIMER waves start this many seconds after the level starts
    public float waveDelay;
    // EVENT waves start when this event fires, in task phase TaskPhaseID (0: any phase)
    public int eventID;
    public int TaskPhaseID;
    // EVENT waves run at most this often; 0 or less: no limit
    public int maxRepeatCount;
    public int eventIDOnWaveStart;
    public int eventIDOnWaveFinish;
    public int eventIDOnWaveAllDead;
    // cut-scenes played before the first spawn and after the last death (0: none)
    public int BeAnimatorID;
    public int AfAnimatorID;
    // finishing this wave finishes the level's spawning
    public bool isCheckFinish;
    public bool UseGlobalHitRate;
    // the talk shown when event TalkFarmId fires
    public int TalkFarmId;
    public Color _upColor = Color.white;
    public string keyup;
    public Color _downColor = Color.white;
    public string keydown;

    [NonSerialized]
    public bool IsQueued;

    private bool _isFinished;
    private bool _isStarted;
    private int _spawnIndex;
    private int _repeatCount;
    private float _lastSpawnTime;
    private List<GameObject> _spawned = new List<GameObject>();

    public bool IsFinished
    {
        get { return _isFinished; }
    }

    public bool CanRepeat
    {
        get { return _repeatCount < maxRepeatCount; }
    }

    public void Init()
    {
        IsQueued = false;
        _isFinished = false;
        _isStarted = false;
        _spawnIndex = 0;
        _repeatCount = 0;
        _spawned.Clear();
        for (int i = 0; i < spawnItems.Length; i++)
        {
            spawnItems[i].Init(this);
        }
    }

    /// <summary>
    /// The wave spawns only while the level lets enemies spawn.
    /// </summary>
    public bool CheckIsActive(TaskLevel level)
    {
        return level.IsStart;
    }

    /// <summary>
    /// Spawns the next bot once its interval has passed; after the last bot the vehicles come,
    /// and the wave is finished. A finished wave queued again starts over.
    /// </summary>
    public void UpdateSpawn(TaskLevel level)
    {
        if (_isFinished)
        {
            _isFinished = false;
            _isStarted = false;
            _spawnIndex = 0;
        }
        if (!_isStarted)
        {
            _isStarted = true;
            _lastSpawnTime = Time.time;
            level.OnWaveSpawnStart(this);
        }
        if (_spawnIndex < spawnItems.Length)
        {
            SpawnItem item = spawnItems[_spawnIndex];
            if (_spawnIndex > 0 && !item.CanSpawn(_lastSpawnTime))
            {
                return;
            }
            GameObject go = level.Spawn(item);
            if (go != null)
            {
                _spawned.Add(go);
            }
            _lastSpawnTime = Time.time;
            _spawnIndex++;
            return;
        }
        for (int i = 0; i < vehicleSpawns.Length; i++)
        {
            SpawnVehicle(vehicleSpawns[i], level);
        }
        _isFinished = true;
        _repeatCount++;
        level.OnWaveSpawnEnd(this);
    }

    private void SpawnVehicle(VehicleItem item, TaskLevel level)
    {
        GameObject go = TaskLevel.SpawnVehicle(item);
        Vehicle vehicle = go.GetComponent<Vehicle>();
        vehicle.MyWave = this;
        vehicle.MyLevel = level;
        vehicle.SpawnConfig = item;
        item.VehicleObject = go;
        if (item.CheckDead)
        {
            _spawned.Add(go);
        }
        if (item.MovePath != null && item.MovePath.GetComponent<Route>() != null)
        {
            ActiveVehicle(item, level, item.MovePath.GetComponent<Route>());
        }
    }

    /// <summary>
    /// Sends a spawned vehicle along a route, seating passengers on the route's side.
    /// </summary>
    public void ActiveVehicle(VehicleItem item, TaskLevel level, Route route)
    {
        VehicleController ctrl = item.VehicleObject.GetComponent<VehicleController>();
        ctrl.vehicle.SeatSide = route.seatType;
        VehicleMoveAgent moveAgent = item.VehicleObject.GetComponent<VehicleMoveAgent>();
        moveAgent.MovePath = route;
        moveAgent.StartMove();
        item.IsStart = true;
    }

    /// <summary>
    /// Players' actions do not change a wave once it is set up.
    /// </summary>
    public void OnPlayerEvent(AIPlayer player, PlayerEvent evtType)
    {
    }

    /// <summary>
    /// True when the dead unit belongs to this wave; it is then no longer counted as alive.
    /// </summary>
    public bool OnUnitDead(GameObject ai)
    {
        return _spawned.Remove(ai);
    }

    public int GetAlivedBotsCount()
    {
        _spawned.RemoveAll(go => go == null);
        return _spawned.Count;
    }

    /// <summary>
    /// A wave set up without bots of its own spawns one of the level's templates, picked at random.
    /// </summary>
    public void RandomSpawnGroupItem(TaskLevel level, SpawnWaveGroup[] templates)
    {
        if (spawnItems.Length > 0 || templates == null || templates.Length == 0)
        {
            return;
        }
        SpawnWaveGroup group = templates[UnityEngine.Random.Range(0, templates.Length)];
        if (group == null || group.spawnItems == null)
        {
            return;
        }
        spawnItems = new SpawnItem[group.spawnItems.Length];
        for (int i = 0; i < spawnItems.Length; i++)
        {
            SpawnItem src = group.spawnItems[i];
            SpawnItem item = src.Clone();
            item._dbId = src._dbId;
            item._atkLansChance = src._atkLansChance;
            item.WaveEventIDs = src.WaveEventIDs;
            item._incLevel = src._incLevel;
            item._isRandomSpawn = true;
            item.Init(this);
            spawnItems[i] = item;
        }
    }
}
