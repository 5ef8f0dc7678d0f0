/*
 * Holds static names for UI audio resources, grouped by screen or feature. UIAudioManager adds a
 * base path to a name and loads it with Resources.Load, so each value is a resource path without a
 * file extension. The fields are static and not read-only, so they can be changed at run time.
 * Several fields share a value, and the manager compares keys by string value.
 */
using UnityEngine;

public class UIAudioDefs
{
    public static string BasePath = "Audio/UIAudioRes/";
    /// <summary>
    /// UIAudioManager puts this path, not BasePath, in front of every key, so each clip named here
    /// must sit under Resources at UIBasePath plus its name.
    /// </summary>
    public static string UIBasePath = "Audio/UIAudioRes/NewUI/";


    // 背景音乐
    public static string Bg_Game = "UI_Music";
    /// <summary>
    /// Background keys go to PlayBgMusic. That method does nothing while the stored music setting
    /// is 0.
    /// </summary>
    public static string Fire_BG = "fire_BG";//开枪界面
    public static string Bg_MissionCompleted = "bgm_mission_win";
    public static string Bg_MissionFailed = "bgm_mission_lose";
    public static string Bg_BossKilled = "bgm_mission_completed";
    //UI

    // 各界面按钮音效
    public static string Btn_GameStart = "UI_Click_Gamestart";
    /// <summary>
    /// Has the same value as Btn_Normal. The manager compares strings, so this key also gets the
    /// cached normal-button clip.
    /// </summary>
    public static string Btn_Login = "UI_Btn";
    public static string Btn_Normal = "UI_Btn";
    public static string Btn_SelectLevel = "UI_Click_Selectlevel";
    public static string Btn_Switch = "UI_Click_Switch";
    
    // 战斗
    public static string Ef_Battle_Bless = "event_buff_Bomb";
    // 枪械
    public static string Ef_Decompose_Gun = "UI_Draw";
    public static string Ef_Buy_Gold = "UI_Get_Gold";
    public static string Ef_Obtain_Gun = "UI_Gun_Obtain";
    public static string Ef_Gun_LvUp_Progress = "UI_Gunup";
    public static string Ef_Gun_Part_LvUp = "UI_Gunupend";

    // PK匹配
    public static string Ef_PK_Match_Loading = "UI_Matching_Loading";
    public static string Ef_Match_10Sec = "UI_Matching_10sec";
    // 滚动数字
    public static string Ef_Num_Scroll = "UI_Num";
    public static string Ef_Num_Scroll_End = "UI_Numend";
    // 玩家
    public static string Ef_Player_LvUp = "UI_PlayerLevelUp";
    public static string Ef_Obtain_Props = "UI_Props_Obtain";
    // 排行
    public static string Ef_Rank_Up = "UI_Rank_Top";
    public static string Ef_Reaward = "UI_Reaward";
    // 任务
    public static string Ef_Task_Receive = "UI_Tasks_Receive";
    public static string Ef_Lock_Broken = "UI_unlock";

    // 配件 
    public static string Ef_Gun_StarUp = "UI_Weapon_Advanced";
    public static string Ef_Gun_LvUp = "UI_Weaponup";

    //关卡通关界面
    public static string Ef_Level_Win = "mission_completed_close";
    public static string Ef_Level_Win_Panel = "mission_completed_panel";
    
    //关卡失败界面
    public static string Ef_Level_Failed = "mission_failed_close";
    public static string Ef_Level_Failed_Panel = "mission_failed_panel";

    //关卡刷选界面
    public static string Ef_Skip_Level_1 = "UI_SkipLevels_bomb01";
    public static string Ef_Skip_Level_2 = "UI_SkipLevels_bomb02";
    public static string Ef_Skip_Level_3 = "UI_SkipLevels_bomb03";

    //LS的替换音乐
    public static string Ef_Widget_LvUp = "UI_FangJu_Lvlup";  // 升级房间 
    public static string huode_zuanshi = "UI_Get_Diamonds";  // 获得钻石
    public static string Ef_Buy_Aide_Suc = "UI_Buy_Mercenary";  // 购买雇佣兵
    public static string Ef_Buy_Weapon_Suc = "UI_Buy_Weapon";  // 购买成功
    public static string Ef_Got_DaoJu = "UI_NiuDan_DaoJu";  // 获得道具
    public static string Ef_Buy_TiLi = "UI_Buy_Spirit";  // 购买体力

    /// <summary>
    /// From here on, most field names match their values. Earlier fields often differ, so search
    /// for a clip by its value.
    /// </summary>
    public static string UI_Score_Num = "UI_Score_Num";//积分滚动
    public static string UI_Score_Numed = "UI_Score_Numed";//滚动结束
    public static string UI_Buy_Zhufu = "UI_Buy_Zhufu";//购买祝福

    public static string UI_WinPage_Star = "UI_WinPage_Star";//胜利界面创建枪弹壳
    public static string UI_LOGO = "LOGO";
    public static string UI_Click = "Click";
    public static string UI_Slide = "Slide";
    public static string UI_Popup = "Popup";
    public static string UI_Pay_success = "Pay_success";
    public static string UI_Weapon_Upgrade = "Weapon_Upgrade";
    public static string UI_Equip = "Equip";
    public static string UI_EXP_Increase = "EXP_Increase";
    public static string UI_Reward = "Reward";
    public static string UI_Level_Up = "Level_Up";
    public static string UI_Click_Battle = "Click_Battle";
    public static string UI_Pullrod = "Pullrod";
    public static string UI_Aim_01 = "Aim_01";
    public static string UI_Aim_02 = "Aim_02";
    public static string UI_Getcoin = "Getcoin";
    public static string UI_GetGem = "GetGem";
}
