/*
 * A BotAgent that walks a route and then counts down to an explosion. At birth its tree's
 * WalkRoute variable is set to the spawn path, the tree is restarted, and a round indicator is
 * created with TimeOverHandler on its finish. A bomb-timer waypoint snaps the bot onto the
 * waypoint, shows the indicator, beeps and starts the countdown; if the countdown finishes, the
 * assigned barrel fires with this pawn as owner. Dying cancels the countdown and detaches the
 * handler.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using Outset;
using FrameWork;

public class BotAgent_FixBomb : BotAgent
{

	public BarrelController barrel;
	RoundIndicator _indicator;

	protected override void AttachEvent()
	{
		base.AttachEvent();
	}

	protected override void DetachEvent()
	{
		base.DetachEvent();
	}

	protected override void OnBorn()
	{
		base.OnBorn ();
		Route route = this.spawnPos.path;
		SharedGameObject varGo = _curBt.GetVariable("WalkRoute") as SharedGameObject;
		if (varGo != null)
		{
			varGo.Value = route.gameObject;
			BehaviorManager.instance.RestartBehavior(_curBt);
		}        
		else
		{
			Log.W(string.Empty);
		}
         
		this._acOwner.SelfUIAgent.InitRoundIndicator();
		_indicator = _acOwner.SelfUIAgent.RoundIndicator;
		_indicator.onFinished+=TimeOverHandler;
	}


	public override void OnWayPointTrigger(WayPointTriggerType type, WayPoint point, params object[] options)
	{
		if (type == WayPointTriggerType.WPTT_CALL_BOMBMAN_TIMER)
		{
            if(options.Length>0)
		    {
                // The first option must be a boxed float giving the seconds; without options the
                // countdown lasts 15 seconds.
                float startTime=(float)options[0];
				OnStartTimmer(point,startTime);
		    }
		    else
		    {
		    	OnStartTimmer(point,15.0f);
            }
          
		}
	}

	void OnStartTimmer(WayPoint point,float secs)
	{
		transform.position = point.GetPosition();
		transform.rotation = point.transform.rotation;
		_acOwner.SelfUIAgent.ShowRoundIndicator();
		botSndEffect.PlayBeepSound ();
		_indicator.Begin(secs);
	}

	public override void OnDie(bool isSuicide = false)
	{
		base.OnDie(isSuicide);
		_indicator.Cancel ();
		_indicator.onFinished -= TimeOverHandler;
		_indicator = null;
	}

	void TimeOverHandler()
	{
		//bomb
		barrel._acOwner = _acOwner;
		barrel._damageRadius = 100.0f;
		barrel._damage = 10000.0f;
		barrel.Fire ();
	}

}
