/*
 * Defines the server-side progress record for a system task and the abstract base that the task
 * wrappers derive from. The base stores the server record in OnCreate, then calls CheckIsComplete,
 * and supplies neutral defaults: empty strings, zero progress and an empty award list. Subclasses
 * override these defaults. Protected navigation helpers set the global game mode, open a page, or
 * both, and subclasses call them from OnGoTo.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The meaning of each param slot depends on the task; the wrapper classes read param2 as current
/// progress.
/// </summary>
public class TaskServerData
{
    public int id;
    public int param1;
    public int param2;
    public int param3;
    public int status;

    public TaskServerData(int id, int param1, int param2, int param3, int status)
    {
        this.id = id;
        this.param1 = param1;
        this.param2 = param2;
        this.param3 = param3;
        this.status = status;
    }

}

public abstract class SysTaskBase
{
    public bool state;
    /// <summary>
    /// Assigned with `as`, so it is null when OnCreate receives anything other than a
    /// TaskServerData.
    /// </summary>
    public TaskServerData serverData;
    public abstract void OnDestroy();

    public bool goFlag = true;

    protected SysTaskBase()
    {

    }

    public virtual void OnCreate(object config, object servData)
    {
        serverData = servData as TaskServerData;
        // CheckIsComplete is virtual and runs here, before a subclass's own OnCreate code that
        // follows base.OnCreate, so an override must not rely on fields such as taskData that the
        // subclass sets afterward.
        CheckIsComplete();
    }

    public virtual void OnHandleTask(SystemTaskEvent e)
    {
    }

    public virtual void OnUpdateTask()
    {
    }

    public virtual void OnGoTo()
    {
    }

    public virtual int GetDailyTaskID()
    {
        return 0;
    }

    public virtual void OnGetAward(Action callback)
    {
 
    }

    public virtual List<int[]> GetAwards()
    {
        return new List<int[]>();
    }

    public virtual string GetStateDesc()
    {
        return "uncomplete";
    }

    public virtual string GetExDesc()
    {
        return string.Empty;
    }

    public virtual string GetTitle()
    {
        return string.Empty;
    }

    public virtual string GetProgressText()
    {
        return string.Empty;
    }

    public virtual float GetProgress()
    {
        return 0f;
    }

    public virtual string GetIconName()
    {
        return string.Empty;
    }

    public virtual void CheckIsComplete()
    {
        
    }

    protected void GoStroyMode()
    {
    }

    protected void GoStroyHardMode()
    {
        // Hard and nightmare routes only switch the mode to SinglePVE; they open no page.
        GlobalMiscData.Instance._gameMode = GlobalMiscData.GameMode.SinglePVE;
    }

    protected void GoStroyNightMareMode()
    {
        GlobalMiscData.Instance._gameMode = GlobalMiscData.GameMode.SinglePVE;
    }

    protected void GoShop()
    {
    }

    protected void GoUpgradeWeapon()
    {

    }

    protected void GoTopUp()
    {
    }

    protected void GoMain()
    {
        PageManager.Instance.GoPage("GameMainPage");
    }

    protected void PopAddGold()
    {
    }

    protected void GoShootTarget()
    {
        // Shoot-target navigation reuses the shop route.
        GoShop();
    }

    protected void GoUpgradeSelf()
    {
        PageManager.Instance.GoPage("MainRolePage");
    }

    protected void GoUpgradePanzer()
    {
    }

    protected void GoPK()
    {
        // The mode is set before the page is opened.
        GlobalMiscData.Instance._gameMode = GlobalMiscData.GameMode.PVP;
        PageManager.Instance.GoPage("PKSelectPage");
    }

    protected void GoChallenge()
    {
        GlobalMiscData.Instance._gameMode = GlobalMiscData.GameMode.Challenge;
        PageManager.Instance.GoPage("PreparePage");
    }

    protected void GoCoop()
    {
        GlobalMiscData.Instance._gameMode = GlobalMiscData.GameMode.TeamPVE;
        PageManager.Instance.GoPage("CoopPage");
    }
}
