using System;
using System.Globalization;
using FrameWork;
using Outset;
using UnityEngine;

/// <summary>
/// Timed gift offers ("push gifts"): the offer on show (LibaoId) and its seconds (cdtimer), the
/// bought unlimited-energy period (IsMaxEp, promotion 8, lasting that promotion's countdown),
/// the free-VIP popup cooldown, and the current date (_dateTime, 1970-01-01 until the time is
/// known). Timed states are kept in PlayerPrefs so they outlive a restart.
/// </summary>
public class PushgitManager : Singleton<PushgitManager>
{
    private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0);
    private const string START_KEY = "PushgitStart_";
    private const string VIP_CD_KEY = "PushgitVipCD";
    private const string FIRST_LOGIN_KEY = "PushgitFirstLoginDay";
    private const int FIRST_LOGIN_GIFT = 1;

    public DateTime _dateTime = Epoch;
    public bool IsMaxEp;
    /// <summary>Seconds the running offer (or the unlimited-energy period) has lasted.</summary>
    public int cdtimer;
    public int LibaoId = -1;
    public bool IsHaveLibao;
    public bool IsLoseTreasure;
    public bool IsPushCoin;
    /// <summary>Wins since the stage was last started.</summary>
    public int winTime;

    private float _second;

    /// <summary>The free-VIP popup may show: its cooldown is over.</summary>
    public bool IsPopVip
    {
        get
        {
            return Seconds(_dateTime) >= PlayerPrefs.GetInt(VIP_CD_KEY, 0);
        }
    }

    /// <summary>Takes the current time from NetTimeService.</summary>
    public AsyncLoadProcess Init()
    {
        AsyncLoadProcess process = new AsyncLoadProcess();
        GameRoot.Instance.onUpdate += Update;
        NetTimeService.Instance.GetNetTime(time =>
        {
            _dateTime = DateTime.Parse(time, CultureInfo.InvariantCulture);
            process.SetComplete();
        }, code =>
        {
            process.SetComplete();
        });
        return process;
    }

    void Update()
    {
        if (_dateTime == Epoch)
        {
            return;
        }
        _dateTime = _dateTime.AddSeconds(Time.unscaledDeltaTime);
        if (!IsHaveLibao && !IsMaxEp)
        {
            return;
        }
        _second += Time.unscaledDeltaTime;
        while (_second >= 1f)
        {
            _second -= 1f;
            cdtimer++;
        }
        if (IsMaxEp && cdtimer >= Countdown((int)PushTimeking.MaxEp))
        {
            IsMaxEp = false;
            PlayerPrefs.DeleteKey(START_KEY + (int)PushTimeking.MaxEp);
        }
        else if (!IsMaxEp && IsHaveLibao && cdtimer >= Countdown(LibaoId))
        {
            IsHaveLibao = false;
            LibaoId = -1;
        }
    }

    /// <summary>Reads the timed states saved by Write.</summary>
    public void InitPushTime()
    {
        Refash();
    }

    /// <summary>
    /// Recomputes the unlimited-energy period from its saved start: still running gives IsMaxEp
    /// with cdtimer at its elapsed seconds; over, the record is dropped.
    /// </summary>
    public void Refash()
    {
        string key = START_KEY + (int)PushTimeking.MaxEp;
        if (!PlayerPrefs.HasKey(key) || _dateTime == Epoch)
        {
            return;
        }
        int elapsed = Seconds(_dateTime) - PlayerPrefs.GetInt(key);
        if (elapsed >= 0 && elapsed < Countdown((int)PushTimeking.MaxEp))
        {
            IsMaxEp = true;
            cdtimer = elapsed;
        }
        else
        {
            IsMaxEp = false;
            PlayerPrefs.DeleteKey(key);
        }
    }

    /// <summary>Saves that the timed push kind (a PushTimeking) began elapsed seconds ago.</summary>
    public void Write(int kind, int elapsed)
    {
        PlayerPrefs.SetInt(START_KEY + kind, Seconds(_dateTime) - elapsed);
    }

    /// <summary>Starts the countdown of the offer just shown.</summary>
    public void SetTime(int id)
    {
        LibaoId = id;
        IsHaveLibao = true;
        if (!IsMaxEp)
        {
            cdtimer = 0;
            _second = 0f;
        }
    }

    /// <summary>Restarts the running countdown.</summary>
    public void CleverCD()
    {
        cdtimer = 0;
        _second = 0f;
    }

    /// <summary>Shows the running offer again (the gift button).</summary>
    public void PopCalcLibao()
    {
        if (LibaoId != -1)
        {
            Singleton<PageManager>.Instance.PopPage("PackagePopPage", LibaoId);
        }
    }

    /// <summary>
    /// The first main-page visit of a day, past the main-page tutorial, shows the first-login gift
    /// when no offer runs.
    /// </summary>
    public void FirstLogin()
    {
        if (_dateTime == Epoch || IsHaveLibao || GlobalMiscData.TutorialPhase <= MiscType.GameMainPage)
        {
            return;
        }
        int today = _dateTime.Year * 1000 + _dateTime.DayOfYear;
        if (PlayerPrefs.GetInt(FIRST_LOGIN_KEY, 0) == today || DAO<promotion>.GetById(FIRST_LOGIN_GIFT) == null)
        {
            return;
        }
        PlayerPrefs.SetInt(FIRST_LOGIN_KEY, today);
        Singleton<PageManager>.Instance.PopPage("PackagePopPage", FIRST_LOGIN_GIFT);
        SetTime(FIRST_LOGIN_GIFT);
    }

    /// <summary>Out of energy: the energy page offers a refill.</summary>
    public void NoHaveEp()
    {
        Singleton<PageManager>.Instance.PopPage("PopTiliPage");
    }

    public void SetVipTimeCD(int seconds)
    {
        PlayerPrefs.SetInt(VIP_CD_KEY, Seconds(_dateTime) + seconds);
    }

    // The triggers below name no offer in the game's data, so they push nothing: a false answer
    // lets the caller go on with its own popup.

    /// <summary>Firepower short of the stage by code steps.</summary>
    public bool EnterBattle(int code)
    {
        return false;
    }

    /// <summary>Gold short of a part upgrade when leaving the part page.</summary>
    public bool OnQuitpartUpGradeMoney(int money)
    {
        return false;
    }

    /// <summary>Diamonds short of a part upgrade when leaving the part page.</summary>
    public bool OnQuitpartUpGradeDimond(int diamond)
    {
        return false;
    }

    public void OnEnterWeaponSystemPage(float power)
    {
    }

    public void EnterPropPage()
    {
    }

    /// <summary>Back from the weapon page after gems fell short (IsPushCoin); the flag is used up.</summary>
    public void CoinPackback()
    {
        IsPushCoin = false;
    }

    /// <summary>Back in the armory after a lost stage (IsLoseTreasure); the flag is used up.</summary>
    public void TreasurePackback()
    {
        IsLoseTreasure = false;
    }

    private static int Countdown(int promotionId)
    {
        promotion pt = DAO<promotion>.GetById(promotionId);
        return pt != null ? pt.countdown : 0;
    }

    private static int Seconds(DateTime time)
    {
        return (int)(time - Epoch).TotalSeconds;
    }
}
