/*
 * A BotAgent whose tree variable AttackPos points at the scene object named GemDeadPoint after
 * birth, and which uses only move and default-idle animations. On death it runs the base death
 * logic, disables itself, shows an explosion at its head for five seconds and, unless the death
 * was a suicide, reports a gem skill event to TaskManager.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using Outset;
using FrameWork;

public class BotAgent_Gem : BotAgent
{

	public GameObject _explodeEffect;

	protected override void Awake()
	{
		_groupId = GROUP_ID.Enemy;
		base.Awake();
	}

	protected override void OnBorn()
	{

		base.OnBorn ();

		SharedGameObject varGo = _curBt.GetVariable("AttackPos") as SharedGameObject;
		if (varGo != null)
		{
		  GameObject targetPosObj = GameObject.Find("GemDeadPoint");
          varGo.Value=targetPosObj;
		}       		
	}

	public override void OnDie(bool isSuicide = false)
	{

		// The base death always receives false here, while the real isSuicide value still decides
		// whether TaskManager is told.
		base.OnDie (false);
		Disabled ();
		ShowBombEffect();

		TaskEventData evtData = new TaskEventData();
		
		evtData.victim = _acOwner;

        if(!isSuicide)
		    TaskManager.Instance.OnGemSkill(evtData);
	}

	protected virtual void ShowBombEffect()
	{
		if (_explodeEffect != null)
		{
				GameObject effect = PoolUtils.Spawn (_explodeEffect, AcOwner.GetHeadPostion(), Quaternion.identity, EPoolType.Effect);
				PoolUtils.Despawn (effect, 5, EPoolType.Effect);
		}

	}

	protected override void OnTaskEnter(AI_STATE state)
	{
		if (state == AI_STATE.Move)
		{
			AniAgent.CrossFade("Base.Move.Default",0.1f,null);
		}
		else
			if (state == AI_STATE.Std)
		{
			AniAgent.CrossFade("Base.Idle.Default",0.1f,null);
		}
		else
			if (state == AI_STATE.Hiding)
		{
			AniAgent.CrossFade("Base.Idle.Default",0.1f,null);
		}
		else
			if (state == AI_STATE.Idle)
		{
			AniAgent.CrossFade("Base.Idle.Default",0.1f,null);
		}
	}
}
