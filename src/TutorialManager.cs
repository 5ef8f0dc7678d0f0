/*
 * Owns the single active tutorial phase: it picks the phase class from
 * GlobalMiscData.TutorialPhase, starts it with the resume step, forwards Update and destroys it
 * along with the manager. Progress is stored through module_state as type 300, with the phase
 * number in Int_1 and the step in Int_2, and InitTutorial reads the same record back. Phases reach
 * the manager through the static UIInstance, which Awake sets and OnDestroy clears.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    public int step;

    private AudioSource _audioSource;

    private TutorialPhaseBase _phase;

    private static TutorialManager _instance;

    public TutorialPhase tutorialPhase;

    /// <summary>
    /// Falls back to the AudioSource on this object when none has been set.
    /// </summary>
    public AudioSource tutorialAudioSource
    {
        get
        {
            if (this._audioSource == null)
            {
                this._audioSource = base.GetComponent<AudioSource>();
            }
            return this._audioSource;
        }
        set
        {
            this._audioSource = value;
        }
    }

    /// <summary>
    /// Returns true only when it creates the manager, and false when the phase is End or an object
    /// named TutorialManager already exists; AddComponent runs Awake at once, which also sets
    /// _instance.
    /// </summary>
    public static bool CreateUITutorial()
    {
        if (GlobalMiscData.TutorialPhase == TutorialPhase.End)
        {
            return false;
        }
        GameObject gameObject = GameObject.Find("TutorialManager");
        if (gameObject == null)
        {
            gameObject = new GameObject("TutorialManager");
            TutorialManager._instance = gameObject.AddComponent<TutorialManager>();
            TutorialManager._instance._audioSource = gameObject.AddComponent<AudioSource>();
            return true;
        }
        return false;
    }

    public static TutorialManager UIInstance
    {
        get
        {
            return TutorialManager._instance;
        }
    }

    private void Awake()
    {
        TutorialManager._instance = this;
    }

    public TutorialPhaseBase Phases
    {
        get
        {
            return this._phase;
        }
        set
        {
            this._phase = value;
        }
    }

    public void Start()
    {
        this.InitTutorial();
    }

    public void InitTutorial()
    {
        PlayerModuleStatus playerModuleStatus = FrameWork.Singleton<UserRoleManager>.Instance.GetPlayerModuleStatus(300);
        // Resumes from the saved step only if the saved phase matches the current one; for
        // example, a record for TutorialEquipWeapon with Int_2 of 3 gives step 3 only while the
        // global phase is still TutorialEquipWeapon, and otherwise step is 0.
        if (playerModuleStatus != null && playerModuleStatus.int1 == (int)GlobalMiscData.TutorialPhase)
        {
            this.step = playerModuleStatus.int2;
        }
        else
        {
            this.step = 0;
        }
        // No prefab is loaded here; the phases shown here load their own overlay, and null is
        // passed through.
        GameObject prefab = null;
        this._phase = null;
        // Phases without a case, including End, leave _phase null, so Update and OnDestroy skip
        // it.
        switch (GlobalMiscData.TutorialPhase)
        {
            case TutorialPhase.TutorialBattle:
                this._phase = new TutorialBattle();
                break;
            case TutorialPhase.TutorialUpgradeWeaponPart:
                this._phase = new TutorialUpgradeWeaponPart();
                break;
            case TutorialPhase.TutorialEquipWeapon:
                this._phase = new TutorialEquipWeapon();
                break;
            case TutorialPhase.TutorialShoot:
                this._phase = new TutorialShoot();
                break;
            case TutorialPhase.TutorialHeartbeat:
                this._phase = new TutorialHeartbeat();
                break;
            case TutorialPhase.TutorialSkill:
                this._phase = new TutorialSkill();
                break;
            case TutorialPhase.TutorialSkillSecond:
                this._phase = new TutorialSkillSecond();
                break;
            case TutorialPhase.TutorialSkillThird:
                this._phase = new TutorialSkillThird();
                break;
            case TutorialPhase.TutorialReMode:
                this._phase = new TutorialReMode();
                break;
            case TutorialPhase.TutorialBlackListMode:
                this._phase = new TutorialBlackListMode();
                break;
            case TutorialPhase.TutorialBodyArmor:
                this._phase = new TutorialBodyArmor();
                break;
            case TutorialPhase.TutorialBulletFull:
                this._phase = new TutorialBulletFull();
                break;
            case TutorialPhase.TutorialBulletFullSc:
                this._phase = new TutorialBulletFullSc();
                break;
            case TutorialPhase.TutorialBulletFull3rd:
                this._phase = new TutorialBulletFull3rd();
                break;
            case TutorialPhase.TutorialBulletWind:
                this._phase = new TutorialBulletWind();
                break;
            case TutorialPhase.TutorialBulletWindSc:
                this._phase = new TutorialBulletWindSc();
                break;
            case TutorialPhase.TutorialBulletWind3rd:
                this._phase = new TutorialBulletWind3rd();
                break;
        }
        if (this._phase != null)
        {
            this._phase.Start(prefab, this);
        }
    }

    private void Update()
    {
        if (this._phase != null)
        {
            this._phase.Update();
        }
    }

    private void OnDestroy()
    {
        // The phase's OnDestroy runs before the static instance is cleared, so it can still reach
        // UIInstance.
        if (this._phase != null)
        {
            this._phase.OnDestroy();
            this._phase = null;
        }
        TutorialManager._instance = null;
    }

    /// <summary>
    /// The pid is the player's server-side id, isEnd only chooses 1 or 0 for Int_3, and Int_4 to
    /// Int_6 are always 0. The reply callback is empty, so the result of the update is not used
    /// here.
    /// </summary>
    public void TutorialSave(TutorialPhase tutorialPhase, int step, bool isEnd)
    {
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        dictionary.Add("pid", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
        dictionary.Add("type", "300");
        dictionary.Add("Int_1", ((int)tutorialPhase).ToString());
        dictionary.Add("Int_2", step.ToString());
        if (isEnd)
        {
            dictionary.Add("Int_3", "1");
        }
        else
        {
            dictionary.Add("Int_3", "0");
        }
        dictionary.Add("Int_4", "0");
        dictionary.Add("Int_5", "0");
        dictionary.Add("Int_6", "0");
        module_state.Instance.UpdateModule_State(dictionary, delegate (JsonData date)
        {
        }, null, null);
    }
}
