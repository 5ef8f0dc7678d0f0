/*
 * An abstract base for in-level objectives driven by a LevelResult config record. InitWithData
 * stores the record, and Register is where subclasses subscribe to TaskManager events. _count is
 * the shared progress counter that those handlers bump, exposed read-only as CompleteCount. ID,
 * type, the params, Description and Score return 0 or empty when no record is set. TaskPhase,
 * SuccessWhenComplete, FailedWhenComplete, IsValid and Desc_Prompt read data directly and need
 * InitWithData first.
 */
using UnityEngine;
using Outset;

public abstract class Task
{
    public delegate void EventHandler(TaskEventData eventData);

    public LevelResult data;

    /// <summary>
    /// Protected so subclass event handlers can reset and increment it; outside code can only read
    /// it.
    /// </summary>
    protected int _count = 0;
    public int CompleteCount
    {
        get { return _count; }
    }

    public int ID
    {
        get
        {
            if(data == null)
            {
                return 0;
            }
            return data.id;
        }
    }

    public int type
    {
        get
        {
            if (data == null)
            {
                return 0;
            }
            return data.type;
        }
    }

    public int Param1
    {
        get
        {
            if(data == null)
            {
                return 0;
            }
            return data.param1;
        }
    }

    public int Param2
    {
        get
        {
            if (data == null)
            {
                return 0;
            }
            return data.param2;
        }
    }

    /// <summary>
    /// By default a task is never complete; subclasses override this with their own rule.
    /// </summary>
    public virtual bool IsComplete
    {
        get
        {
            return false;
        }       
    }

    public virtual int TaskPhase
    {
        get
        {
            return data.task_phase;
        }
    }

    public virtual string Description
    {
        get
        {
            if (data != null)
            {
                return data.desc;
            }
            return string.Empty;
        }
    }

    public virtual int Score
    {
        get
        {
            if (data == null)
            {
                return 0;
            }
            return data.score;
        }
    }

    public virtual bool SuccessWhenComplete
    {
        get
        {
            // A ctype of 1 sets this flag and 2 sets the next one; any other value leaves both
            // false.
            return data.ctype == 1;
        }
    }

    public virtual bool FailedWhenComplete
    {
        get
        {
            return data.ctype == 2;
        }
    }

    public virtual bool IsValid
    {
        get
        {
            // A type of zero or less marks the record as invalid.
            return data.type > 0;
        }
    }

    public virtual string Desc_Prompt
    {
        get
        {
            return data.desc_prompt;
        }
    }

    public virtual void InitWithData(LevelResult data)
    {
        this.data = data;
    }

    public virtual void Register()
    {

    }
}
