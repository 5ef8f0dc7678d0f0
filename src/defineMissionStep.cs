/// <summary>
/// Tutorial milestones used by analytics.
/// </summary>
public static class defineMissionStep
{
    // The player is ready for the first real sniping mission once the battle tutorial is done.
    public const TutorialPhase GUNMISSION_READYFORSNIPING = TutorialPhase.TutorialBattle;
}
