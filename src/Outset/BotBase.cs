/*
 * Maps one bot settings record, passed as a column-to-value dictionary, onto 60 public fields:
 * display and asset strings, int ids, flags and scores, and float factors. InitWithAttributes
 * reads every column by exact key and returns the same instance. A record lacking any column
 * throws KeyNotFoundException, leaving the fields read before it filled and the rest at their
 * defaults.
 */
namespace Outset
{
    /// <summary>
    /// Bot table row (table BotBase).
    /// </summary>
    public class BotBase : SqlDataBase
    {
        public int id;
        /// <summary>
        /// Text columns go through Convert.ToString, which turns a number into its text form and
        /// does not throw on a null value.
        /// </summary>
        public string szDisplayName;
        public string szTitle;
        public string szHeadIconID;
        public string szPrefabPath;
        public string icon;
        public int iUnitType;
        public int iAttrType;
        public int iLevel;
        public int iTag;
        public int iAIID;
        public int iMainWeaponResId;
        public int iDropItemTableID;
        public int pkg_id;
        public int number;
        /// <summary>
        /// This field is read under the key Color with a capital C, and with a case-sensitive
        /// comparer the key must match the column name exactly.
        /// </summary>
        public int Color;
        /// <summary>
        /// clothes is text, while head and back beside it are ints.
        /// </summary>
        public string clothes;
        public int head;
        public int back;
        /// <summary>
        /// Float columns go through Convert.ToSingle, which narrows a double to float precision, so
        /// 0.1 is stored as about 0.100000001.
        /// </summary>
        public float fHealthFactor;
        public float fDamageFactor;
        public float fHitRateFactor;
        public float fMoveSpeed;
        public float fMoveSpeed2;
        public float Speed_HealthFactor;
        public float fRewardScoreFactor;
        public float fSkillPowerFactor;
        public int iPlaySpawnAnim;
        public float fSpawnAnimDuration;
        /// <summary>
        /// Four skill slots follow, each a type, an id and a weight. The slot without a suffix
        /// comes first, then 1, 2 and 3, and InitWithAttributes reads them in that same order.
        /// </summary>
        public int iSkillType;
        public int iSkillID;
        public int iSkillWeight;
        public int iSkillType1;
        public int iSkillID1;
        public int iSkillWeight1;
        public int iSkillType2;
        public int iSkillID2;
        public int iSkillWeight2;
        public int iSkillType3;
        public int iSkillID3;
        public int iSkillWeight3;
        public int iStrickType;
        /// <summary>
        /// iStrickValue and the three fields after it are floats despite the i prefix, so
        /// fractional values are kept, while iStrickType above is an int.
        /// </summary>
        public float iStrickValue;
        public float iStrickValueFactor;
        public float iStrickDamageFactor;
        public float iStrickDuration;
        /// <summary>
        /// The five score fields are ints, so a fractional stored value rounds to the nearest even
        /// integer: 2.5 becomes 2 and 3.5 becomes 4.
        /// </summary>
        public int headshot_score;
        public int hit_score;
        public int kill_score;
        public int break_score;
        public int execute_score;
        public float drop_rate;
        public float heatBeHit;
        public float chestBeHit;
        public float limbBeHit;
        public float shieldBeHit;
        /// <summary>
        /// pulse_off is an int, not a bool, and Convert.ToInt32 turns a stored boolean into 1 or 0.
        /// </summary>
        public int pulse_off;
        public float stoic_hurt;
        public float stoic_value1;
        public float stoic_value2;

        public BotBase()
        {

        }

        public override SqlDataBase InitWithAttributes(System.Collections.Generic.Dictionary<string, object> data)
        {
            // A missing column throws KeyNotFoundException. A value that cannot be converted, such
            // as non-numeric text for an int field, throws FormatException, and an integer too
            // large for an int throws OverflowException.
            this.id = System.Convert.ToInt32(data["id"]);
            this.szDisplayName = System.Convert.ToString(data["szDisplayName"]);
            this.szTitle = System.Convert.ToString(data["szTitle"]);
            this.szHeadIconID = System.Convert.ToString(data["szHeadIconID"]);
            this.szPrefabPath = System.Convert.ToString(data["szPrefabPath"]);
            this.icon = System.Convert.ToString(data["icon"]);
            this.iUnitType = System.Convert.ToInt32(data["iUnitType"]);
            this.iAttrType = System.Convert.ToInt32(data["iAttrType"]);
            this.iLevel = System.Convert.ToInt32(data["iLevel"]);
            this.iTag = System.Convert.ToInt32(data["iTag"]);
            this.iAIID = System.Convert.ToInt32(data["iAIID"]);
            this.iMainWeaponResId = System.Convert.ToInt32(data["iMainWeaponResId"]);
            this.iDropItemTableID = System.Convert.ToInt32(data["iDropItemTableID"]);
            this.pkg_id = System.Convert.ToInt32(data["pkg_id"]);
            this.number = System.Convert.ToInt32(data["number"]);
            this.Color = System.Convert.ToInt32(data["Color"]);
            this.clothes = System.Convert.ToString(data["clothes"]);
            this.head = System.Convert.ToInt32(data["head"]);
            this.back = System.Convert.ToInt32(data["back"]);
            this.fHealthFactor = System.Convert.ToSingle(data["fHealthFactor"]);
            this.fDamageFactor = System.Convert.ToSingle(data["fDamageFactor"]);
            this.fHitRateFactor = System.Convert.ToSingle(data["fHitRateFactor"]);
            this.fMoveSpeed = System.Convert.ToSingle(data["fMoveSpeed"]);
            this.fMoveSpeed2 = System.Convert.ToSingle(data["fMoveSpeed2"]);
            this.Speed_HealthFactor = System.Convert.ToSingle(data["Speed_HealthFactor"]);
            this.fRewardScoreFactor = System.Convert.ToSingle(data["fRewardScoreFactor"]);
            this.fSkillPowerFactor = System.Convert.ToSingle(data["fSkillPowerFactor"]);
            this.iPlaySpawnAnim = System.Convert.ToInt32(data["iPlaySpawnAnim"]);
            this.fSpawnAnimDuration = System.Convert.ToSingle(data["fSpawnAnimDuration"]);
            this.iSkillType = System.Convert.ToInt32(data["iSkillType"]);
            this.iSkillID = System.Convert.ToInt32(data["iSkillID"]);
            this.iSkillWeight = System.Convert.ToInt32(data["iSkillWeight"]);
            this.iSkillType1 = System.Convert.ToInt32(data["iSkillType1"]);
            this.iSkillID1 = System.Convert.ToInt32(data["iSkillID1"]);
            this.iSkillWeight1 = System.Convert.ToInt32(data["iSkillWeight1"]);
            this.iSkillType2 = System.Convert.ToInt32(data["iSkillType2"]);
            this.iSkillID2 = System.Convert.ToInt32(data["iSkillID2"]);
            this.iSkillWeight2 = System.Convert.ToInt32(data["iSkillWeight2"]);
            this.iSkillType3 = System.Convert.ToInt32(data["iSkillType3"]);
            this.iSkillID3 = System.Convert.ToInt32(data["iSkillID3"]);
            this.iSkillWeight3 = System.Convert.ToInt32(data["iSkillWeight3"]);
            this.iStrickType = System.Convert.ToInt32(data["iStrickType"]);
            this.iStrickValue = System.Convert.ToSingle(data["iStrickValue"]);
            this.iStrickValueFactor = System.Convert.ToSingle(data["iStrickValueFactor"]);
            this.iStrickDamageFactor = System.Convert.ToSingle(data["iStrickDamageFactor"]);
            this.iStrickDuration = System.Convert.ToSingle(data["iStrickDuration"]);
            this.headshot_score = System.Convert.ToInt32(data["headshot_score"]);
            this.hit_score = System.Convert.ToInt32(data["hit_score"]);
            this.kill_score = System.Convert.ToInt32(data["kill_score"]);
            this.break_score = System.Convert.ToInt32(data["break_score"]);
            this.execute_score = System.Convert.ToInt32(data["execute_score"]);
            this.drop_rate = System.Convert.ToSingle(data["drop_rate"]);
            this.heatBeHit = System.Convert.ToSingle(data["heatBeHit"]);
            this.chestBeHit = System.Convert.ToSingle(data["chestBeHit"]);
            this.limbBeHit = System.Convert.ToSingle(data["limbBeHit"]);
            this.shieldBeHit = System.Convert.ToSingle(data["shieldBeHit"]);
            this.pulse_off = System.Convert.ToInt32(data["pulse_off"]);
            this.stoic_hurt = System.Convert.ToSingle(data["stoic_hurt"]);
            this.stoic_value1 = System.Convert.ToSingle(data["stoic_value1"]);
            this.stoic_value2 = System.Convert.ToSingle(data["stoic_value2"]);
            return this;
        }
    }
}
