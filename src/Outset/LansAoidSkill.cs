/*
 * Condition task that consumes the agent's event timer chosen by _flag, whose integer value
 * indexes _evtTimers. If that timer is in its triggered phase when the task starts, it is reset
 * and the task succeeds. Otherwise OnUpdate falls back to chance.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace Outset
{
	[TaskDescription("检查是否能有条件的激活躲避bot技能攻击")]
	[TaskCategory("HFire")]
	public class LansAoidSkill : HConditional 
	{
		public HAIEventFlag _flag;
		protected bool _checkResult;

		public override void OnStart()
		{
			_checkResult = false;
			HEventTimer evtTimer = _aiAgent._evtTimers[(int)_flag];
			if(evtTimer !=null && evtTimer.IsTrigger)
			{
				_checkResult = true;
				// Resetting consumes this firing so the next check does not see it again.
				evtTimer.Reset();
			}
		}
		
		public override TaskStatus OnUpdate()
		{
			float randomNum = UnityEngine.Random.Range(0, 1.0f);

			// When the timer fired this node succeeds; otherwise only the 20% random roll below can
			// succeed.
			if (_checkResult)
			{
				return TaskStatus.Success;
			}
			else if(randomNum < 0.2)
			{
				return TaskStatus.Success;
			}

			return TaskStatus.Failure;
		}
	}
}
