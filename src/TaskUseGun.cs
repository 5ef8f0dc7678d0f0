/*
 * Completes once the weapon type in param1 has been fired. On each fire event from an
 * AIPlayerBase, the type of its master weapon is added to usedWeapon if the list does not already
 * hold it. The list is cleared when the task starts.
 */
using System;
using System.Collections.Generic;

public class TaskUseGun : Task
{
	protected List<int> usedWeapon = new List<int>();

	public override bool IsComplete
	{
		get
		{
			// With param1 of 3 and fired types 1 and 3, this returns true. An empty list returns
			// false at once.
			if (data == null || usedWeapon.Count == 0)
			{
				return false;
			}
			for (int i = 0; i < usedWeapon.Count; i++)
			{
				if (data.param1 == usedWeapon[i])
				{
					return true;
				}
			}
			return false;
		}
	}

	public override void Register()
	{
		TaskManager instance = FrameWork.Singleton<TaskManager>.Instance;
		instance.onTaskStart += new Task.EventHandler(OnGameStart);
		TaskManager instance2 = FrameWork.Singleton<TaskManager>.Instance;
		instance2.onFire += new Task.EventHandler(OnPlayerFire);
	}

	public void OnGameStart(TaskEventData eventData)
	{
		usedWeapon.Clear();
	}

	public void OnPlayerFire(TaskEventData eventData)
	{
		if (eventData.victim is AIPlayerBase)
		{
			AIPlayerBase aIPlayerBase = eventData.victim as AIPlayerBase;
			HWeapon masterWeapon = aIPlayerBase._weaponManager.MasterWeapon;
			if (!usedWeapon.Contains(masterWeapon.WeaponInfo.type))
			{
				usedWeapon.Add(masterWeapon.WeaponInfo.type);
			}
		}
	}
}
