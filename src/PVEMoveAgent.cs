/*
 * Runs one movement strategy at a time for an AI agent. Init creates one Mover per MoveType, keeps
 * them in a cache and initialises each with this component. StartMove takes the cached mover for
 * the MoveInfo's type and starts it, and Update forwards every frame to the active mover.
 * OnMoveEnd, OnRateEnd, OnGoEnd and StartMoveAni relay to the owning AIAgent. The current MoveInfo
 * is kept so IsMoving and the bunker queries reflect the active move.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PVEMoveAgent : MonoBehaviour 
{
    public enum MoveType
    {
        NAVMESH,
        BUNKER,
        BUNKER_PATH,
        BUNKER_ROUTE,
    }

    /// <summary>
    /// The explicit values fix each direction's integer.
    /// </summary>
    public enum MoveDirectionType
    {
        UP = 0,
        LEFT = 1,
        RIGHT = 2,
    }
    
    Vector3 _rotateDirection = Vector3.zero;
    MoveType _moveType;
    Mover _mover;
    MoveInfo _info;
    /// <summary>
    /// One instance per type, reused for every move of that type.
    /// </summary>
    Dictionary<MoveType, Mover> cache;
    private Outset.AIAgent _player;

    /// <summary>
    /// Filled by the caller. The hidden fields are set at run time; type picks the mover.
    /// </summary>
    [System.Serializable]
    public class MoveInfo
    {
        [Tooltip("移动速度")]
        public float MoveSpeed;
        [Tooltip("启动角速度")]
        public float PreMoveRotateSpeed;
        [Tooltip("停止角速度")]
        public float PostMoveRotateSpeed;
        [Tooltip("slide time")]
        public float SlideDuration;
        [Tooltip("slide time")]
        public float SlideWalkDuration;
        [HideInInspector]
        public bool IsMoving = false;
        [HideInInspector]
        public MoveDirectionType MoveDirection;
        [HideInInspector]
        public Vector3 destPos;
        [HideInInspector]
        public MoveType type;

		[HideInInspector]
		public Bunker curBunker;	// 所在掩体

        [HideInInspector]
        public List<WayPoint> wayPoints;
    }

    public bool IsSliding
    {
        get
        {
            // Only BUNKER is checked, and Init maps BUNKER to a BunkerMover, so the cast has the
            // expected type. Init must have run first.
            return _info != null && _info.type == MoveType.BUNKER && (cache[_info.type] as BunkerMover).IsSliding;
        }
    }

    public bool IsBunkerMoveTurning
    {
        get
        {
            return _info != null && _info.type == MoveType.BUNKER && (cache[_info.type] as BunkerMover).IsPreMove();
        }
    }

    public Outset.AIAgent Owner
    {
        get
        {
            return _player;
        }
    }

    public Transform CacheTransform
    {
        get
        {
            return _player.cachedTr;
        }
    }

    /// <summary>
    /// Must run before StartMove or the bunker queries. A second call replaces every mover with a
    /// new one.
    /// </summary>
    public void Init(Outset.AIAgent player)
    {
        _player = player;

        cache = new Dictionary<MoveType, Mover>();
        cache.Add(MoveType.NAVMESH, new NavMeshMover());
        cache.Add(MoveType.BUNKER, new BunkerMover());
        cache.Add(MoveType.BUNKER_PATH, new BunkerPathMover());
        cache.Add(MoveType.BUNKER_ROUTE, new BunkerRouteMover());

        foreach (MoveType key in cache.Keys)
        {
            cache[key].Init(this);
        }
    }

    /// <summary>
    /// MoveInfo is a class, so the caller's object is the one whose IsMoving flag changes here and
    /// when the move ends.
    /// </summary>
    public void StartMove(MoveInfo info)
    {
        _info = info;
        _moveType = _info.type;
        _mover = cache[_moveType];
        _info.IsMoving = true;
        _mover.Start(info);
    }

    public void StartMoveAni()
    {
        _player.OnStartMoveAni();
    }

    /// <summary>
    /// With needCallBack false the move stops silently. With no move ever started, only the
    /// callback happens.
    /// </summary>
    public void StopMove(bool needCallBack = true)
    {
        if (_info != null)
        {
            _mover.Stop();
            _info.IsMoving = false;
        }
        if (needCallBack)
        {
            _player.OnMoveEnd();
        }
    }

    /// <summary>
    /// Marks the move finished and notifies the owner without calling Stop on the mover.
    /// </summary>
    public void OnMoveEnd()
    {
        _info.IsMoving = false;
        _player.OnMoveEnd();
    }

    public void OnRateEnd()
    {
        _player.OnRtateEnd();
    }

    public void OnGoEnd()
    {
        _player.OnGoEnd();
    }

    void Update()
    {
        if (_mover != null)
        {
            _mover.Update();
        }
    }

    /// <summary>
    /// The y component is dropped before normalizing, so (1, 1, 0) becomes a facing of (1, 0, 0).
    /// </summary>
    public void RotateTo(Vector3 direction, bool now)
    {
        _rotateDirection = direction;
		_rotateDirection.y = 0;
		_rotateDirection.Normalize ();
        if (now)
        {
            _player.cachedTr.forward = _rotateDirection;
        }
        else
        {
            _player.cachedTr.forward = _rotateDirection;
        }
    }
}
