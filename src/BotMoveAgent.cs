/*
 * Moves a bot through a NavMeshAgent and, separately, carries it to a set point by moving its
 * transform directly. MoveTo, StopMove, PauseMove and ContinueMove enable, halt or retune the
 * agent. TranslateToSpawnPos or DropToSurface sets a target point and raises _onTakeOff, and
 * Update then moves the bot along a fixed direction until it arrives, where DropFinish restores
 * the speed and notifies the AI agent. With canJump set, LateUpdate takes over on off-mesh links:
 * it stops the agent, flies a sine arc between the link ends over jumpDuration, completes the
 * link, sets the AI state to Jump and, after dropGroundTime, back to Move.
 */
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
public class BotMoveAgent : MonoBehaviour {
    [Header("跳跃弧线")]
    public bool canJump;
    [ConditionalHide("canJump", true)]
    public float jumpRadian = 1;

    [ConditionalHide("canJump", true)]
    public float jumpDuration = 0.6f;

    [ConditionalHide("canJump", true)]
    public float dropGroundTime = 0.3f;

    /// <summary>
    /// Speed that ContinueMove restores when it is given 0; SetMoveSpeed keeps it equal to the
    /// agent speed.
    /// </summary>
    public float defaultSpeed;
    private NavMeshAgent _navAgent;
    private ActionController _acOwner;
    private Transform _transform;
    /// <summary>
    /// Target point of the current take-off or drop.
    /// </summary>
    private Vector3 _projectPosition;
    /// <summary>
    /// While true, Update moves the transform toward _projectPosition and not along the navmesh
    /// path.
    /// </summary>
    private bool _onTakeOff;

	/// <summary>
	/// Unit direction from the bot's position at the start of the drop to _projectPosition. It is
	/// fixed for the whole drop.
	/// </summary>
	private Vector3 dirVector;
    
    public NavMeshAgent NavAgent
    {
        get
        {
            return _navAgent;
        }
    }

    public float CurrentMoveSpeed
    {
        get
        {
            return _navAgent.speed;
        }
    }

    public float CurrentAngularSpeed
    {
        get
        {
            return _navAgent.angularSpeed;
        }
    }

    public float RemainingDistance
    {
        get
        {
            return _navAgent.remainingDistance;
        }
    }


	/// <summary>
	/// Current drop speed in units per second.
	/// </summary>
	private float _dropSpeed = 6;
	private float _baseDropSpeed = 6;
    //curve parameter
    private Vector3 linkStart;
    private Vector3 linkEnd;

    /// <summary>
    /// Seconds since the current jump arc began. It is reset to 0 when the arc ends.
    /// </summary>
    private float elapse;
    /// <summary>
    /// True from the frame an off-mesh link is detected until the arc finishes.
    /// </summary>
    private bool jumpMeshLink;

    private void Awake()
    {
        _navAgent = GetComponent<NavMeshAgent>();
        // Update reads IsAlived from this every frame, so an ActionController is expected on the
        // same GameObject.
        _acOwner = GetComponent<ActionController>();
        _transform = transform;
    }

    public void MoveTo(Vector3 dest)
    {
        // The agent is enabled even when it is off the NavMesh. In that case no destination is
        // set.
        _navAgent.enabled = true;
        if(_navAgent.isOnNavMesh)
        {
            // Clears any earlier path so the new destination replaces it.
            _navAgent.ResetPath();
            _navAgent.SetDestination(dest);
        }
    }

    public void MoveTo(Vector3 dest, float stopDis)
    {
        _navAgent.enabled = true;
        if (_navAgent.isOnNavMesh)
        {
            // The stopping distance stays set for later MoveTo calls that do not pass one.
            _navAgent.stoppingDistance = stopDis;
            _navAgent.ResetPath();
            _navAgent.SetDestination(dest);
        }
    }

    public void StopMove()
    {
        // Stop is only called on an active agent that is on the NavMesh. The agent is disabled in
        // every case.
        if(_navAgent != null && _navAgent.isActiveAndEnabled && _navAgent.isOnNavMesh)
        {
            _navAgent.Stop();
        }
        _navAgent.enabled = false;
    }

    public void PauseMove()
    {
        // Keeps the current path; ContinueMove brings the speed back.
        _navAgent.speed = 0;
    }

    public void ContinueMove(float newSpeed = 0)
    {
        // A newSpeed of 0 means "use defaultSpeed", so this method cannot set a speed of 0.
        // PauseMove does that.
        _navAgent.speed = newSpeed == 0 ? defaultSpeed : newSpeed;
    }

    public bool IsNavAgentMoveEnd()
    {
        // A path still pending is not treated as finished, because remainingDistance is not yet
        // valid then. The 0.3 unit tolerance counts near arrival as the end.
        if(_navAgent.isActiveAndEnabled && !_navAgent.pathPending && Mathf.Abs(_navAgent.remainingDistance) <= 0.3f)
        {
            return true;
        }

        return false;
    }

    public void SetDestination(Vector3 position)
    {
        _navAgent.SetDestination(position);
    }

    public void EnableNavMesh()
    {
        _navAgent.enabled = true;
    }

    public void DisableNavMesh()
    {
        _navAgent.enabled = false;
    }

    public void SetMoveSpeed(float speed)
    {
        _navAgent.speed = speed;
        // The new speed also becomes the value ContinueMove restores.
        defaultSpeed = speed;
    }

    public void SetAngleSpeed(float speed)
    {
        _navAgent.angularSpeed = speed;
    }

    public float NavmeshStoppingDistance
    {
        set
        {
            _navAgent.stoppingDistance = value;
        }
        get
        {
            return _navAgent.stoppingDistance;
        }
    }

    /// <summary>
    /// Starts a slowed take-off toward desPosition. With the base speed of 6 the drop moves at 6 ×
    /// 0.3 = 1.8 units per second.
    /// </summary>
    public void TranslateToSpawnPos(Transform desPosition)
    {
        _onTakeOff = true;
        _projectPosition = desPosition.position;
        // The slowdown is taken from the base speed, which is restored when the drop finishes.
        _dropSpeed = _baseDropSpeed * 0.3f;
        //计算方向
		dirVector = (_projectPosition - _transform.position).normalized;
    }

    //投射到最近的地面
    public void DropToSurface()
    {
        // The flag is set before the raycast and cleared again if nothing is hit. This drop keeps
        // whatever _dropSpeed is current.
        _onTakeOff = true;
        Ray tRay = new Ray();
        tRay.origin = _transform.position;
        tRay.direction = Vector3.down;
        // Bit mask that selects only the "building" layer.
        LayerMask lm = 1 << LayerMask.NameToLayer("building");
        RaycastHit tInfo;
        // Casts straight down from the bot for at most 100 units.
        if (Physics.Raycast(tRay, out tInfo, 100, lm.value))
        {
            _projectPosition = tInfo.point;
            //计算方向
			dirVector = (_projectPosition - _transform.position).normalized;
        }
        else
        {
            // With no building surface below, no drop runs and DropFinish is not called.
            _onTakeOff = false;
        }
    }

    /// <summary>
    /// 空投结束
    /// </summary>
    void DropFinish()
    {
        _onTakeOff = false;
        _dropSpeed = _baseDropSpeed;
        _acOwner._aiAgent.OnTakeOffFinish();
    }

    void Update()
    {
        // A dead bot has its agent stopped and disabled every frame, and its take-off movement is
        // not advanced.
        if(!_acOwner.IsAlived)
        {
            StopMove();
            return;
        }

        if (_onTakeOff)
        {
			// A squared distance below 0.1 means within about 0.316 units. The bot then snaps
			// exactly onto the target and finishes.
			if ((_transform.position - _projectPosition).sqrMagnitude < 0.1f)
            {
                _transform.position = _projectPosition;
                DropFinish();
            }
            else
            {
				//匀速下落
				_transform.position += Time.deltaTime * dirVector * _dropSpeed;
            }
        }
    }

    void LateUpdate()
    {
        if(canJump)
            JumpParabola();
    }

    /// <summary>
    /// Returns true while a jump arc is in progress. On the first frame on a link it records the
    /// link ends and stops the agent. On later frames it places the bot on the arc.
    /// </summary>
    bool JumpParabola()
    {
        if(!jumpMeshLink)
        {
            if (_navAgent.isOnOffMeshLink)
            {
                jumpMeshLink = true;
                OffMeshLinkData linkData = _navAgent.currentOffMeshLinkData;
                linkStart = linkData.startPos;
                linkEnd = linkData.endPos;

                _acOwner._aniAgent.ResetChestRotation();
                _navAgent.Stop();
            }
        }
        else
        {
            elapse += Time.deltaTime;
            // Lerp clamps the fraction to 0..1. With jumpDuration 0.6 and elapse 0.3 the fraction
            // is 0.5, so the bot is at the link midpoint. The sine term there is sin(π/2) = 1,
            // which lifts it by jumpRadian (1 unit by default). At fraction 1 the sine is 0, so it
            // lands at the end height.
            Vector3 pos = Vector3.Lerp(linkStart, linkEnd, elapse / jumpDuration);
            //形成曲线, y坐标的偏移
            pos.y += jumpRadian * Mathf.Sin(Mathf.PI * elapse / jumpDuration);
            _transform.position = pos;

            // If the bot died during the arc, the link is not completed and the state is not
            // changed.
            if (elapse > jumpDuration)
            {
                elapse = 0;
                jumpMeshLink = false;
                if (_acOwner.IsAlived)
                {
                    _navAgent.CompleteOffMeshLink();
                    _acOwner.AIAgent.StateMech.SetNextState(AI_STATE.Jump);
                    // Invoke looks the method up by name, so this string must match ResumeNav.
                    Invoke("ResumeNav", dropGroundTime);
                }
            }
        }

        return jumpMeshLink;
    }

    /// <summary>
    /// Runs dropGroundTime seconds after landing. The agent is only resumed if it is still active
    /// and enabled, since StopMove may have disabled it.
    /// </summary>
    void ResumeNav()
    {
        _acOwner.AIAgent.StateMech.SetNextState(AI_STATE.Move);
        if(_navAgent.isActiveAndEnabled)
        {
            _navAgent.Resume();
        }
    }

}
