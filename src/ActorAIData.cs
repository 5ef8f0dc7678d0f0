/// <summary>
/// Tutorial marks of the AI side of a battle.
/// </summary>
public class ActorAIData
{
    public static class TutorialPhases
    {
        // Step 8 of the first battle tutorial (the kill show) belongs to the battle phase.
        public const TutorialPhase n010_step8_killshow = TutorialPhase.TutorialBattle;
    }
}
