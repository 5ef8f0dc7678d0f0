/*
 * Holds client-wide settings: the current game mode, the tutorial phase and the aim sensitivity.
 * Sensitivity is saved in PlayerPrefs under a key built from the logged-in player's server id, so
 * Init can only run once UserRoleManager has a userRoleInfo. The tutorial phase lives in a static
 * field behind a guarded property. RefreshTutorialPhaseAtLevelEnd moves the phase on from the
 * server's module status record of type 300, and writes the new step through module_state before
 * it changes the local value.
 */
using System.Collections.Generic;
using FrameWork;
using Outset;
using UnityEngine;

public class GlobalMiscData
{
    /// <summary>
    /// 武器属性
    /// </summary>
    public enum WeaponAttribute
    {
        NONE =0,
        FIRE = 1,
        ICE = 2,
        Lightning = 3
    }
    /// <summary>
    /// 游戏场景状态
    /// </summary>
    public enum GameMode
    {
        /// <summary>
        /// Members take implicit values from 0 upward in declaration order, so inserting one shifts
        /// the numbers of every member after it.
        /// </summary>
        NONE,
        PVP,
        Challenge,
        SinglePVE,
        TeamPVE,
        Tutorial,
        SingleTeamPVE,
        RewardMode,
        BlackList,
        TargetRange,
        MultipleHit,
        FinalMode,
    }

    /// <summary>
    /// Starts at End, so the tutorial counts as finished until something assigns a phase.
    /// </summary>
    private static TutorialPhase _tutorialPahse = TutorialPhase.End;
    public static TutorialPhase TutorialPhase
    {
        get
        {
            // With no role loaded there is no player to run a tutorial for, so the phase reads as
            // End whatever is stored.
            if (null == Singleton<UserRoleManager>.Instance || null == Singleton<UserRoleManager>.Instance.userRoleInfo)
                return TutorialPhase.End;
            TutorialPhase result = _tutorialPahse;
            // Relies on the enum order: any stored value outside TutorialEntrance..End, such as an
            // out-of-range number cast in, is reported as End.
            if (result >= TutorialPhase.TutorialEntrance && result <= TutorialPhase.End)
                return result;
            else
                return TutorialPhase.End;
        }
        set
        {
            _tutorialPahse = value;
        }
    }
    private static GlobalMiscData _instance = null;
    private float _sensitivity = 0.75f;
    /// <summary>
    /// Public and compared directly by isChallengeGame and isPVPGame; it stays NONE until some
    /// caller assigns a mode.
    /// </summary>
    public GameMode _gameMode = GameMode.NONE;

    public float Sensitivity
    {
        get { return _sensitivity; }
        set
        {
            _sensitivity = value;
            // Logs the raw value before clamping, so a zero or negative input still shows up in
            // the error log.
            if (_sensitivity <= 0.01)
                Log.E("the input's value is {0}", _sensitivity);
            // Keeps the value within 0.01 to 0.1; for example 0.75 becomes 0.1 and 0 becomes 0.01,
            // and the clamped value is the one saved.
            _sensitivity = Mathf.Clamp(_sensitivity, 0.01f, 0.1f);
            Log.D("the input's value is {0}~~~~~~~~~~~~~~~~", _sensitivity);
            // Skips saving when no role is loaded, because the key needs the player's id; the
            // clamped value still applies in memory.
            if (null != Singleton<UserRoleManager>.Instance.userRoleInfo)
            {
                PlayerPrefs.SetFloat($"Sensitivity{Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id}", _sensitivity);
            }
        }
    }

    public static GlobalMiscData Instance
    {
        get
        {
            if (_instance == null)
                _instance = new GlobalMiscData();
            return _instance;
        }
    }

    /// <summary>
    /// Reads userRoleInfo.srvData.id without a check, so the user role must be loaded before this
    /// runs.
    /// </summary>
    public void Init()
    {
        string key = $"Sensitivity{Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id}";
        if (PlayerPrefs.HasKey(key))
        {
            // A stored 0 counts as no saved setting, so the configured default replaces it.
            if (PlayerPrefs.GetFloat(key) == 0)
            {
                // Assigning through the property clamps the default and writes it back under the
                // same key.
                Sensitivity = Singleton<StaticValueManager>.Instance.GetStaticValue(StaticType.DefualtSensitivity);
            }
            else
            {
                Sensitivity = PlayerPrefs.GetFloat(key);
            }
        }
        else
        {
            Sensitivity = Singleton<StaticValueManager>.Instance.GetStaticValue(StaticType.DefualtSensitivity);
        }
    }

    /// <summary>
    /// 判断是否是挑战模式
    /// </summary>
    /// <returns></returns>
    public bool isChallengeGame()
    {
        return _gameMode == GameMode.Challenge;
    }

    /// <summary>
    /// 判断是否是pvp游戏
    /// </summary>
    /// <returns></returns>
    public bool isPVPGame()
    {
        return _gameMode == GameMode.PVP;
    }


    /// <summary>
    /// 每次关卡结束刷新新手引导状态，因为
    /// 本地有缓存状态的原因，每次等级服战斗给奖励都会有一瞬间的卡顿
    /// </summary>
    /// <param name="succcss"></param>
    public void RefreshTutorialPhaseAtLevelEnd(System.Action succcss = null)
    {
        // Once the tutorial is finished nothing is sent and the callback is not invoked.
        if(TutorialPhase==TutorialPhase.End)
        {
            return;
        }
        PlayerModuleStatus pms = Singleton<UserRoleManager>.Instance.GetPlayerModuleStatus(300); //新手引导任务
        if(null!= pms && pms.int3==1)
        {
            // Sends the next step, int1 + 1, with the other slots zeroed; for example int1 = 3
            // sends Int_1 "4".
            System.Collections.Generic.Dictionary<string, string> e = new System.Collections.Generic.Dictionary<string, string>();
            e.Add("pid", Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
            e.Add("type", "300");
            e.Add("Int_1", (pms.int1 + 1).ToString());
            e.Add("Int_2", "0");
            e.Add("Int_3", "0");
            e.Add("Int_4", "0");
            e.Add("Int_5", "0");
            e.Add("Int_6", "0");
            // The phase and the callback change only inside the response handler, so they follow
            // the server write.
            module_state.Instance.UpdateModule_State(e, (LitJson.JsonData date) => {
                TutorialPhase = (TutorialPhase)(pms.int1 + 1);
                if (null != succcss)
                    succcss();
                }, null, null
            );
        }
        else if(null == pms)//如果现在服务器没有这条数据 则他必定是新人
        {
            // With no record on the server, a new one is created that starts at step 2.
            Dictionary<string, string> data = new Dictionary<string, string>();
            data.Add("pid", Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
            data.Add("type", "300");  //新手引导代码
            data.Add("Int_1", "2");
            data.Add("Int_2", "0");
            data.Add("Int_3", "0");
            data.Add("Int_4", "0");
            data.Add("Int_5", "0");
            data.Add("Int_6", "0");
            module_state.Instance.UpdateModule_State(data, (LitJson.JsonData date) => {
                TutorialPhase = TutorialPhase.TutorialEquipWeapon;
                if (null != succcss)
                    succcss();
                }, null, null
            );
        }
        else
        {
            // The record exists but int3 is not 1: the stored step is adopted as it is, and the
            // callback runs at once with no server call.
            TutorialPhase = (TutorialPhase)pms.int1;
            if (null != succcss)
                succcss();
        }
    }
}
