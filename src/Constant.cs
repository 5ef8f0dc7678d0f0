/*
 * Holds shared names and numbers: database table names, type and status codes, timer ids, storage
 * keys and asset path prefixes. The table names are used in queries, deletes and sync entries.
 * Every member is static, so callers read them as Constant.X without an instance.
 */
using UnityEngine;

public class Constant
{
    /// <summary>
    /// 合成目标Code
    /// </summary>
    public enum moduleDbStatus
    {
        /// <summary>
        /// update is 0, so a moduleDbStatus field left at its default reads as update.
        /// </summary>
        update = 0,//修改
        insert = 1//添加
    }


    /// <summary>
    /// achieve_unlock, playerMinLevelChallenge and defultLansqWeapon have no initializer, and the
    /// class has no static constructor, so they stay 0.
    /// </summary>
    public static readonly int achieve_unlock;//成就解锁
    public static readonly int playerMinLevelChallenge;//玩家挑战模式满级
    public static readonly int defultLansqWeapon;//默认军士武器ID
    /// <summary>
    /// Const values are copied into calling code at compile time. The static readonly fields below
    /// are read at run time instead.
    /// </summary>
    public const int masterWeapon = 1;//主武器
    public const int skillWeapon = 12;//技能武器类型
    public const int lansquenet = 2;//军士
    public const int consumeType = 3;//道具
    /// <summary>
    /// propAwardType and random_weapon_from_lootItem both equal 22, so a test on the value alone
    /// cannot tell them apart.
    /// </summary>
    public const int propAwardType = 22;//道具类型
    public const int propStarType = 23;//道具星级类型

    //魔盒存储KEY
    public const string lotteryTimes = "lotteryTimes";
    /// <summary>
    /// Each key's text equals its field name. Changing the text changes the key under which stored
    /// values are looked up, and values saved under the old text are no longer found.
    /// </summary>
    public const string finishEvaluate = "finishEvaluate";
    public const string nextDayGift = "nextDayGift";
    public const int playerTotalPay = 1001;

    /// <summary>
    /// 玩家表名
    /// </summary>
    public static readonly string tbl_player_weapon = "player_weapon";
    /// <summary>
    /// These strings are real table names. DAO queries, the delete statements in CloudSaveService
    /// and the tbl field of sync and upload entries all use them, so changing a value changes every
    /// one of those together.
    /// </summary>
    public static readonly string tbl_player = "player";
    public static readonly string tbl_player_money = "player_money";

    public static readonly string tbl_player_challenge = "player_challenge";
    public static readonly string tbl_player_consumable = "player_consumable";
    public static readonly string tbl_player_decoration = "player_decoration";
    public static readonly string tbl_player_main_task = "player_main_task";
    public static readonly string tbl_player_achivement = "player_achivement";

    public static readonly string tbl_player_force = "player_force";
    public static readonly string tbl_player_skill = "player_skill";
    public static readonly string tbl_player_friend = "player_friend";
    public static readonly string tbl_player_lansq = "player_lansq";

    public static readonly string tbl_player_lansq_force = "player_lansq_force";
    public static readonly string tbl_player_team = "player_team";

    public static readonly string tbl_player_module_status = "player_module_status";
    public static readonly string tbl_user = "user";
    public static readonly string tbl_player_fragment = "player_fragment";

    public static readonly string tbl_player_material = "player_material";
    /// <summary>
    /// Some field names differ from their values: tbl_stage_level is "player_stage_level" and
    /// tbl_gve_level is "player_gve_stage". Code must refer to the field, not a guess from the
    /// table name.
    /// </summary>
    public static readonly string tbl_stage_level = "player_stage_level";
    public static readonly string tbl_gve_level = "player_gve_stage";
    public static readonly string tbl_multiple_level = "player_multiple_stage";
    public static readonly string tbl_player_pvp_rank = "player_pvp_rank";

    public static readonly int goldFactor = 2;

    /// <summary>
    /// 玩家日常任务表
    /// </summary>
    public static readonly string tbl_player_daily_task = "player_daily_task";
    public static readonly string tbl_player_purchaseLimit_record = "player_puchase_limit_record";
    /// <summary>
    /// 武器随机包炸开
    /// </summary>
    public static readonly int random_widget = 20;
    /// <summary>
    /// 配件随机包炸开
    /// </summary>
    public static readonly int random_equipment = 21;
    /// <summary>
    /// 道具包money赋值
    /// </summary>
    public static readonly int random_weapon_from_lootItem = 22;

    /// <summary>
    /// 模块关卡
    /// </summary>
    public static readonly int levelMoudle = 2;
    public static readonly int decoration = 8;

    /// <summary>
    /// 成就type
    /// </summary>
    public static readonly int achieve_bless = 4;// 祝福军徽章
    /// <summary>
    /// Achievement type codes are neither in order nor contiguous; 3, 5 and 12 are not used here.
    /// </summary>
    public static readonly int achieve_weapon_collect_num = 2;// 收集武器个数
    public static readonly int achieve_challenge_score = 6;// 挑战模式最高积分
    public static readonly int achieve_actor_level = 7;// 玩家等级
    public static readonly int achieve_lans_level = 8;// 部队成就
    public static readonly int achieve_weapon_level = 9;// 武器成就

    public static readonly int achieve_to_challenge_level = 10;// 以当前最高挑战解锁关卡数
    public static readonly int achieve_to_pve_level = 11;// 以当前 PVE 模式最高挑战解锁关卡数
    public static readonly int achieve_headshot = 13;// 击杀敌人头颅的次数
    public static readonly int achieve_kill_enemy = 14;// 累积击杀敌人数量
    public static readonly int achieve_collect_decoration = 15;// 收集场景装饰
    public static readonly int achieve_view_ads = 16;// 观看广告次数
    /// <summary>
    /// These status values overlap numerically with the type codes above; for example,
    /// achieve_finish and achieve_weapon_collect_num are both 2.
    /// </summary>
    public static readonly int achieve_proceed = 1;//进行中
    public static readonly int achieve_finish = 2;//完成
    public static readonly int achieve_award = 3;//获取奖励

    public static readonly string addGold = "addGold";
    public static readonly string addDiamond = "addDiamond";
    public static readonly string addEp = "addEp";

    /// <summary>
    /// json 类型
    /// </summary>
    public static readonly int storeType = 1;//商城类型
    public static readonly int awardTye = 7;//领取奖励类型
    public static readonly int Atm = 305;//ATM宣传位奖励100钻石

    /// <summary>
    /// 定时器类型
    /// </summary>
    public static readonly int DailyTaskModTimeID = 601;
    public static readonly int OnlineRewardTimeID = 602;
    public static readonly int TaskPageRandomTimeID = 603;
    public static readonly int InsertTimeID = 604;
    public static readonly int MainPageLimitTimeID = 605;
    public static readonly int NextDayGift = 606;
    /// <summary>
    /// 定时器兵刃商城暂开启
    /// </summary>
    public static readonly int OnlineReward = 801;
    public static readonly int DialTimes = 901;
    public static readonly int DialCd = 902;
    /// <summary>
    ///Play位置
    /// </summary>
    public static readonly int Advertisement = 310;
    public static readonly int CoinPackback = 8003;
    /// <summary>
    /// Treasure equals NextDayGift (606), so a lookup by value cannot separate them.
    /// </summary>
    public static readonly int Treasure = 606;
    public static readonly int IsConsumer = 607;

    /// <summary>
    /// 资源加载路径
    /// </summary>
    public static readonly string Bot = "ABPath/Characters/Prefabs/Bots/";
    /// <summary>
    /// Each prefix ends in '/', so callers append a bare asset name. For example, UIPagesPath +
    /// "Main" gives "ABPath/Prefabs/UI/Pages/Main".
    /// </summary>
    public static readonly string UIPagesPath = "ABPath/Prefabs/UI/Pages/";
    public static readonly string UIWidgetsPath = "ABPath/Prefabs/UI/Widgets/";
    public static readonly string UIPopPagesPath = "ABPath/Prefabs/UI/PopPages/";
    public static readonly string StagePath = "ABPath/Stage/";

    //武器部件各种路径
    public static readonly string Path_Weapon = "weapon/";
    /// <summary>
    /// Path_Weapon and Path_AI are short relative prefixes without the ABPath root used by the
    /// paths above.
    /// </summary>
    public static readonly string Path_AI = "ai/";
    public static readonly string UIGunPreViewPartPath = "PVE/GunsPreview/";
    /// <summary>
    /// 观看广告可删除视频的数量
    /// </summary>
    public const int deleteVideoNeeded = 600;

    public const string aboutUsWeChat = "Studio-Official";
    public const string aboutUsPhone = "0000-00000000";
    public const string aboutUsEmail = "support@studio.example";
}
