/*
 * Challenge variants of the in-game counted daily task. All share the base's registration,
 * progress text and bar, and differ only in OnHandleTask, which here has no mode or type check and
 * no cap. The headshot, kill, item-use and win-time versions add one for every non-null event. The
 * multi-kill version replaces the count with the event's param1, so an event carrying 4 sets
 * progress to 4. Displayed progress is still clamped to param2.
 */
using UnityEngine;


public class TaskChallengeBase : SysShowInGameTask
{ 

    public TaskChallengeBase()
    {

    }
}


public class TaskChallengeHeadshot : TaskChallengeBase
{
    public TaskChallengeHeadshot()
    {

    }

    public override void OnHandleTask(SystemTaskEvent e)
    {
        if (e == null)
        {
            return;
        }
        _currentProcess++;
    }
}

public class TaskChallengeKill : TaskChallengeBase
{

    public TaskChallengeKill()
    {

    }

    public override void OnHandleTask(SystemTaskEvent e)
    {
        if (e == null)
        {
            return;
        }
        _currentProcess++;
    }

}

public class TaskUseItem : TaskChallengeBase
{

    public TaskUseItem()
    {

    }

    public override void OnHandleTask(SystemTaskEvent e)
    {
        if (e == null)
        {
            return;
        }
        _currentProcess++;
    }
}

public class TaskWinTime : TaskChallengeBase
{
    public TaskWinTime()
    {

    }

    public override void OnHandleTask(SystemTaskEvent e)
    {
        if (e == null)
        {
            return;
        }

        _currentProcess++;
    }
}

public class TaskChallengeMultiKill : TaskChallengeBase
{

    public TaskChallengeMultiKill()
    {

    }

    public override void OnHandleTask(SystemTaskEvent e)
    {
        if (e == null)
        {
            return;
        }

        _currentProcess = (int)e.param1;
    }
}
