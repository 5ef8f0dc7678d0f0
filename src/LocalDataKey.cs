/// <summary>
/// 本地数据存储的键值
/// </summary>
public class LocalDataKey
{
    // 是否进入了cg动画僧界面
    public static string EnterCgMoviePlay = "LDK_EnterCgMoviePlay";

    // 用户游戏版本号
    public static string GameVersion = "LDK_GameVersion";

    //用户账号类型
    public static string AccountType = "LDK_AccountType";

    //账号token
    public static string AccountToken = "LDK_AccountToken";

    //Facebook token
    public static string FaceBookToken = "LDK_FaceBookToken";

    //Facebook token状态 true or false
    public static string FaceBookTokenState = "LDK_FaceBookTokenState";

    /// <summary>
    /// 关卡索引
    /// </summary>
    public static string ChapterIndexSelected = "LDK_ChapterIndexSelected";

    /// <summary>
    /// 关卡章节类型
    /// </summary>
    public static string ChapterTypeSelected = "LDK_ChapterTypeSelected";

    /// <summary>
    /// 关卡索引ID
    /// </summary>
    public static string LevelIndexSelected = "LDK_LevelIndexSelected";

    /// <summary>
    /// 关卡类型
    /// </summary>
    public static string LevelTypeSelected = "LDK_LevelTypeSelected";



    /// <summary>
    /// 关卡准备界面最后使用的物品1
    /// </summary>
    public static string BattlePrepareGood_1 = "LDK_BattlePrepareGood_1";

    /// <summary>
    /// 关卡准备界面最后使用的物品2
    /// </summary>
    public static string BattlePrepareGood_2 = "LDK_BattlePrepareGood_2";

    /// <summary>
    /// 关卡准备界面最后使用的物品3
    /// </summary>
    public static string BattlePrepareGood_3 = "LDK_BattlePrepareGood_3";

    /// <summary>
    /// 复活界面的钻石价格状态
    /// </summary>
    public static string CoopPrepareRevivalX1State = "CoopPrepareRevivalX1State";

    /// <summary>
    /// 用户时间，用于判断是否重置每日活动
    /// </summary>
    public static string UserTimeZone = "UserTimeZone";

    /// <summary>
    /// 记录了玩家最后签到的日期
    /// </summary>
    public static string UserWeaponTimeZone = "UserWeaponTimeZone";

    /// <summary>
    /// 章节剧情
    /// </summary>
    public static string ChapterStoryShowPre = "LDK_ChapterStoryShowPre_";

    /// <summary>
    /// 前往新章节自动签名
    /// </summary>
    public static string StoryAutoNewChapterSignPre = "LDK_StoryAutoNewChapterSignPre_";

    /// <summary>
    /// 首次完成章节挑战
    /// </summary>
    public static string IsFirstChallengeCompleted = "LDK_IsFirstChallengeCompleted";

    /// <summary>
    /// 第一次点击生存模式按钮
    /// </summary>
    public static string FirstSurvivalBtnClicked = "LDK_FirstSurvivalBtnClicked";

    /// <summary>
    /// 第一次点击pvp按钮
    /// </summary>
    public static string FirstPvPBtnClicked = "LDK_FirstPvPBtnClicked";

    /// <summary>
    /// 记录当日第一次打开日活动界面
    /// </summary>
    public static string ActivityBtnClickedDay = "ActivityBtnClickedDay";

    /// <summary>
    /// 音乐开关
    /// </summary>
    public static string SettingMusicKey = "SettingMusicKey";

    /// <summary>
    /// 音效开关
    /// </summary>
    public static string SettingSoundKey = "SettingSoundKey";

    /// <summary>
    /// 用户使用的app版本号，用于检测强制更新
    /// </summary>
    public static string KEY_AppVersion = "KEY_AppVersion";
}
