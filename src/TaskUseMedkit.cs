/*
 * Counts uses of the Cure skill by the local player. It completes once the count reaches param1,
 * or at once when param1 is zero or less.
 */
using System;

public class TaskUseMedkit : Task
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
		// Events that have no ActionController victim, no skill data, or come from an actor other
		// than the local player leave the count unchanged.
		if (!(eventData.victim is ActionController) || !(eventData is TaskEventSkillData) || !(eventData.victim as ActionController)._aiAgent.IsLocalPlayer)
		{
			return;
		}
		TaskEventSkillData taskEventSkillData = eventData as TaskEventSkillData;
		switch (taskEventSkillData.skillType)
		{
		// Focus, Grenade, Plane and RPG break out directly. Every other skill type reaches this
		// branch, and only Cure adds to the count.
		default:
			if (taskEventSkillData.skillType == SkillType.Cure)
			{
				_count++;
			}
			break;
		case SkillType.Focus:
		case SkillType.Grenade:
		case SkillType.Plane:
		case SkillType.RPG:
			break;
		}
	}
}
