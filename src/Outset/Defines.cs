namespace Outset
{
    /// <summary>
    /// Values the game stores in its player data.
    /// </summary>
    public static class Defines
    {
        /// <summary>
        /// The status of a played stage (player_stage_level.status): 1 when it was won.
        /// </summary>
        public enum StageResult
        {
            won = 1
        }
    }
}
