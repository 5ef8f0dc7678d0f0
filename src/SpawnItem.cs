/*
 * Serializable spawn settings that Unity edits and saves in the inspector, tying a spawn point to
 * a spawn type, an interval, a database id and respawn limits.
 */
using UnityEngine;
using Outset;

/// <summary>
/// 接受的EventID组
/// </summary>
[System.Serializable]
public class TeammateReceiveEventID
{
	public int WaveEventID;
}
/// <summary>
/// 出生点，出生类型
/// </summary>
[System.Serializable]
public class SpawnItem
{
    [Tooltip("出生点")]
    public GameObject _spawnPoint;        //出生点
    public SPawnType _spawnType;    //出生类型
    [Tooltip("出生间隔")]
    public float _intervalTime;     //出生间隔
    [Tooltip("数据库ID")]
    public int _dbId;                 //数据库ID
    [Tooltip("攻击佣兵几率")]
    [Range(0f, 1f)]
    public float _atkLansChance;    //攻击佣兵几率
    [Tooltip("友军接受EventID组,仅友军使用")]
    public TeammateReceiveEventID[] WaveEventIDs;//接受的EventID组 仅佣兵使用
    public bool _autoRespawn;        //是否自动复活
    public int _maxRespawnTime;     //最大复活次数

	[HideInInspector]
	public int _incLevel;	//该敌人是否等级增加
	[HideInInspector]
	public bool _isRandomSpawn;

    private int _respawnTime;
    [System.NonSerialized]
    public SpawnWaveConfig _myWave;
    public void Init(SpawnWaveConfig wave)
    {
        _myWave = wave;
    }

    /// <summary>
    /// True once at least _intervalTime seconds of scaled time have passed since lastSpawnTime;
    /// e.g. interval 2, last 10, now 12 gives true.
    /// </summary>
    public bool CanSpawn(float lastSpawnTime)
    {
        return Time.time - lastSpawnTime >= _intervalTime;
    }

    /// <summary>
    /// Copies only the spawn point, type, interval and respawn settings. The db id, attack chance,
    /// event ids, level flags and wave link keep their defaults.
    /// </summary>
    public SpawnItem Clone()
    {
        return new SpawnItem()
        {
            _spawnPoint = _spawnPoint,
            _spawnType = _spawnType,
            _intervalTime = _intervalTime,
            _autoRespawn = _autoRespawn,
            _maxRespawnTime = _maxRespawnTime
        };
    }
}
