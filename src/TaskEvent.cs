/*
 * Payload types for task events. A base type holds the affected object. Subclasses add kill
 * counts, a skill type, combo level and killer, a head-shot combo level or a rank level. Two game
 * event argument types each carry a list of tasks.
 */
using UnityEngine;
using System.Collections.Generic;


public class TaskEventData
{ 
    public Object victim;
}

public class TaskEventBarrelData : TaskEventData
{
}

public class TaskEventDoubleHeadShootData : TaskEventData
{
	public int DeadNum;
}

public class TaskEventTribleHeadShootData : TaskEventData
{
	public int deadnum;
}

public class TaskEventSkillData : TaskEventData
{
	public SkillType skillType;
}

public class TaskEventComboData : TaskEventData
{
	public bool isHeadShot;
	public int comboLevel;
	public ActionController killer;
}
public class TaskEventCombeHeadShoot : TaskEventData
{
	public int headshootcomboLevel;
	public ActionController killer;
}
public class TaskEventRankLevel : TaskEventData
{
	public int Ranklevel;
}

public class GameEventTaskFail : PVEGameEvents.GameEventArgs
{
	/// <summary>
	/// Starts as an empty list, so readers can iterate it without a null check unless the field is
	/// reassigned.
	/// </summary>
	public List<Task> list = new List<Task>();
}

public class GameEventTaskWin : PVEGameEvents.GameEventArgs
{
	public List<Task> list = new List<Task>();
}
