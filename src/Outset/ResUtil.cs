/*
 * Builds Resources-folder paths from enum values, ids, names and grade strings, then loads the
 * matching Sprite or Material. It also maps prop colors, star levels and weapon grades to fixed
 * Color values and letter ranks. Nearly every sprite getter goes through LoadSpriteWithPath, and
 * many retry with a shared default icon when the first load returns null. Prop-based icon getters
 * read config rows through DAO lookups or the StorageManager singleton before choosing a folder.
 * The class keeps no state, and every member except SwitchStar is static.
 */
using System;
using UnityEngine;
using System.IO;

namespace Outset
{
    /// <summary>
    /// Derives from MonoBehaviour, yet only SwitchStar needs an instance; every other member is
    /// static and can be called without attaching the component.
    /// </summary>
    public class ResUtil : MonoBehaviour
    {
        //资源路径 
        public enum CommonPathType
        {
            /// <summary>
            /// Each value selects a subfolder in GetCommonPath; the enum name matches the folder
            /// name except for up_bar and lans_icon.
            /// </summary>
            bar,
            bord,
            button,
            down_bar,
            frame_photo_and_equip,
            Icon,
            mission_and_friend,
            pro_bar,
            PropIcons,
            pub,
            Stage,
            up_bar,
            WeaponIcons,
            zhangyu,
            status,
            avatars,
            lans_icon,
        }

        /// <summary>
        /// 返回UI公用图片的路径
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string GetCommonPath(CommonPathType type)
        {
            // Each case except lans_icon appends a subfolder with a trailing slash, so callers
            // append only a file name; for example, CommonPathType.bar gives
            // "Textures/common/bar/".
            string path = "Textures/common/";
            switch (type)
            {
                case CommonPathType.bar:
                    path += "bar/";
                    break;
                case CommonPathType.bord:
                    path += "bord/";
                    break;
                case CommonPathType.button:
                    path += "button/";
                    break;
                case CommonPathType.down_bar:
                    path += "down_bar/";
                    break;
                case CommonPathType.Icon:
                    path += "Icon/";
                    break;
                case CommonPathType.frame_photo_and_equip:
                    path += "frame_photo_and_equip/";
                    break;
                case CommonPathType.mission_and_friend:
                    path += "mission_and_friend/";
                    break;
                case CommonPathType.pro_bar:
                    path += "pro_bar/";
                    break;
                case CommonPathType.PropIcons:
                    path += "PropIcons/";
                    break;
                case CommonPathType.pub:
                    path += "pub/";
                    break;
                case CommonPathType.Stage:
                    path += "Stage/";
                    break;
                case CommonPathType.up_bar:
                    // up_bar does not follow the name-to-folder rule: it resolves to
                    // "Textures/common/MenuIcon/".
                    path += "MenuIcon/";//修改后的上边栏
                    break;
                case CommonPathType.WeaponIcons:
                    path += "WeaponIcons/";
                    break;
                case CommonPathType.zhangyu:
                    path += "zhangyu/";
                    break;
                case CommonPathType.status:
                    path += "status/";
                    break;
                case CommonPathType.avatars:
                    path += "avatars/";
                    break;
                case CommonPathType.lans_icon:
                    // This is an assignment rather than an append: lans_icon drops the common
                    // prefix and points to a separate avatars folder.
                    path = "Textures/NewUITextures/Avatars/";
                    break;
            }

            // An int cast to this enum that matches no case returns the bare common prefix.
            return path;
        }
        //默认图片
        public static Sprite LoadSpriteWithPath(string path)
        {
            // Resources.Load takes a path relative to a Resources folder, without file extension,
            // and returns null when nothing is found there. The as cast also gives null if the
            // asset is not a Sprite. Callers below test for null to switch to a fallback icon.
            Sprite sp = Resources.Load(path, typeof(Sprite)) as Sprite;

            return sp;
        }
        //装备icon
        public static Sprite GetEquipIcon(string name)
        {
            //Textures/Item/Props_400301
            string Path = "Textures/Item/" + name; ;
            // There is no fallback here, so a missing name returns null to the caller.
            Sprite sp = LoadSpriteWithPath(Path);
            return sp;
        }
        /// <summary>
        /// 返回排行榜武器图标
        /// </summary>
        /// <param name="weapon"></param>
        /// <param name="i"></param>
        /// <returns></returns>
        public static Sprite GetWeaponWidgetIcon(WeaponType type, int i)
        {
            // The two placeholders are joined with no separator: type Shotgun (2) with i = 5 gives
            // "weapon_icon_25".
            string weaponIconPath = "Textures/Common/PropIcons/weapon_icon_{0}{1}";

            int num = 0;
            switch (type)
            {
                case WeaponType.Rifle:
                    num = 0;
                    break;
                case WeaponType.Snipe:
                    num = 1;
                    break;
                case WeaponType.Shotgun:
                    num = 2;
                    break;
                case WeaponType.MachineGun:
                    num = 3;
                    break;
                // Unlisted weapon types share the Rifle index 0.
                default:
                    num = 0;
                    break;

            }

            weaponIconPath = string.Format(weaponIconPath, num, i);
            return LoadSpriteWithPath(weaponIconPath);
        }
        //武器边框
        public static Sprite GetWeaponWidgeteFrameIcon(string appraise)
        {
            // appraise is appended verbatim, so "PERFECT" gives "Frame_PERFECT"; an unknown grade
            // falls back to the shared default prop icon.
            string path = "Textures/NewUITextures/WeaponFram/Frame_" + appraise;
            Sprite sp = LoadSpriteWithPath(path);
            if (sp == null)
            {
                sp = LoadSpriteWithPath("Textures/Common/PropIcons/icon_default");
            }

            return sp;
        }
        /// <summary>
        /// 商店页面用
        /// </summary>
        /// <param name="appraise"></param>
        /// <returns></returns>
        public static Sprite GetWeaponWidgeteFrameIconInStore(string appraise)
        {
            // Same lookup as GetWeaponWidgeteFrameIcon with an "_S" suffix, so "PERFECT" loads
            // "Frame_PERFECT_S".
            string path = "Textures/NewUITextures/WeaponFram/Frame_" + appraise + "_S";
            Sprite sp = LoadSpriteWithPath(path);
            if (sp == null)
            {
                sp = LoadSpriteWithPath("Textures/Common/PropIcons/icon_default");
            }

            return sp;
        }

        /// <summary>
        /// 武器已经装备时的Frame
        /// </summary>
        /// <param name="appraise"></param>
        /// <returns></returns>
        public static Sprite GetWeaponWidgeteEquipFrameIcon(string appraise)
        {
            // Uses the prefix EquipFrame_ instead of Frame_, with the same default-icon fallback.
            string path = "Textures/NewUITextures/WeaponFram/EquipFrame_" + appraise;
            Sprite sp = LoadSpriteWithPath(path);
            if (sp == null)
            {
                sp = LoadSpriteWithPath("Textures/Common/PropIcons/icon_default");
            }

            return sp;
        }

        public static Sprite GetlevelInfoIcon(string levelname)
        {
            // The level name gets an "_icon" suffix, so "L1" loads "StageIcon/L1_icon"; a miss
            // falls back to the default prop icon.
            string path = "Textures/NewUITextures/StageIcon/" + levelname + "_icon";
            Sprite sp = LoadSpriteWithPath(path);
            if (sp == null)
            {
                sp = LoadSpriteWithPath("Textures/Common/PropIcons/icon_default");
            }

            return sp;
        }
        /// <summary>
        /// 匹配星星代表的评价
        /// </summary>
        /// <param name="startCount"></param>
        /// <returns></returns>
        public string SwitchStar(int startCount)
        {
            // Maps star counts 1 through 10 to rank letters from G up to SSS; for example, 8 gives
            // "S". Any count outside 1 to 10 returns string.Empty.
            string sp = string.Empty;
            switch (startCount)
            {
                case 1 : sp = "G";
                    break;
                case 2: sp = "F";
                    break;
                case 3: sp = "E";
                    break;
                case 4: sp = "D";
                    break;
                case 5: sp = "C";
                    break;
                case 6: sp = "B";
                    break;
                case 7: sp = "A";
                    break;
                case 8: sp = "S";
                    break;
                case 9: sp = "SS";
                    break;
                case 10: sp = "SSS";
                    break;
            }

            return sp;
        }

        /// <summary>
        /// 匹配星星代表的评价
        /// </summary>
        /// <param name="startCount"></param>
        /// <returns></returns>
        static public string static_SwitchStar(int startCount)
        {
            // Static twin of SwitchStar with the same table, used by GetQualityIcon so no
            // component instance is needed.
            string sp = string.Empty;
            switch (startCount)
            {
                case 1:
                    sp = "G";
                    break;
                case 2:
                    sp = "F";
                    break;
                case 3:
                    sp = "E";
                    break;
                case 4:
                    sp = "D";
                    break;
                case 5:
                    sp = "C";
                    break;
                case 6:
                    sp = "B";
                    break;
                case 7:
                    sp = "A";
                    break;
                case 8:
                    sp = "S";
                    break;
                case 9:
                    sp = "SS";
                    break;
                case 10:
                    sp = "SSS";
                    break;
            }

            return sp;
        }

        /// <summary>
        /// 得到评价品质的图片
        /// </summary>
        /// <param name="star"></param>
        /// <returns></returns>
        static public Sprite GetQualityIcon(int star)
        {
           
            // Zero stars returns null without touching Resources. Other counts go through
            // static_SwitchStar, so 10 stars loads "Textures/UpgradeSuccseed/SSS".
            if (star != 0)
            {
                string iconName = static_SwitchStar(star);
                string path = "Textures/UpgradeSuccseed/";
                Sprite sp = LoadSpriteWithPath(path + iconName);
                return sp;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 时装展示界面图片
        /// </summary>
        /// <param name="star"></param>
        /// <returns></returns>
        static public Sprite GetFashionShowSprite(string id)
        {
            // A null id returns null without a load. A missing asset also returns null, because
            // there is no default fallback here.
            if (id != null)
            {
                string path = "Textures/Common/Decoration/";
                Sprite sp = LoadSpriteWithPath(path + id);
                return sp;
            }
            else
            {
                return null;
            }
        }



        /// <summary>
        /// 按照PropColor返回三角底的图片
        /// </summary>
        /// <param name="propColor">Prop color.</param>
        static public Sprite GetTriangleSpriteByPropColor(int propColor)
        {
            string frame_photo_and_equip = GetCommonPath(CommonPathType.frame_photo_and_equip);
            string str = string.Empty;

            switch ((PropColor)propColor)
            {
                case PropColor.White:
                    str = "triangle_frame_gray";
                    break;
                case PropColor.Green:
                    str = "triangle_frame_green";
                    break;
                case PropColor.Blue:
                    str = "triangle_frame_blue";
                    break;
                case PropColor.Purple:
                    str = "triangle_frame_purple";
                    break;
                case PropColor.Orange:
                    str = "triangle_frame_gray";
                    break;
                default:
                    str = "triangle_frame_gray";
                    break;
            }
            return null;
        }

        static public Color GetColorByStarLv(int slvl)
        {

            Color titleColor = Color.white;
            if (slvl == 1) { titleColor = new Color(230f / 255f, 230f / 255f, 230f / 255f, 1); }
            // Levels below 3 get a cyan tone, 3 to 5 blue, and 6 or higher purple; for example,
            // slvl 4 yields (50/255, 150/255, 1, 1).
            if (slvl < 3)
            {
                titleColor = new Color(35f / 255f, 255f / 255f, 235f / 255f, 1);
            }
            else if (slvl < 6)
            {
                titleColor = new Color(50f / 255f, 150f / 255f, 1f / 1f, 1);
            }
            else
            {
                titleColor = new Color(165f / 255f, 35f / 255f, 255f / 255f, 1);
            }
            return titleColor;
        }
        //获取道具评价颜色
        static public Color GetColorByPropColor(int propCfgColor)
        {
            // Starts as opaque white, which is what an int that matches no PropColor member
            // returns.
            Color myColor = Color.white;
            switch ((PropColor)propCfgColor)
            {
                case PropColor.White:
                    myColor = new Color(136f / 255f, 136f / 255f, 136f / 255f, 255f / 255f);
                    break;
                case PropColor.Green:
                    myColor = new Color(109f / 255f, 189f / 255f, 67f / 255f, 255f / 255f);
                    break;
                case PropColor.Blue:
                    myColor = new Color(59f / 255f, 123f / 255f, 197f / 255f, 255f / 255f);
                    break;
                case PropColor.Purple:
                    myColor = new Color(120f / 255f, 0f / 255f, 200f / 255f, 255f / 255f);
                    break;
                case PropColor.Orange:
                    myColor = new Color(255 / 255f, 116f / 255f, 2 / 255f, 255f / 255f);
                    break;
                default:


                    break;
            }

            return myColor;
        }
        //获取道具外框线颜色    
        static public Color GetLineColorByPropColor(int propCfgColor)
        {
            // The starting value is a gray at alpha 200/255. It is kept for any int that matches
            // no PropColor member, including the -1 that GetPropColorByIdOrRevId passes for a
            // missing record.
            Color myColor = new Color(169f / 255f, 169f / 255f, 169f / 255f, 200f / 255f);

            switch ((PropColor)propCfgColor)
            {
                case PropColor.White:
                    myColor = new Color(169f / 255f, 169 / 255f, 169 / 255f, 200 / 255f);
                    break;
                case PropColor.Green:
                    myColor = new Color(100 / 255f, 205 / 255f, 36 / 255f, 200 / 255f);
                    break;
                case PropColor.Blue:
                    myColor = new Color(44 / 255f, 141 / 255f, 213 / 255f, 200 / 255f);
                    break;
                case PropColor.Purple:
                    myColor = new Color(127 / 255f, 0 / 255f, 202 / 255f, 200 / 255f);
                    break;
                case PropColor.Orange:
                    // Orange alone is fully opaque; the other listed colors use alpha 200/255.
                    myColor = new Color(255 / 255f, 116f / 255f, 2 / 255f, 255f / 255f);
                    break;
            }
            return myColor;

        }

        static public Color GetWeaponColorByPropColor(string appraise)
        {
            // Matches exact upper-case grade strings; any other string, including different
            // casing, keeps the gray default.
            Color myColor = new Color(169f / 255f, 169f / 255f, 169f / 255f, 200f / 255f);

            switch (appraise)
            {
                case "COMMON":
                    myColor = new Color(50f / 255f, 200f / 255f, 50f / 255f, 200f / 255f);
                    break;
                case "EXCELLENT":
                    myColor = new Color(55f / 255f, 50f / 255f, 200f / 255f, 200f / 255f);
                    break;
                case "PRECISE":
                    myColor = new Color(122f / 255f, 1f / 255f, 224f / 255f, 200f / 255f);
                    break;
                case "PERFECT":
                    myColor = new Color(249f / 255f, 90f / 255f, 1f / 255f, 200f / 255f);
                    break;
                case "FLAW":
                    myColor = new Color(96f / 255f, 96f / 255f, 96f / 255f, 200f / 255f);
                    break;
            }

            return myColor;
        }

        /// <summary>
        /// Integer form of the grade lookup. By matching colors, 1 pairs with FLAW, 2 with COMMON,
        /// 3 with EXCELLENT, 4 with PRECISE and 5 with PERFECT in the string overload; 0 and values
        /// above 5 keep the gray default.
        /// </summary>
        static public Color GetWeaponColorByPropColor(int appraise)
        {
            Color myColor = new Color(169f / 255f, 169f / 255f, 169f / 255f, 200f / 255f);

            switch (appraise)
            {
                case 2:
                    myColor = new Color(50f / 255f, 200f / 255f, 50f / 255f, 200f / 255f);
                    break;
                case 3:
                    myColor = new Color(55f / 255f, 50f / 255f, 200f / 255f, 200f / 255f);
                    break;
                case 4:
                    myColor = new Color(122f / 255f, 1f / 255f, 224f / 255f, 200f / 255f);
                    break;
                case 5:
                    myColor = new Color(249f / 255f, 90f / 255f, 1f / 255f, 200f / 255f);
                    break;
                case 1:
                    myColor = new Color(96f / 255f, 96f / 255f, 96f / 255f, 200f / 255f);
                    break;
            }

            return myColor;
        }

        //任务icon
        static public Sprite GetMissionIcon(string iconName)
        {
            Sprite sp = null;
            // Missing mission icons fall back to the shared default prop icon.
            string path = "Textures/Common/MissionIcons/" + iconName;
            sp = LoadSpriteWithPath(path);

            if (sp == null)
            {
                sp = LoadSpriteWithPath("Textures/Common/PropIcons/icon_default");
            }



            return sp;
        }

        static public Color GetPropColorByIdOrRevId(int propId, int propRevId = 0)
        {
            // A positive revision id takes priority and reads the revised record's star; otherwise
            // the prop is fetched from StorageManager and its color is used. The result is an
            // outline color from GetLineColorByPropColor, not a fill color.
            if (propRevId > 0)
            {
                PropsRev rev = DAO<PropsRev>.GetById(propRevId);
                if (null == rev)
                {
                    // -1 matches no PropColor case, so a missing record yields the default gray
                    // outline.
                    return GetLineColorByPropColor(-1);
                }
                else
                {
                    return GetLineColorByPropColor(rev.star);
                }
            }
            else
            {
                Props prop = FrameWork.Singleton<StorageManager>.Instance.GetProps(propId);
                if (null == prop)
                {
                    return GetLineColorByPropColor(-1);
                }
                else
                {
                    return GetLineColorByPropColor(prop.color);
                }
            }
        }



        /// <summary>
        /// 根据道具的icon返回图片资源
        /// </summary>
        /// <param name="iconName">Icon name.</param>
        static public Sprite GetPropIconByIconName(string iconName, bool isWeapon = false, bool IsIcon = false)
        {
            Sprite sp = null;
            string path = null;

            // Only weapons can use the WeaponIcons folder, and only when IsIcon is true. Every
            // other combination reads from Textures/Item/, and IsIcon has no effect for
            // non-weapons.
            if (isWeapon)
            {
                if (!IsIcon)
                {
                    path = "Textures/Item/";
                }
                else
                {
                    path = "Textures/Common/WeaponIcons/";
                }
                sp = LoadSpriteWithPath(path + iconName);
            }
            else
            {
                path = "Textures/Item/";
                sp = LoadSpriteWithPath(path + iconName);
            }
            // Both branches share the fallback to the default prop icon.
            if (sp == null)
            {
                sp = LoadSpriteWithPath("Textures/Common/PropIcons/icon_default");
            }
            return sp;
        }
        /// <summary>
        /// 根据武器子类型属性换工具属性标志图
        /// </summary>
        /// <returns></returns>
        static public Sprite GetWeaponPropIconByWeaponSubType(WeaponSkillData weaponData, bool isWeapon = false)
        {
            Sprite sp = null;
            string path = null;

            if (isWeapon)
            {
                path = "Textures/NewUITextures/WeaponProperty/";
            }
            else
            {
                path = "Textures/NewUITextures/WeaponProperty/";
            }

            // weaponData and its skillbase must be non-null. The file name is the skill_attribute
            // value, and a missing file falls back to WeaponProperty/10.
            sp = LoadSpriteWithPath(path + weaponData.skillbase.skill_attribute);
            if (sp == null)
            {
                sp = LoadSpriteWithPath("Textures/NewUITextures/WeaponProperty/10");
            }
            return sp;
        }

        static public Sprite GetWeaponPropIconByWeaponPrimaryType(WeaponInfo weaponinfo, bool isweapon)
        {
            Sprite sp = null;
            string path = null;


            if (isweapon)
            {
                path = "Textures/NewUITextures/WeaponProperty/";
            }
            else
            {
                path = "Textures/NewUITextures/WeaponProperty/";
            }
            // The literal "1" is prefixed to s_type, so s_type 3 loads "WeaponProperty/13".
            sp = LoadSpriteWithPath(path + "1" + weaponinfo.s_type);
            if (sp == null)
            {
                sp = LoadSpriteWithPath("Textures/NewUITextures/WeaponProperty/10");
            }

            return sp;
        }

        static public Sprite GetWeaponPropIconByWeaponSubType(int property, bool isweapon)
        {
            Sprite sp = null;
            string path = null;

            if (isweapon)
            {
                path = "Textures/NewUITextures/WeaponProperty/";
                // The int is converted to text, so property 12 loads "WeaponProperty/12".
                sp = LoadSpriteWithPath(path + property);
            }
            else
            {
                path = "Textures/NewUITextures/WeaponProperty/";
                sp = LoadSpriteWithPath(path + property);
            }

            if (sp == null)
            {
                sp = LoadSpriteWithPath("Textures/NewUITextures/WeaponProperty/10");
            }
            return sp;
        }

        //根据道具的主类型，返回武器的主类型
        static public Sprite GetWeaponPropIconByWeaponPrimaryType(WeaponData weaponData, bool isweapon)
        {
            Sprite sp = null;
            string path = null;


            if (isweapon)
            {
                path = "Textures/NewUITextures/WeaponProperty/";
            }
            else
            {
                path = "Textures/NewUITextures/WeaponProperty/";
            }
            // Same naming as the WeaponInfo overload: "1" followed by s_type.
            sp = LoadSpriteWithPath(path + "1" + weaponData.s_type);
            if (sp == null)
            {
                sp = LoadSpriteWithPath("Textures/NewUITextures/WeaponProperty/10");
            }

            return sp;
        }

        static public Sprite DefaultWeaponPropertyIcon()
        {
            Sprite sp = null;
            // Returns the same file that the WeaponProperty getters use as their fallback.
            sp = LoadSpriteWithPath("Textures/NewUITextures/WeaponProperty/10");
            return sp;
        }

        static public Sprite GetWeaponPropIconByWeaponSubType(SkillBase weaponData, bool isWeapon)
        {
            Sprite sp = null;
            string path = null;

            if (isWeapon)
            {
                // Weapon icons come from Common/WeaponIcons; others come from WeaponProperty.
                path = "Textures/Common/WeaponIcons/";

            }
            else
            {
                path = "Textures/NewUITextures/WeaponProperty/";

            }
            // The attribute is written twice around an underscore, so skill_attribute 3 loads
            // "3_3" in the chosen folder. Unlike the other WeaponProperty getters, a miss falls
            // back to the default prop icon.
            sp = LoadSpriteWithPath(path + weaponData.skill_attribute + "_"+ weaponData.skill_attribute);
            
            if (sp == null)
            {
                sp = LoadSpriteWithPath("Textures/Common/PropIcons/icon_default");
            }

            return sp;
        }

        static public Sprite GetAchievementIcon(string iconName)
        {
            Sprite sp = null;
            string path = "Textures/Common/AchivementIcons/";

            // Missing achievement icons fall back to the default prop icon.
            sp = LoadSpriteWithPath(path + iconName);

            if (sp == null)
            {
                sp = LoadSpriteWithPath("Textures/Common/PropIcons/icon_default");
            }
            return sp;
        }
        /// <summary>
        /// Gets the prop icon and weapon type by prop.
        /// </summary>
        /// <returns>The icon and weapon type by prop.</returns>
        /// <param name="prop">Prop.</param>
        static public Sprite GetSmallPropIconByProp(Props prop)
        {
            // prop must be non-null. Types 1, 4 and 12 are flagged as weapons, and the small icon
            // is looked up by icon_special rather than icon.
            Sprite sp = null;
            ///是否是武器属性
            if (prop.type == 1 || prop.type == 4 || prop.type == 12)
            {
                sp = GetPropIconByIconName(prop.icon_special, true);
            }
            else
            {
                sp = GetPropIconByIconName(prop.icon_special, false);
            }

            return sp;
        }

        /// <summary>
        /// Gets the big icon and weapon type by prop.
        /// </summary>
        /// <returns>1是武器属性</returns>
        /// <param name="prop">Prop.</param>
        static public Sprite GetBigPropIconByProp(Props prop, bool IsSmallIcon = false)
        {
            // IsSmallIcon skips the purchase lookup and loads icon_special from Common/WeaponIcons
            // whatever the prop type, with the default icon as fallback.
            if (IsSmallIcon)
            {
                return GetPropIconByIconName(prop.icon_special, true, IsIcon: IsSmallIcon);
            }
            else
            {
                Sprite sp = null;
                // A PurchaseItem with the same id as the prop overrides the prop's own icon name.
                PurchaseItem pi = DAO<PurchaseItem>.GetById(prop.id);
                ///是否是武器属性
                if (prop.type == 1 || prop.type == 4 || prop.type == 12)
                {


                    if (pi == null)
                    {
                        sp = GetPropIconByIconName(prop.icon, true);
                    }
                    else
                    {
                        // Weapon types take the purchase icon with a "UINew" suffix, so pi.icon
                        // "gun01" loads "Textures/Item/gun01UINew".
                        sp = GetPropIconByIconName(pi.icon + "UINew", true);
                    }

                }
                else
                {
                    if (pi == null)
                    {
                        sp = GetPropIconByIconName(prop.icon, false);

                    }
                    else
                    {
                        sp = GetPropIconByIconName(pi.icon, false);
                    }

                }
                return sp;
            }
        }

        /// <summary>
        /// 根据字符串名获取随机材质
        /// </summary>
        /// <param name="modles"></param>
        /// <param name="num">从0-num</param>
        /// <returns></returns>
        static public Material GetRandomMatByModles(string modles, int num)
        {
            // Random.Range with int arguments excludes the upper bound, so num 3 picks 0, 1 or 2
            // and loads, for example, "Materials/Wood/1".
            int index = UnityEngine.Random.Range(0, num);
            Material mat = Resources.Load("Materials/" + modles + "/" + index) as Material;
            Debug.Log(string.Format("{0}:随机材质：{1}", modles, index));
            return mat;
        }

        /// <summary>
        /// 根据字符串名获取随机材质
        /// </summary>
        /// <param name="modles"></param>
        /// <param name="num">从0-num</param>
        /// <returns></returns>
        static public Material GetOneMatByModles(string modles, int num)
        {
            // num is used directly as the file name, not as an upper bound, and the load goes
            // through ResManager rather than Resources.Load.
            Material mat = ResManager.GetInstance().Load("Materials/" + modles + "/" + num) as Material;
            return mat;
        }
        /// <summary>
        /// 根据car模型内嵌预设获取此预设材质
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        static public Material GetCarMatByIndex(int num)
        {
            // num 2 loads "Materials/Car/Car_2" through ResManager.
            Material mat = ResManager.GetInstance().Load("Materials/Car/Car_" + num.ToString()) as Material;
            return mat;
        }

        /// <summary>
        /// Gets the small prop icon by prop identifier.
        /// </summary>
        /// <returns>The small prop icon by prop identifier.</returns>
        /// <param name="id">Identifier.</param>
        static public Sprite GetSmallPropIconByPropId(int id)
        {
            // The id must resolve to a Props row: the result is passed on without a null check,
            // and GetSmallPropIconByProp reads its fields.
            Props pro = DAO<Props>.GetById(id);
            return GetSmallPropIconByProp(pro);
        }
        /// <summary>
        /// Gets the big prop icon by prop identifier.
        /// </summary>
        /// <returns>The big prop icon by prop identifier.</returns>
        /// <param name="id">Identifier.</param>
        static public Sprite GetBigPropIconByPropId(int id)
        {
            // Same precondition as above; the default IsSmallIcon of false takes the purchase-item
            // path.
            Props pro = DAO<Props>.GetById(id);
            return GetBigPropIconByProp(pro);
        }

        static public Sprite GetWeaponSmallIconById(int id)
        {
            Sprite sp = null;
            // id 7 loads "Textures/Common/WeaponIcons/weapon_256_7".
            string path = string.Format("Textures/Common/WeaponIcons/weapon_256_{0}", id);


            sp = LoadSpriteWithPath(path);

            if (sp == null)
            {
                sp = LoadSpriteWithPath("Textures/Common/PropIcons/icon_default");
            }
            return sp;
        }

        static public Sprite GetWeaponTypeSign(int type)
        {
            string iconName = string.Empty;
            return null;
        }

        static public Sprite GetItemBigIconById(string icon)
        {
            string path = "Textures/Item/";
            // Tries the plain name first, then the same name with "UINew" appended.
            Sprite sp = LoadSpriteWithPath(path + icon);
            if (sp != null)
            {
                return sp;
            }
            else
            {
                // icon now carries the suffix, so the warning names the second path tried. Unlike
                // most getters here, this returns null instead of the default icon.
                icon += "UINew";
                sp = LoadSpriteWithPath(path + icon);
                if (sp == null)
                {
                    Debug.LogWarning("无" + icon + "icon");
                    return null;
                }
                else
                {
                    return sp;
                }
            }
        }
        /// <summary>
        /// store单品展示组返回其中的图片
        /// </summary>
        /// <param name="NameGroup"></param>
        /// <returns></returns>
        static public Sprite Store_GetIconByGroup(string NameGroup)
        {
            // No fallback: a missing group name returns null.
            string path = "Textures/Common/Store/" + NameGroup;
            Sprite sp = LoadSpriteWithPath(path);
            return sp;
        }
        /// <summary>
        /// ATM返回其中的图片
        /// </summary>
        /// <param name="NameGroup"></param>
        /// <returns></returns>
        static public Sprite ATMSprite(string name)
        {
            // Loads by name with no fallback, so callers must handle null.
            string path = "Textures/ATM/" + name;
            Sprite sp = LoadSpriteWithPath(path);
            return sp;
        }
        static public Sprite BigAwardsSprite(string name)
        {
            // Same pattern as ATMSprite, reading from the BigAwards folder; a missing name returns
            // null.
            string path = "Textures/BigAwards/" + name;
            Sprite sp = LoadSpriteWithPath(path);
            return sp;
        }
    }
}
