/*
 * Runs a cooldown whose remaining fraction is drawn in the Image's fillAmount and counted down in
 * FixedUpdate. ShowCoolDownAndControl also blocks repeat actions until the timer ends or
 * StopCoolDown runs, and callback fires once when the timer ends.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class CoolDownController : MonoBehaviour {

    public float _cdTime;
    private Image _image;
    private float _timer;

    public Action callback;

    private bool   isExcute = true;


    //isCooldown
    public bool IsCoolDown
    {
        get
        {
            // True when no time remains, that is, when the cooldown has finished.
            return _timer <= 0;
        }
    }

    void Awake()
    {
        _image = gameObject.GetComponent<Image>();
    }

    public void ShowCoolDown(float cdTime)
    {
        _cdTime = cdTime;
        _timer = cdTime;
    }

    //显示冷却时间,并且在冷却结束前不可再次执行
    public void ShowCoolDownAndControl(float cdTime, Action succe)
    {
        if (isExcute)
        {
            _cdTime = cdTime;
            _timer = cdTime;
            // Only a non-null action sets the lock. With a cdTime of 0 or less the timer never
            // runs, so the lock is cleared only by StopCoolDown.
            if (succe != null)
            {
                isExcute = false;
                succe();
            }
        }
    }

    public void StopCoolDown()
    {
        _timer = 0;
        isExcute = true;
        if (_image == null)
        {
            Debug.Log("StopCoolDown null");
        }
        _image.fillAmount = 0;
        callback = null;
    }

	void FixedUpdate () 
    {
        if (_timer > 0)
        {
            _timer -= Time.deltaTime;
            // With _cdTime 4, one second in leaves 3 and a fill of 0.75.
            _image.fillAmount = _timer / _cdTime;
            if (_timer <= 0)
            {
                _timer = 0;
                isExcute = true;
                if (callback != null)
                {
                    callback();
                    callback = null;
                }
            }
        }

	}
}
