using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A round countdown over a unit's head: the ring empties over the given seconds, then
/// onFinished is raised once.
/// </summary>
public class RoundIndicator : MonoBehaviour
{
    public event Action onFinished;

    // The ring image; its fill shows the time left.
    public Image ring;

    private float _duration;
    private float _startTime;
    private bool _running;

    public void Begin(float seconds)
    {
        _duration = seconds;
        _startTime = Time.time;
        _running = true;
        gameObject.SetActive(true);
        SetFill(1f);
    }

    public void Cancel()
    {
        _running = false;
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (!_running)
        {
            return;
        }
        float left = _duration - (Time.time - _startTime);
        SetFill(_duration > 0 ? Mathf.Clamp01(left / _duration) : 0f);
        if (left <= 0)
        {
            _running = false;
            gameObject.SetActive(false);
            if (onFinished != null)
            {
                onFinished();
            }
        }
    }

    private void SetFill(float value)
    {
        if (ring != null)
        {
            ring.fillAmount = value;
        }
    }
}
