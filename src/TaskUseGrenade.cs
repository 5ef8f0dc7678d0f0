/*
 * Counts uses of the Grenade skill by an actor whose AI agent is an AIPlayer, taken from the skill
 * event of TaskManager. It completes once the count reaches param1, and a param1 of zero or less
 * completes with no use at all.
 */
using System;

public class TaskUseGrenade : Task
{
	public override bool IsComplete
	{
		get
		{
			if (data == null)
			{
				return false;
			}
			if (_count < data.param1)
			{
				return false;
			}
			return true;
		}
	}

	public override void Register()
	{
		TaskManager instance = FrameWork.Singleton<TaskManager>.Instance;
		instance.onUseSkill += new Task.EventHandler(OnUseSkill);
	}

	public void OnUseSkill(TaskEventData eventData)
	{
		if (eventData.victim is ActionController && eventData is TaskEventSkillData && (eventData.victim as ActionController)._aiAgent is AIPlayer && (eventData as TaskEventSkillData).skillType == SkillType.Grenade)
		{
			_count++;
		}
	}
}
