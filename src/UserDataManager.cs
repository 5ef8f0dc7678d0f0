/*
 * Runs the ordered client-side start-up of player data and recovers ep after the app returns from
 * the background. InitAllUserData first builds the storage caches synchronously, then asks
 * UserRoleManager to load the role. Only inside that completion does it start the modules that
 * depend on the loaded role. The caller's callback runs from the VIP init completion, right after
 * ep recovery is scheduled for the end of the frame. OnApplicationPause records when the app was
 * paused and, on resume, grants ep for the minutes spent away. UserInfo builds a small identity
 * record from JSON.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class UserDataManager : FrameWork.Singleton<UserDataManager>
{

    /// <summary>
    /// 客户端服务端是否初始化
    /// </summary>
    public bool isInit = false;

    /// <summary>
    /// 体力恢复时间
    /// </summary>
    private int _epChangeTime = 6;

    /// <summary>
    /// DateTime.MinValue means no background period is pending; a resume that finds it does
    /// nothing.
    /// </summary>
    private DateTime _lastEnterBgTime = DateTime.MinValue;

    private static Action<LitJson.JsonData> action;
    /// <summary>
    /// 初始化用户数据
    /// </summary>
    /// <param name="data"></param>
    public void InitAllUserData(LitJson.JsonData data, Action callback = null)
    {
        //创建多项存储Db
        FrameWork.Singleton<DBManager>.Instance.CreateMultipleStageDB();
        //初始化道具缓存数据
        FrameWork.Singleton<StorageManager>.Instance.InitPropsCache();
        //初始化武器数据
        FrameWork.Singleton<StorageManager>.Instance.InitWeaponData();
        //初始化所有武器数据
        FrameWork.Singleton<StorageManager>.Instance.InitAlllWeaponData();
        //初始化技能信息
        FrameWork.Singleton<StorageManager>.Instance.InitSkillData();
        //初始化玩家数据
        FrameWork.Singleton<UserRoleManager>.Instance.InitUserRoleData(() =>
        {
            // Runs only once InitUserRoleData has rebuilt the role after its server reply, so
            // everything below sees the loaded role.
            FrameWork.Singleton<UserRoleManager>.Instance.InitPlayerModuleStatus();
            FrameWork.Singleton<PushgitManager>.Instance.InitPushTime();        // 读取本地推送的数据
            FrameWork.Singleton<TimeManager>.Instance.InitTime();   // 初始化时间和获取网络时间

            FrameWork.Singleton<StorageManager>.Instance.InitConsumableData();      // 初始化本地玩家道具数据
            FrameWork.Singleton<StageManager>.Instance.InitStageResultData();       // 初始化玩家关卡进度信息
            FrameWork.Singleton<StageManager>.Instance.InitGveStageResultData();    // 初始化玩家关卡进度信息 - GVE
            GlobalMiscData.Instance.Init();
            FrameWork.Singleton<PushgitManager>.Instance.Refash();
            FrameWork.Singleton<ATMManager>.Instance.InitAtmData();
            FrameWork.Singleton<OnlineRewardManager>.Instance.InitOnlineReward();
            FrameWork.Singleton<StageManager>.Instance.InitChapterDown();
            FrameWork.Singleton<FrameWork.Commercialization.VipController>.Instance.InitVip(() =>
            {
                // The coroutine waits for the end of the frame, so the callback below runs before
                // InitEp is actually called.
                StartCoroutine(InitEp());
                if (callback != null)
                {
                    callback();
                }
            });
            // These three start as soon as InitVip is called and do not wait for its completion.
            FrameWork.Singleton<WeaponPartUpgradeManager>.Instance.InitUpgradeTime();
            FrameWork.Singleton<StoreManager>.Instance.RecoveryPurchese();
            FrameWork.Singleton<DialManager>.Instance.InitDialData();
        });
        //检测上次购买订单
        SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.CheckPay();
        // Set once the synchronous steps finish, before the asynchronous role and VIP loads have
        // completed.
        isInit = true;
    }
    IEnumerator InitEp()
    {
        yield return new WaitForEndOfFrame();
        FrameWork.Singleton<UserRoleManager>.Instance.InitEp(null);
    }

    private void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            _lastEnterBgTime = DateTime.Now;
            Debug.Log(string.Format("UserDataManager OnApplicationPause {0} time={1}", paused, _lastEnterBgTime));
        }
        else
        {
            Debug.Log(string.Format("UserDataManager OnApplicationPause {0} time={1}", paused, _lastEnterBgTime));
            if (_lastEnterBgTime == DateTime.MinValue)
            {
                return;
            }
            if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo != null)
            {
                TimeSpan recoveryTime = DateTime.Now - _lastEnterBgTime;
                // With _epChangeTime 6, 20 minutes away gives timeInt 20 and currentEp 3, while
                // less than 6 minutes gives 0 and returns below without granting anything.
                int timeInt = (int)recoveryTime.TotalMinutes;
                int currentEp = timeInt / _epChangeTime;
                var userRoleInfo = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo;
                if (currentEp < 1)
                {
                    return;
                }
                // Ep already at or above the max is left as is and nothing is sent; otherwise it
                // is raised and clamped, e.g. ep 28, max 30 and 3 gained gives 30.
                if (userRoleInfo.srvData.ep < userRoleInfo.GetMaxEp())
                {
                    userRoleInfo.srvData.ep += currentEp;
                    if (userRoleInfo.srvData.ep > userRoleInfo.GetMaxEp())
                    {
                        userRoleInfo.srvData.ep = userRoleInfo.GetMaxEp();
                    }
                    Dictionary<string, string> data = new Dictionary<string, string>();
                    // num here is the resulting ep total, not the amount added.
                    data.Add("num", userRoleInfo.srvData.ep.ToString());
                    data.Add("pid", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
                    AddAndSubEpService.Instance.AddAndSubEp(data, succ =>
                    {
                    }, null, null);
                }
            }
            _lastEnterBgTime = DateTime.MinValue;
        }
    }
}
/// <summary>
/// 用户本身信息
/// </summary>
public class UserInfo
{
    public int id;
    public string token;
    public string headIcon;

    public static UserInfo InitWithData(LitJson.JsonData data)
    {
        // The casts need data to hold an integer id and a string token; headIcon always starts
        // empty.
        return new UserInfo { id = (int)data["id"], token = (string)data["token"], headIcon = string.Empty };
    }
}
