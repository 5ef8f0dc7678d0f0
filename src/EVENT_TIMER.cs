/// <summary>
/// Bot timer slots in AIBehaviorAgent._evtTimers; they share the slots of the HAIEventFlag
/// members whose timers they drive.
/// </summary>
public enum EVENT_TIMER
{
    CRITICAL_BULLET_TIMER = HAIEventFlag.ActiveShooting,
    CYCLE_AI_SKILL_TIMER = HAIEventFlag.CycleUseSkill,
    SEEK_ATTACK_BUNKER_TIMER = HAIEventFlag.CycleAssault,
    ENEMY_CHAT_TIMER = HAIEventFlag.Gesture
}
