/*
 * Drives a land vehicle along the waypoint GameObjects of a Route with a NavMeshAgent, one
 * waypoint at a time. The agent stays disabled from Awake until StartMove, which needs MovePath
 * set first. Pause and Resume turn the agent off and on while keeping _currentMoveIndex. Within
 * 0.5 units of the current waypoint, Update fires that waypoint's WayPointTrigger components and
 * then heads for the next one. After the last waypoint it reports retreat success to Vehicle and
 * destroys the object a second later.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 陆地载具行走 use navMesh component
/// </summary>

public class VehicleMoveAgent : MonoBehaviour {
    protected Route _route;//移动路线
    private UnityEngine.AI.NavMeshAgent _navMesh;


    private bool hasSpeedUp = false;//是否加速
    /// <summary>
    /// 设置路径
    /// </summary>
    public Route MovePath {
        get { return _route; }
        // The setter reads wayPoints from the new route, so only a non-null Route can be assigned.
        set { _route = value;
            _wayPoints = _route.wayPoints;
        }
    }

    /// <summary>
    /// 设置攻击路径
    /// </summary>
    public Route AttackPath { get; set; }

    private GameObject[] _wayPoints;
    protected int _currentMoveIndex;//当前位置索引
    protected bool _pause;//是否暂停
    protected float _startPauseTime;

    protected virtual void Awake()
    {
        _navMesh = GetComponent<UnityEngine.AI.NavMeshAgent>();
        _navMesh.enabled = false;
        _currentMoveIndex = 0;
    }

    public virtual void StartMove() {
        if (null == _route || _wayPoints == null || _wayPoints.Length == 0)
        {
            Debug.LogError("there is no route!");
            return;
        }
        // Speed is read from the VehicleController config on every call, so StartMove sets the
        // agent back to its configured speed.
        _navMesh.speed = GetComponent<VehicleController>().ConfigData.speed;
        _navMesh.enabled = true;
        _navMesh.SetDestination(_wayPoints[_currentMoveIndex].transform.position);
       

    }

    public virtual void Pause()
    {
        GetComponent<Vehicle>().PlayPause();
        if (this._navMesh.enabled)
        {
            this._navMesh.Stop();
            this._navMesh.enabled = false;
        }
        _pause = true;
    }

    public virtual void Resume() {
        // A vehicle whose Pawn is no longer alive stays paused.
        if (!GetComponent<Pawn>().IsAlived)
            return;
        GetComponent<Vehicle>().PlayMove();
        _pause = false;
        this._navMesh.enabled = true;
        // The destination is set again because Pause disabled the agent.
        this._navMesh.SetDestination(_wayPoints[_currentMoveIndex].transform.position);
     
    }

    protected virtual void DropToSurface(ref Vector3 position)
    {
    }

    void OnReachLastPoint()
    {
        GetComponent<Vehicle>().OnRetreatSuccess();
    }

    /// <summary>
    /// 找到当前点的在触发的Trigger，设置触发者
    /// </summary>
    /// <param name="point"> 路线点</param>
    protected virtual void OnReachPoint(GameObject point)
    {
        WayPointTrigger[] triggers = point.GetComponents<WayPointTrigger>();
        if (triggers != null)
        {
            for (int i = 0; i < triggers.Length; i++)
            {
                triggers[i].OnTrigger(point.GetComponent<WayPoint>(), this.gameObject);
            }
        }
    }

    protected virtual void Update() {
        if (_wayPoints == null)
        {
            return;
        }
        if (_currentMoveIndex >= _wayPoints.Length)
        {
            // This branch runs once; the component is disabled afterwards so OnRetreatSuccess is
            // not called again before destruction.
            GetComponent<Vehicle>().OnRetreatSuccess();

            //禁用所有Animator防止掉帧
            if (transform.name.Equals("Train"))
            {
                Animator[] animator= transform.GetComponentsInChildren<Animator>();
                for (int i = 0; i < animator.Length; i++)
                {
                    animator[i].speed = 0;
                }
            }

            Destroy(this.gameObject, 1);
            this.enabled = false;
        } else
        {

            if (_pause)
                return;
            //do some trigger stuff
            if (_navMesh.isActiveAndEnabled
                   && !_navMesh.pathPending
                   && Mathf.Abs(_navMesh.remainingDistance) < 0.5f)
            {
                OnReachPoint(_wayPoints[_currentMoveIndex]);
            }
            // _pause is read again after the triggers have run, so a pause set during them keeps
            // the index from advancing this frame.
            if (_pause)
            {
                return;
            }
            //do some navigation stuff

           if (_navMesh.isActiveAndEnabled
                    && !_navMesh.pathPending
                    && Mathf.Abs(_navMesh.remainingDistance) < 0.5f)
            {
                // After the last waypoint the index moves past the end, and the next Update takes
                // the finish branch above.
                _currentMoveIndex++;
                if (_currentMoveIndex < _wayPoints.Length)
                {
                    this._navMesh.SetDestination(_wayPoints[_currentMoveIndex].transform.position);
                    
                }
               
            }
        }

    }

    /// <summary>
    /// 停止导航组件
    /// </summary>
    public virtual void Disable()
    {
        if (_navMesh != null && _navMesh.enabled)
        {
            this._navMesh.Stop();
            _navMesh.enabled = false;
        }
    }

    /// <summary>
    /// 启用所有组件
    /// </summary>
    public virtual void Enable()
    {
        if (_navMesh != null)
        {
            _navMesh.enabled = true;
        }
        this.enabled = true;
    }

    /// <summary>
    /// 加速
    /// </summary>
    public void SpeedUp() {
        // hasSpeedUp keeps the multiplier from compounding: with speed 4 and speedUp 1.5 the first
        // call gives 6 and later calls leave it at 6.
        if (!hasSpeedUp&& _navMesh!=null &&_navMesh.enabled)
        {
            _navMesh.speed = _navMesh.speed * GetComponent<VehicleController>().ConfigData.speedUp;
            hasSpeedUp = true;
        }
    }

    /// <summary>
    /// 获得攻击位置数组
    /// </summary>
    /// <returns></returns>
    public Vector3[] GetAttackPoints()
    {
        // AttackPath must be assigned before this is called; its AttackPositions array is returned
        // as is.
        return AttackPath.AttackPositions;
    }

}
