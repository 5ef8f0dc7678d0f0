/// <summary>
/// Holds request path strings for server calls, one public static field each, and every value
/// starts with a slash. The existing comments give most paths' purposes, but PlayerN7Sign and
/// AchiveAward have none. The fields are neither const nor readonly, so any code can reassign a
/// path at runtime.
/// </summary>
public class UIURLDefs {
    public static string PlayerSelect = "/player/select";
    public static string WeaponLock = "/weapon/lock";
    public static string PlayerSkin = "/player/skin";
    public static string StageStart = "/stage/start";
    public static string GetNetTime = "/ServerTime";

    // 使用物品url
    public static string UseItem = "/useItem";

    // 出售物品url
    public static string SellItem = "/item/sell";

    // 获取商店列表url
    public static string ShopList = "/shop/list";

    // 每日刷新
    public static string DailyRefresh = "/shop/refresh";

    // 装备培养
    public static string EquipUpgrade = "/equip/upgrade";

    // 蓝钻装备培养
    public static string EquipUpgradeLansq = "/lansq/equip/upgrade";

    // 充值验证
    public static string RechargeVerify = "/recharge/verify";

    //重置HOLD轮
    public static string StageReset = "/stage/reset";

    //领取主线奖励
    public static string MainAward = "/task/main/award";

    //每日签到
    public static string DailySign = "/player/sign";

    //补签
    public static string DailyResig = "/player/resig";

    //累积签到
    public static string DailySignAcc = "/player/sign/acc";

    public static string PlayerN7Sign = "/player/n7sign";

    public static string AchiveAward = "/achive/award";
    
}
