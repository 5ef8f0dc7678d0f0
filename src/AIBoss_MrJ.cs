using UnityEngine;
using Outset;

/// <summary>
/// A boss who runs away when his health is low: he stops fighting, leaves the alive list and the
/// boss-escape task hears of it.
/// </summary>
public class AIBoss_MrJ : BossAgent
{
    private bool _escaped;

    public void Escape()
    {
        if (_escaped)
        {
            return;
        }
        _escaped = true;
        StopFire();
        StopBT();
        Pawn.AlivedPawns.Remove(_acOwner);
        TaskEventData data = new TaskEventData();
        data.victim = _acOwner;
        TaskManager.Instance.OnBossEscape(data);
        AniAgent.CrossFade("Base.Escape");
        _acOwner.SelfUIAgent.HidePanel(true);
    }
}
