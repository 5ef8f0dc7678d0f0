/*
 * Shows a countdown in a UI Text and updates it once per second. Reset and Init turn a start time
 * and a duration into whole remaining seconds. ResetWithRemainSec stores that as a TimeSpan and
 * draws it once. Update then adds up frame time, removes one second each time a full second has
 * passed, and redraws. When the span reaches zero, the completion callback runs once and counting
 * stops. The prefix and suffix words are read on every redraw.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TimeCountDown : MonoBehaviour
{
    public Text _txt;
    private TimeSpan _ts;
    /// <summary>
    /// Seconds gathered since the last tick. It is set back to 0 after a tick, not reduced by 1, so
    /// any excess is dropped (1.03 becomes 0, not 0.03). A reset does not clear it.
    /// </summary>
    private float _lastTime;
    private TimeDisplayType _displayType;
    /// <summary>
    /// Cleared before and after it runs, so each countdown fires it at most once.
    /// </summary>
    private Action _delegate;
    private string _preWord = string.Empty;
    private string _sufWord = string.Empty;

    public bool IsCountdown { get; set; }
    public float LastTime { get { return _lastTime;} }

    public void Init(int since1970SecUtc, int expireSec, TimeDisplayType type = TimeDisplayType.h_m_s, Action dg = null)
    {
        Reset(since1970SecUtc, expireSec, type, dg);
    }
    
    public void Reset(int since1970SecUtc, int expireSec, TimeDisplayType type = TimeDisplayType.h_m_s, Action dg = null)
    {
        double remainSec = TimeUtil.GetRemainTimeWithSince1970SecUtc(since1970SecUtc, expireSec);
        // The cast drops the fraction, so 59.8 remaining seconds count down from 59.
        InitWithRemainSec((int)remainSec, type, dg);
    }

    public void InitWithRemainSec(int remainSec, TimeDisplayType type = TimeDisplayType.h_m_s, Action dg = null)
    {
        ResetWithRemainSec(remainSec, type, dg);
    }

    public void ResetWithRemainSec(int remainSec, TimeDisplayType type = TimeDisplayType.h_m_s, Action dg = null)
    {
        // The old callback is cleared first so a callback from an earlier countdown cannot fire
        // for this one.
        _delegate = null;	
        IsCountdown = true;
        // An already-expired countdown with a callback runs it at once and leaves the text as it
        // was. With no callback, the code falls through and shows zero. Update then sees the
        // countdown as done with nothing to call, so IsCountdown stays true.
        if (remainSec <= 0 && dg != null)
        {
            _ts = TimeSpan.Zero;
            IsCountdown = false;
            dg();
            return;
        }
        _ts = TimeSpan.FromSeconds(remainSec);
        _displayType = type;
        DisplayTime();

        SetDoneDelegate(dg);
    }

    public void SetPreWord(string preWord)
    {
        _preWord = preWord;
    }

    public void SetSufWord(string sufWord)
    {
        _sufWord = sufWord;
    }

    private void SetDoneDelegate(Action dg)
    {
        _delegate = dg;
    }

    private bool IsDone()
    {
        if (_ts.Ticks <= 0)
        {
            return true;
        }
        return false;
    }
    
    private void Subtract(int sec)
    {
        TimeSpan subtractTimeSpan = TimeSpan.FromSeconds(sec);
        _ts = _ts.Subtract(subtractTimeSpan);
    }

    private void DisplayTime()
    {
        string s = string.Empty;
        if (_displayType == TimeDisplayType.h_m_s)
        {
            // Days are folded into hours, so 1 day 3 h 5 m 9 s shows as "27:05:09".
            int totalHours = _ts.Days*24 + _ts.Hours;

            s = string.Format("{0}{1:00}:{2:00}:{3:00}{4}", _preWord, totalHours, _ts.Minutes, _ts.Seconds, _sufWord);
        }
        else if (_displayType == TimeDisplayType.d)
        {
            // Counts a started day as a whole one: 0 days 5 hours shows 1, and exactly 2 days
            // shows 3.
            s = string.Format("{0}{1}{2}", _preWord, _ts.Days + 1, _sufWord);
        }
        else if (_displayType == TimeDisplayType.d_h_m_s)
        {
            s = string.Format("{0}{1}day {2:00}:{3:00}:{4:00}{5}", _preWord, _ts.Days, _ts.Hours, _ts.Minutes, _ts.Seconds, _sufWord);
        }
        else if (_displayType == TimeDisplayType.d_h_m)
        {
            string day = string.Format(Outset.Localization.Instance.GetText("shop031"), _ts.Days);
            string hour = string.Format(Outset.Localization.Instance.GetText("shop032"), _ts.Hours);
            // Rounds up only when whole minutes are zero: 0 m 30 s shows 1, but 5 m 30 s shows 5.
            int tempMinutes = (_ts.Minutes == 0 && _ts.Seconds > 0 ? _ts.Minutes + 1 : _ts.Minutes);
            string minute = string.Format(Outset.Localization.Instance.GetText("shop033"), tempMinutes);
            s = string.Format("{0}{1}{2}{3}{4}", _preWord, day, hour, minute, _sufWord);
        }
        if (_txt != null)
        {
            _txt.text = s;
        }
    }

	void Update () {
        if (IsCountdown == false)
            return;

        if (!IsDone())
        {
            _lastTime += Time.deltaTime;
            if (_lastTime >= 1.0f) // 经过了一秒
            {
                Subtract(1);
                DisplayTime();
                _lastTime = 0;
            }
        }
        else
	    {
            // The callback runs only here, on the first frame the span is done, and IsCountdown
            // turns false only when a callback existed.
            if (_delegate != null)
            {
                _delegate();
                _delegate = null;
                IsCountdown = false;
            }
	    }
	}
}
