/*
 * Holds the string keys for UI events, one public static field per event, grouped by the prefix in
 * each name. AchievementPopPage passes UI_DAW_AchiveAward_Close to both EventDispatcher.RegEvent
 * and UnRegEvent, so one field supplies the same key on both sides. Most values repeat the field
 * name exactly; the ones that differ are noted at their fields. The fields are static but neither
 * const nor readonly, so any code can reassign one at runtime, and every later use then sees the
 * new key.
 */
using UnityEngine;
using FrameWork;

public class UIEventKeyDef {
    /// <summary>
    /// The @ prefix makes no difference to these values, since none of them contain backslashes or
    /// quotes.
    /// </summary>
    public static string UI_EnterPage_EnterGame=@"UI_EnterPage_EnterGame";
    
    /// <summary>
    /// The value keeps Mian exactly as written; a literal spelled any other way would be a
    /// different key.
    /// </summary>
    public static string UI_GameMianPage_RefreshUI=@"UI_GameMianPage_RefreshUI";
    
    public static string UI_Chat_Move=@"UI_Chat_Move";
    
    public static string UI_Chapter_Change=@"UI_Chapter_Change";
    
    public static string UI_BossLevel_Change=@"UI_BossLevel_Change";
    
    public static string UI_OSSLP_ChapterChangeAniCompleted=@"UI_OSSLP_ChapterChangeAniCompleted";
    
    public static string UI_ChangeWeapon_info=@"UI_ChangeWeapon_info";
    
    public static string UI_CWE_WeaponSelected=@"UI_CWE_WeaponSelected";
    
    public static string UI_CWE_SubWeaponSelected=@"UI_CWE_SubWeaponSelected";
    
    public static string UI_CWE_ChangeSecondWeapon=@"UI_CWE_ChangeSecondWeapon";
    
    public static string UI_EP_ChangeTime=@"UI_EP_ChangeTime";
    
    public static string UI_EP_NormalLoginSucc=@"UI_EP_NormalLoginSucc";
    
    public static string UI_EP_ServerSelected=@"UI_EP_ServerSelected";
    
    public static string UI_EP_VallalorLogin=@"UI_EP_VallalorLogin";
    
    /// <summary>
    /// Unlike most of its neighbours this key has no UI_ prefix, and its value matches the field
    /// name.
    /// </summary>
    public static string SurvivalModePage_EnterBatter=@"SurvivalModePage_EnterBatter";
    
    public static string UI_SLP_ChapterChanging=@"UI_SLP_ChapterChanging";
    
    public static string UI_SLP_ChapterChangeAniCompleted=@"UI_SLP_ChapterChangeAniCompleted";
    
    public static string UI_SLP_ChapterChanged=@"UI_SLP_ChapterChanged";
    
    public static string UI_SLP_LevelSelected=@"UI_SLP_LevelSelected";
    
    public static string UI_SLP_ChapterTypeChanged=@"UI_SLP_ChapterTypeChanged";
    
    public static string UI_SPPP_SellSuccess=@"UI_SPPP_SellSuccess";
    
    public static string UI_CEPP_ExchangeWeaponSelected=@"UI_CEPP_ExchangeWeaponSelected";
    
    public static string UI_CEPP_ComponentTypeChanged=@"UI_CEPP_ComponentTypeChanged";
    
    public static string UI_CEPP_ExchangeWeaponCompleted=@"UI_CEPP_ExchangeWeaponCompleted";
    
    public static string UI_WIS_ItemSelected=@"UI_WIS_ItemSelected";
    
    public static string UI_MRP_Refresh=@"UI_MRP_Refresh";
    
    public static string UI_SP_SubPageParamChanged=@"UI_SP_SubPageParamChanged";
    
    public static string UI_SP_FineWeapon_Buy_OneOrTen=@"UI_SP_FineWeapon_Buy_OneOrTen";
    
    public static string UI_SP_FineWeapon_Buy_OneOrTen_Succ=@"UI_SP_FineWeapon_Buy_OneOrTen_Succ";
    
    public static string UI_SP_StoreItemSoldOut=@"UI_SP_StoreItemSoldOut";
    
    public static string UI_SP_DailyGoodsEmpty=@"UI_SP_DailyGoodsEmpty";
    
    public static string UI_SP_DailyGoodsRefresh=@"UI_SP_DailyGoodsRefresh";
    
    public static string UI_SP_BuyGoods=@"UI_SP_BuyGoods";
    // 金币 银行 钻石
    public static string UI_MONEY_REFRESH=@"UI_Money_Refresh";
    // 直接使用物品
    public static string UI_Item_Click=@"UI_Item_Click";

    /// <summary>
    /// The value is UI_Daily_sign, which differs in case from the field name.
    /// </summary>
    public static string UI_DAILY_SIGN=@"UI_Daily_sign";

    /// <summary>
    /// The value is UI_Total_sign, cased like UI_Daily_sign rather than like the field name.
    /// </summary>
    public static string UI_TOTAL_SIGN=@"UI_Total_sign";

    /// <summary>
    /// The value is UI_Announce_Click, not the upper-case field name.
    /// </summary>
    public static string UI_ANNOUNCE_CLICK=@"UI_Announce_Click";

    public static string UI_MP_PopPage_Close=@"UI_MP_PopPage_Close";

    public static string UI_SGWPP_ShowWeaponEnd=@"UI_SGWPP_ShowWeaponEnd";

    public static string UI_Click_Back_Key=@"UI_Click_Back_Key";

    public static string UI_Show_nav_arrow=@"UI_Show_nav_arrow";

    /// <summary>
    /// Destory is part of the value as written; any code matching it must use this field or the
    /// same spelling.
    /// </summary>
    public static string UI_PopPage_Destory=@"UI_PopPage_Destory";

    public static string UI_DAW_AchiveAward=@"UI_DAW_AchiveAward";

    /// <summary>
    /// Closes the achievement popup: AchievementPopPage registers OnCloseBtnClick for this key in
    /// OnAwake and unregisters it in OnDestroy.
    /// </summary>
    public static string UI_DAW_AchiveAward_Close=@"UI_DAW_AchiveAward_Close";

    public static string UI_TMW_ClickBack=@"UI_TMW_ClickBack";

    public static string UI_WeaponSystem_OnWeaponbtnClick=@"UI_WeaponSystem_OnWeaponbtnClick";

    public static string UI_WeaponSystem_OnWeaponCellClick=@"UI_WeaponSystem_OnWeaponCellClick";

    public static string UI_WeaponPartInfoUpgrade=@"UI_WeaponPartInfoUpgrade";

    public static string UI_DailyTask_Red=@"UI_DailyTask_Red";

    public static string UI_Time_Show=@"UI_Time_Show";

    public static string UI_Time_Complete_Remove=@"UI_Time_Complete_Remove";

    public static string UI_Upgrade_Time_Show=@"UI_Upgrade_Time_Show";

    public static string UI_Upgrade_TimeComplete_Show=@"UI_Upgrade_TimeComplete_Show";

    public static string UI_Advertising_Time_Show=@"UI_Advertising_Time_Show";

    public static string UI_Setting_Login=@"UI_Setting_Login";

    /// <summary>
    /// This is the only value here without the @ prefix; the resulting string is the same as with
    /// it.
    /// </summary>
    public static string UI_DisplayWeapon_Refresh= "UI_DisplayWeapon_Refresh";

    public static string UI_DisplayWeapon_DeleteVideobtn=@"UI_DisplayWeapon_DeleteVideobtn";

    public static string UI_MissionPage_BuyGoldSuccess=@"UI_MissionPage_BuyGoldSuccess";

    /// <summary>
    /// Rrefresh is kept as written in the value, so the key only matches through this field or that
    /// exact spelling.
    /// </summary>
    public static string UI_MissionPage_RrefreshUI=@"UI_MissionPage_RrefreshUI";

    public static string UI_VIPCARD_SUCCESS=@"UI_VIPCARD_SUCCESS";

    public static string UI_Online_Time=@"UI_Online_Time";

    public static string UI_Refresh_StoreItemCell=@"UI_Refresh_StoreItemCell";

    /// <summary>
    /// Refreh is spelled the same in the field and the value.
    /// </summary>
    public static string UI_WinPage_ATM_Refreh=@"UI_WinPage_ATM_Refreh";

    public static string UI_BUY_WEAPON_SUCCESS=@"UI_BUY_WEAPON_SUCCESS";

    public static string UI_RefreshProp=@"UI_RefreshProp";

    /// <summary>
    /// This key has no UI_ prefix; its value is Change_Money.
    /// </summary>
    public static string Change_Money=@"Change_Money";

    /// <summary>
    /// Lock, UnLock, Lock_And_Down and the UiLock pair are separate strings, so a listener
    /// registered for one key receives none of the others.
    /// </summary>
    public static string UI_SurvivalModePage_Lock=@"UI_SurvivalModePage_Lock";
    public static string UI_SurvivalModePage_UnLock=@"UI_SurvivalModePage_UnLock";
    public static string UI_SurvivalModePage_Lock_And_Down=@"UI_SurvivalModePage_Lock_And_Down";
    public static string UI_SurvivalModePage_SetModeActive=@"UI_SurvivalModePage_SetModeActive";
    public static string UI_SurvivalModePage_MoDoubleLevelActive=@"UI_SurvivalModePage_MoDoubleLevelActive";
    public static string UI_SurvivalModePage_UiLock=@"UI_SurvivalModePage_UiLock";
    public static string UI_SurvivalModePage_UiUnLock=@"UI_SurvivalModePage_UiUnLock";
    public static string UI_SurvivalModePage_UiLockRefresh=@"UI_SurvivalModePage_UiLockRefresh";
    public static string UI_SurvivalModePage_DownloadWeapon=@"UI_SurvivalModePage_DownloadWeapon";

    public static string UI_SurvivalModePage_MoDoubleKill_CloseClick=@"UI_SurvivalModePage_MoDoubleKill_CloseClick";

    public static string UI_MSClicked_ClickChanged=@"UI_MSClicked_ClickChanged";
    public static string UI_SurvivalModePage_MoDoubleKillIsShow=@"UI_SurvivalModePage_MoDoubleKillIsShow";
    public static string UI_SurvivalModePage_ClickDoubleKillEvent=@"UI_SurvivalModePage_ClickDoubleKillEvent";
    /// <summary>
    /// Daliy is spelled the same in the field and the value, as is DaliyTaskModelIsShow further
    /// down.
    /// </summary>
    public static string UI_SurvivalModePage_ClickDaliyTaskEvent = @"UI_SurvivalModePage_ClickDaliyTaskEvent";

    public static string UI_SurvivalModePage_ClickRewardModelEvent=@"UI_SurvivalModePage_ClickRewardModelEvent";
    public static string UI_SurvivalModePage_RewardModeClose=@"UI_SurvivalModePage_RewardModeClose";
    public static string UI_SurvivalModePage_RewardModeIsShow=@"UI_SurvivalModePage_RewardModeIsShow";

    public static string UI_SurvivalModePage_ClickThreadEvent=@"UI_SurvivalModePage_ClickThreadEvent";
    public static string UI_SurvivalModePage_ClickBlackListEvent = @"UI_SurvivalModePage_ClickBlackListEvent";
    public static string UI_SurvivalModePage_OpenOrCloseEnable=@"UI_SurvivalModePage_OpenOrCloseEnable";
    public static string UI_SurvivalModePage_ZhuXianChanged=@"UI_SurvivalModePage_ZhuXianChanged";
    public static string UI_SurvivalModePage_BlackListClose=@"UI_SurvivalModePage_BlackListClose";
    public static string UI_SurvivalModePage_BlackListRefreshProgress=@"UI_SurvivalModePage_BlackListRefreshProgress";
    public static string UI_SurvivalModePage_BlackListIsShow = @"UI_SurvivalModePage_BlackListIsShow";

    public static string UI_SurvivalModePage_MasterMissionModeClose=@"UI_SurvivalModePage_MasterMissionModeClose";
    public static string UI_SurvivalModePage_MasterMissionModeOpen=@"UI_SurvivalModePage_MasterMissionModeOpen";
    public static string UI_SurvivalModePage_MasterMissionModeRefreshProgress=@"UI_SurvivalModePage_MasterMissionModeRefreshProgress";
    public static string UI_SurvivalModePage_MasterMissionModeIsShow=@"UI_SurvivalModePage_MasterMissionModeIsShow";

    public static string UI_SurvivalModePage_DaliyTaskModelIsShow = @"UI_SurvivalModePage_DaliyTaskModelIsShow";
   

    //PayResult
    public static string UI_PAY_Judge=@"UI_PAY_Judge";


}
