using System;
using UnityEngine;
using Outset;

/// <summary>
/// Agent of a player's soldier: bunker moves, standing up from cover, the camera, and the hooks
/// the weapons and the UI call. AIPlayer fills in the local player's behaviour.
/// </summary>
public class AIPlayerBase : AIAgent
{
    // Seconds from the start of a stand until the soldier counts as standing.
    public float StandUpTime = 0.2f;

    // While set, hits are ignored.
    [HideInInspector]
    public bool god;

    [HideInInspector]
    public PVECameraController _cameraController;

    [HideInInspector]
    public BuffManager buffManager;

    protected PVEMoveAgent _moveAgent;
    protected PVEMoveAgent.MoveInfo _moveInfo = new PVEMoveAgent.MoveInfo();
    protected PlayerEffect _playerEffect = new PlayerEffect();
    protected bool _isStanded;
    protected float _startStandTIme;

    public virtual Bunker CurrentBunker
    {
        get { return _moveInfo.curBunker; }
    }

    protected override void Awake()
    {
        base.Awake();
        buffManager = GetComponent<BuffManager>();
    }

    /// <summary>
    /// Makes a bunker the current one: the camera turns to the bunker's player yaw.
    /// </summary>
    public void ApplyBunker(Bunker bunker)
    {
        _moveInfo.curBunker = bunker;
        if (bunker != null && PVECameraController.Instance != null)
        {
            PVECameraController.Instance.SetBaseCameraRotation(bunker.PlayerYaw, 0);
        }
    }

    public virtual void GotoBunker0(Bunker bunker)
    {
        _moveInfo.curBunker = bunker;
        cachedTr.position = bunker.GetCoverPosition();
        _stateMech.SetNextState(AI_STATE.Hiding, false);
    }

    public virtual void FindPathToPos(Vector3 dest, Bunker appliedBunker)
    {
        _moveInfo.destPos = dest;
        _moveInfo.type = PVEMoveAgent.MoveType.NAVMESH;
        ApplyBunker(appliedBunker);
        _stateMech.SetNextState(AI_STATE.Move, true);
    }

    // Moves to the next bunker on the right or left of the current one.
    public virtual void GoRightBunker()
    {
        GoSideBunker(PVEMoveAgent.MoveDirectionType.RIGHT);
    }

    public virtual void GoLeftBunker()
    {
        GoSideBunker(PVEMoveAgent.MoveDirectionType.LEFT);
    }

    private void GoSideBunker(PVEMoveAgent.MoveDirectionType direction)
    {
        if (_moveInfo.curBunker == null || _stateMech.CurrentState == AI_STATE.Move)
        {
            return;
        }
        // The nearest other bunker on that side of the soldier.
        Vector3 from = _moveInfo.curBunker.GetCoverPosition();
        Vector3 side = direction == PVEMoveAgent.MoveDirectionType.RIGHT ? cachedTr.right : -cachedTr.right;
        Bunker next = null;
        float best = float.MaxValue;
        Bunker[] bunkers = FindObjectsOfType<Bunker>();
        for (int i = 0; i < bunkers.Length; i++)
        {
            Vector3 offset = bunkers[i].GetCoverPosition() - from;
            if (bunkers[i] == _moveInfo.curBunker || Vector3.Dot(offset, side) <= 0 || offset.sqrMagnitude >= best)
            {
                continue;
            }
            best = offset.sqrMagnitude;
            next = bunkers[i];
        }
        if (next == null)
        {
            return;
        }
        StopFire();
        _moveInfo.curBunker = next;
        _moveInfo.destPos = next.GetCoverPosition();
        _moveInfo.MoveDirection = direction;
        _moveInfo.type = PVEMoveAgent.MoveType.BUNKER;
        _stateMech.SetNextState(AI_STATE.Move, true);
    }

    /// <summary>
    /// Back behind cover: firing stops and the soldier hides.
    /// </summary>
    public virtual void Crouch()
    {
        StopFire();
        _isStanded = false;
        _stateMech.SetNextState(AI_STATE.Hiding, false);
        SendEventToBots(PlayerEvent.Crouch);
    }

    /// <summary>
    /// A grenade is flying at the soldier; the bots hear of the throw.
    /// </summary>
    public virtual void LockedByGrenade(GameObject projecile)
    {
        if (projecile != null)
        {
            SendEventToBots(PlayerEvent.ThrowGrenade);
        }
    }

    public virtual void UseSkill(SkillBase sk)
    {
        if (sk == null || _weaponManager == null || !_weaponManager.CanUseSkillById(sk.id))
        {
            return;
        }
        _weaponManager.UseSkillById(sk.id, _target != null ? _target.gameObject : null);
    }

    private void SendEventToBots(PlayerEvent playerEvent)
    {
        for (int i = 0; i < Pawn.AlivedPawns.Count; i++)
        {
            if (Pawn.AlivedPawns[i]._aiAgent != null)
            {
                Pawn.AlivedPawns[i]._aiAgent.OnPlayerEvent(this, playerEvent);
            }
        }
    }

    public void StopMove()
    {
        if (_moveAgent != null)
        {
            _moveAgent.StopMove(false);
        }
    }

    public virtual bool IsStanded()
    {
        return _isStanded;
    }

    public virtual void SetVisible(bool visible)
    {
        Render(visible);
    }

    // Shows or hides the soldier's model, as cut-scenes need.
    public void Render()
    {
        Render(true);
    }

    public void UnRender()
    {
        Render(false);
    }

    private void Render(bool visible)
    {
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].enabled = visible;
        }
    }

    public virtual Pawn GetCurrentAimed()
    {
        return _target;
    }

    // Each frame the pawn under the aim becomes the target, as the weapon and the lessons read it.
    void LateUpdate()
    {
        GetCurrentAimed();
    }

    public virtual void ReloadAmmo()
    {
        if (_weaponManager != null && _weaponManager.MasterWeapon != null)
        {
            _weaponManager.MasterWeapon.Reload();
        }
    }

    public virtual void Reborn()
    {
        _stateMech.LockState = false;
        _stateMech.SetNextState(AI_STATE.ReBorn, false);
    }

    public virtual void BeginSlide()
    {
    }

    public virtual void StartFireGrab()
    {
    }

    // Melee moves of the player; each calls Attckcallback when the blow lands and succ when done.
    public virtual void RiotAttck(Action Attckcallback, Action succ = null)
    {
        PlayMelee(AI_STATE.RiotAttck, Attckcallback, succ);
    }

    public virtual void RiotAttckHead(Action Attckcallback, Action succ = null, float time = 0f)
    {
        PlayMelee(AI_STATE.RiotAttckHead, Attckcallback, succ);
    }

    public virtual void StartGrab(Action Attckcallback, Action succ = null)
    {
        PlayMelee(AI_STATE.StartGrab, Attckcallback, succ);
    }

    public virtual void StartFloat(Action Attckcallback, Action succ = null)
    {
        PlayMelee(AI_STATE.StartFloat, Attckcallback, succ);
    }

    private void PlayMelee(AI_STATE state, Action Attckcallback, Action succ)
    {
        _stateMech.SetNextState(state, false);
        if (Attckcallback != null)
        {
            Attckcallback();
        }
        if (succ != null)
        {
            succ();
        }
    }
}
