/*
 * Plays Animator states on this object by name, either at once or after a delay. PlayWithTime
 * hides the object and schedules PlayDelay. PlayDelay shows the object again, runs the start
 * callback, then plays the state.
 */
using System;
using UnityEngine;

public class UIAniAgent : MonoBehaviour
{
    private Animator _animator;
    private string _aniName;
    private Action _aniStartDelegate;

    void Awake()
    {
        _animator = GetComponent<Animator>();
    } 
  
	public void Play(string aniName)
    {
        // The name is given the "Base Layer." prefix and hashed, so only states in the layer named
        // Base Layer are found.
        PlayAni(Animator.StringToHash("Base Layer." + aniName));
    }

    public void PlayWithTime(string aniName, float time, Action startDelegate = null)
    {
        _aniName = aniName;
        _aniStartDelegate = startDelegate;
        this.gameObject.SetActive(false);
        Invoke("PlayDelay", time);
    }

    private void PlayDelay()
    {
        // The name is cleared after playing, so a second scheduled call does nothing unless
        // PlayWithTime runs again.
        if (_aniName != null)
        {
            this.gameObject.SetActive(true);
            if (_aniStartDelegate != null)
            {
                _aniStartDelegate();
            }
            Play(_aniName);
            _aniName = null;
        }
    }

    void PlayAni(int name)
    {
        _animator.Play(name);
    }

    public void OnClose()
    {
        Destroy(this.gameObject);
    }
}
