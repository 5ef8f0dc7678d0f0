/*
 * Maps one bot AI record onto public fields, which are mostly float values plus three ints and one
 * text field. InitWithAttributes looks up each column by its exact key, so a missing one throws
 * KeyNotFoundException. It converts in field order and returns the same instance.
 */
namespace Outset
{
    /// <summary>
    /// Bot AI table row (table BotAIConfig).
    /// </summary>
    public class BotAIConfig : SqlDataBase
    {
        public int id;
        public int fCivilianType;
        public float fCycleUseSkillInterval;
        public string fAfterArrival;
        public float fAimingDelay;
        public float fAvoidAimingProbability;
        public float fAvoidAimingReactionTime;
        public float fAvoidGrenadeProbability;
        public float fAvoidGrenadeReactionTime;
        public float fAvoidRocketProbability;
        public float fAvoidRocketReactionTime;
        public float fAvoidShootProbability;
        public float fAvoidShootReactionTime;
        public int fEntryBehavior;
        public float fPlayerCrouchMaxTime;
        public float fSeekAttackBunkerInterval;

        public BotAIConfig()
        {

        }

        public override SqlDataBase InitWithAttributes(System.Collections.Generic.Dictionary<string, object> data)
        {
            this.id = System.Convert.ToInt32(data["id"]);
            // fCivilianType and fEntryBehavior are ints despite the f prefix the float fields
            // share, so a fractional stored value rounds to the nearest even integer and 1.5 gives
            // 2.
            this.fCivilianType = System.Convert.ToInt32(data["fCivilianType"]);
            this.fCycleUseSkillInterval = System.Convert.ToSingle(data["fCycleUseSkillInterval"]);
            // fAfterArrival is read as text through Convert.ToString, so a numeric value is kept
            // as its text form.
            this.fAfterArrival = System.Convert.ToString(data["fAfterArrival"]);
            // Convert.ToSingle narrows doubles to float precision, so 0.1 is kept as about
            // 0.100000001.
            this.fAimingDelay = System.Convert.ToSingle(data["fAimingDelay"]);
            this.fAvoidAimingProbability = System.Convert.ToSingle(data["fAvoidAimingProbability"]);
            this.fAvoidAimingReactionTime = System.Convert.ToSingle(data["fAvoidAimingReactionTime"]);
            this.fAvoidGrenadeProbability = System.Convert.ToSingle(data["fAvoidGrenadeProbability"]);
            this.fAvoidGrenadeReactionTime = System.Convert.ToSingle(data["fAvoidGrenadeReactionTime"]);
            this.fAvoidRocketProbability = System.Convert.ToSingle(data["fAvoidRocketProbability"]);
            this.fAvoidRocketReactionTime = System.Convert.ToSingle(data["fAvoidRocketReactionTime"]);
            this.fAvoidShootProbability = System.Convert.ToSingle(data["fAvoidShootProbability"]);
            this.fAvoidShootReactionTime = System.Convert.ToSingle(data["fAvoidShootReactionTime"]);
            this.fEntryBehavior = System.Convert.ToInt32(data["fEntryBehavior"]);
            this.fPlayerCrouchMaxTime = System.Convert.ToSingle(data["fPlayerCrouchMaxTime"]);
            this.fSeekAttackBunkerInterval = System.Convert.ToSingle(data["fSeekAttackBunkerInterval"]);
            return this;
        }
    }
}
