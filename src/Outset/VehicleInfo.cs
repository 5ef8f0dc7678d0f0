/*
 * Holds one VehicleInfo row: display, prefab and camera text strings, integer ids and flags, and
 * float factors for damage, health, hit rate, speed and rewards. InitWithAttributes copies each
 * column by name, converting to the field's type, and returns the same instance; a missing column
 * throws KeyNotFoundException.
 */
namespace Outset
{
    /// <summary>
    /// Vehicle table row (table VehicleInfo).
    /// </summary>
    public class VehicleInfo : SqlDataBase
    {
        public int id;
        public string szDisplayName;
        public string szPrefabPath;
        public string szShowCameraText;
        public int iAttrType;
        public int iLevel;
        public int iMainWeaponResId;
        public int iTag;
        /// <summary>
        /// iIsShowCamera is an int flag stored as read, and fShowCameraTime is kept beside it
        /// whatever the flag's value.
        /// </summary>
        public int iIsShowCamera;
        public float fShowCameraTime;
        /// <summary>
        /// Clothes is read from the column named "Clothes" with a capital C, the same spelling as
        /// the field.
        /// </summary>
        public int Clothes;
        public float fDamageFactor;
        public float fHealthFactor;
        public float fHitRateFactor;
        public float fMoveSpeed;
        /// <summary>
        /// The three reward factors are floats, so a stored 1.5 stays 1.5 instead of rounding to 2
        /// as an integer read would.
        /// </summary>
        public float fRewardDiamondFactor;
        public float fRewardGoldFactor;
        public float fRewardScoreFactor;
        public float speedUp;

        public VehicleInfo()
        {

        }

        public override SqlDataBase InitWithAttributes(System.Collections.Generic.Dictionary<string, object> data)
        {
            this.id = System.Convert.ToInt32(data["id"]);
            this.szDisplayName = System.Convert.ToString(data["szDisplayName"]);
            this.szPrefabPath = System.Convert.ToString(data["szPrefabPath"]);
            this.szShowCameraText = System.Convert.ToString(data["szShowCameraText"]);
            this.iAttrType = System.Convert.ToInt32(data["iAttrType"]);
            this.iLevel = System.Convert.ToInt32(data["iLevel"]);
            this.iMainWeaponResId = System.Convert.ToInt32(data["iMainWeaponResId"]);
            this.iTag = System.Convert.ToInt32(data["iTag"]);
            this.iIsShowCamera = System.Convert.ToInt32(data["iIsShowCamera"]);
            this.fShowCameraTime = System.Convert.ToSingle(data["fShowCameraTime"]);
            this.Clothes = System.Convert.ToInt32(data["Clothes"]);
            this.fDamageFactor = System.Convert.ToSingle(data["fDamageFactor"]);
            this.fHealthFactor = System.Convert.ToSingle(data["fHealthFactor"]);
            this.fHitRateFactor = System.Convert.ToSingle(data["fHitRateFactor"]);
            this.fMoveSpeed = System.Convert.ToSingle(data["fMoveSpeed"]);
            this.fRewardDiamondFactor = System.Convert.ToSingle(data["fRewardDiamondFactor"]);
            this.fRewardGoldFactor = System.Convert.ToSingle(data["fRewardGoldFactor"]);
            this.fRewardScoreFactor = System.Convert.ToSingle(data["fRewardScoreFactor"]);
            this.speedUp = System.Convert.ToSingle(data["speedUp"]);
            return this;
        }
    }
}
