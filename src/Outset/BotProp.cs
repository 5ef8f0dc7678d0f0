/*
 * Maps one bot stats record onto an int id and eleven float fields and returns the same instance
 * from InitWithAttributes. Every column must be present or KeyNotFoundException is thrown.
 */
namespace Outset
{
    /// <summary>
    /// Bot stats table row (table BotProp).
    /// </summary>
    public class BotProp : SqlDataBase
    {
        public int id;
        public float fBaseHP;
        public float fBaseArmor;
        public float fBaseDamage;
        public float fBaseSkillDamage;
        public float fDamagePercent;
        public float fEnergyFactor;
        /// <summary>
        /// The grow fields sit beside the matching base fields, and this class only stores them
        /// without doing any arithmetic.
        /// </summary>
        public float fGrowHP;
        public float fGrowArmor;
        public float fGrowDamage;
        public float fGrowSkillDamage;
        public float fHitPercent;

        public BotProp()
        {

        }

        public override SqlDataBase InitWithAttributes(System.Collections.Generic.Dictionary<string, object> data)
        {
            this.id = System.Convert.ToInt32(data["id"]);
            // If a column arrives as text, Convert.ToSingle parses it with the current culture, so
            // 1.5 written with a dot can fail where the decimal separator is a comma.
            this.fBaseHP = System.Convert.ToSingle(data["fBaseHP"]);
            this.fBaseArmor = System.Convert.ToSingle(data["fBaseArmor"]);
            this.fBaseDamage = System.Convert.ToSingle(data["fBaseDamage"]);
            this.fBaseSkillDamage = System.Convert.ToSingle(data["fBaseSkillDamage"]);
            this.fDamagePercent = System.Convert.ToSingle(data["fDamagePercent"]);
            this.fEnergyFactor = System.Convert.ToSingle(data["fEnergyFactor"]);
            this.fGrowHP = System.Convert.ToSingle(data["fGrowHP"]);
            this.fGrowArmor = System.Convert.ToSingle(data["fGrowArmor"]);
            this.fGrowDamage = System.Convert.ToSingle(data["fGrowDamage"]);
            this.fGrowSkillDamage = System.Convert.ToSingle(data["fGrowSkillDamage"]);
            this.fHitPercent = System.Convert.ToSingle(data["fHitPercent"]);
            return this;
        }
    }
}
