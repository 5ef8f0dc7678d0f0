/*
 * A BotAgent that starts in the Executioner group and adds itself to AlivedPawns before the base
 * birth logic runs. Its animation map is a compact switch. With a sniper master weapon, the laser
 * ray shows only in the aim, firing and detecting states, and leaving those states resets chest
 * rotation only when TriggerResetAni is set.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using Outset;
using FrameWork;

/// <summary>
/// 持枪机械人的AI
/// </summary>
public class BotAgent_Gun : BotAgent
{


    public BotAgent_Gun()
    {
    }

    protected override void Awake()
    {
        base.Awake();
        // Set after base.Awake, so it replaces the Enemy group that BotAgent.Awake assigns.
        _groupId = GROUP_ID.Executioner;
    }

    protected override void OnBorn()
    {
        // This check runs before base.OnBorn, which reassigns the group by pawn type, so it still
        // sees Executioner.
        if (_groupId == GROUP_ID.Executioner)
        {		
			Pawn.AlivedPawns.Add (_acOwner);
        }

		base.OnBorn ();
    }

    protected override void OnTaskEnter(AI_STATE state)
    {
        switch (state)
        {
            case AI_STATE.Move:
                AniAgent.CrossFade("Base.Move.Default", 0.1f, null);
                break;
            case AI_STATE.Std:
                AniAgent.CrossFade("Base.Hide.Stand_Shoot", 0.1f, null);
                break;
            case AI_STATE.Aim:
                AniAgent.CrossFade("Base.Shot.Default", 0.1f, null);
                break;
            case AI_STATE.Firing:
                AniAgent.CrossFade("Base.Shot.Default", 0.1f, null);
                break;
            case AI_STATE.Hiding:
                Hide();
                break;
            case AI_STATE.Detecting:
                AniAgent.needUpdateRotation = true;
				AniAgent.CrossFade("Base.Shot.Default",0.1f,null);
                break;
            case AI_STATE.Bazooka:
                AniAgent.CrossFade("Base.Hide.Stand_Shoot", 0.1f, null);
                break;
            case AI_STATE.AttackMove:
                AniAgent.CrossFade("Base.Move.Attack", 0.1f, null);
                break;
            case AI_STATE.Idle:
                AniAgent.CrossFade("Base.Idle", 0.1f, null);
                break;
            case AI_STATE.Dead:
                AniAgent.CrossFade("Base.Dead.Default", 0.1f, null);
                break;
        }

        // The laser is set on every state entry, so entering any state other than these three
        // hides it.
        if (_weaponManager.MasterWeapon && _weaponManager.MasterWeapon.IsSnipeGun())
        {
            Weapon_Snipe sp = (_weaponManager.MasterWeapon as Weapon_Snipe);
            if (state == AI_STATE.Aim || state == AI_STATE.Firing || state == AI_STATE.Detecting)
            {
				sp.setLaserRayVisible(true);
            }
            else
            {
				sp.setLaserRayVisible(false);
            }
        }
    }

    protected override void OnTaskQuit(AI_STATE state)
    {
        if (state == AI_STATE.Aim || state == AI_STATE.Firing || state == AI_STATE.Detecting)
        {
            // Rotation tracking is cleared and the chest reset only when TriggerResetAni is set;
            // otherwise the chest keeps its current rotation.
            if (TriggerResetAni)
            {
                AniAgent.needUpdateRotation = false;
                AniAgent.ResetChestRotation();
            }
        }
    }

}
