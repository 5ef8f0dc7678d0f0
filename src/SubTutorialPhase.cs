/// <summary>
/// The side tutorials; each one's end is kept as module status 500 + value, so values stay 0-9.
/// </summary>
public enum SubTutorialPhase
{
    SubTutorialEp = 1,
    SubTutorialReward = 2,
    SubTutorialBlackListMode = 3,
    SubTutorialDelayUpgrade = 4
}
