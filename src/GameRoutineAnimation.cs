using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EventAnimator
{
    public int ID;
    public bool IsExist = false;
    public bool IsCamera = true;
    public bool ISplayer = false;
    public Animator _animator = null;
    public float delayTime = 0;
    public BatchAnimators[] BatchAnimator;
}
[Serializable]
public class BatchAnimators
{
    public bool IsExist = false;
    public float delayTime = 0;
    public Animator _animator = null;
}
public class GameRoutineAnimation : MonoBehaviour
{
    public EventAnimator[] EventsAnimaoter;
    public GameObject UnAnimatorEffect;
    public float UnAnimatorEffectTimeStart = 0;
    public float UnAnimatorEffectTimeEnd = 0;

    private int AnimatorEventIDforEnd;
    private static GameRoutineAnimation _instance;
    private System.Action End;
    private AIPlayerBase player;
    Dictionary<int, Animator> _AnimatorDict = new Dictionary<int, Animator>();
    private bool isExcute = true;
    public static GameRoutineAnimation Instance {
        get {
            return _instance;
        }
    }
    /// <summary>
    /// Only the first instance becomes the singleton; later ones destroy just this component, not
    /// the GameObject.
    /// </summary>
    private void Awake()
    {
        if (null == _instance)
            _instance = this;
        else
            Destroy(this);
    }
    /// <summary>
    /// ID 0 plays nothing and never calls endAni, so a caller with ID 0 must run its own follow-up.
    /// </summary>
    public void Playecutscenes(int ID, System.Action endAni = null)
    {
        AnimatorEventIDforEnd = ID;
        if (ID != 0)
        {
            Debug.Log("@@@@@@@@!!!!@@@@@@@@@@!!!!!!@@@@@@" + Time.time);
            float _time = 0;
            for (int i = 0; i < EventsAnimaoter.Length; i++)
            {
                if (EventsAnimaoter[i].ID == ID)
                {
                    if (EventsAnimaoter[i]._animator != null)
                    {
                        // Each matching entry starts after its own delayTime; entries with a null
                        // animator are skipped and never call endAni.
                        StartCoroutine(DelayPlayAni(EventsAnimaoter[i].delayTime, i, (a) =>
                        {
                            if (PVECameraController.Instance!=null&& EventsAnimaoter[a].IsCamera)
                            {
                                if (PVECameraController.Instance.Core.enabled)
                                {
                                    PVECameraController.Instance.Core.enabled = false;
                                }
                                if (PVEUIManager.Instance != null)
                                {
                                    PVEUIManager.Instance.Hide();
                                }
                            }
                            if (EventsAnimaoter[a].ISplayer)
                            {
                                player = Outset.ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase;
                                player.UnRender();
                                // Player-bound cutscenes hide the player model and start at the
                                // player's position and facing; PlayAni or SkipAniamtion shows the
                                // model again.
                                EventsAnimaoter[a]._animator.gameObject.transform.position = player.gameObject.transform.position;
                                EventsAnimaoter[a]._animator.gameObject.transform.eulerAngles = player.gameObject.transform.eulerAngles;
                            }
                            EventsAnimaoter[a]._animator.gameObject.SetActive(true);
                            if (!EventsAnimaoter[a]._animator.enabled)
                            {
                                EventsAnimaoter[a]._animator.enabled = true;
                            }
                            EventsAnimaoter[a]._animator.CrossFadeInFixedTime("Base.AnimaionEvent", 0);
                            // BatchAnimator is iterated without a null check, so it must be an
                            // array, empty if unused.
                            for (int j=0; j< EventsAnimaoter[a].BatchAnimator.Length; j++)
                            {
                                if(EventsAnimaoter[a].BatchAnimator[j]!=null)
                                    StartCoroutine(DelayPlayAni(EventsAnimaoter[a].BatchAnimator[j].delayTime, j, (b) => { EventsAnimaoter[a].BatchAnimator[b]._animator.gameObject.SetActive(true); }));
                            }
                            
                            // The cutscene's length is taken from the first clip of its
                            // controller, so that clip must be the full cutscene.
                            _time = EventsAnimaoter[a]._animator.runtimeAnimatorController.animationClips[0].length;
                            if (endAni != null)
                            {
                                // If several entries share one ID, each sets End and starts its
                                // own PlayAni timer, so endAni can run once for each entry.
                                End = endAni;
                                StartCoroutine(PlayAni(_time, End));
                            }

                        }));
                    }
                }
            }
        }
    }
    IEnumerator DelayPlayAni(float _time,int index,System.Action<int> startAni)
    {
        yield return new WaitForSeconds(_time);
        int i = index;
        if (startAni != null)
        {
            startAni(i);
        }
        StopCoroutine("DelayPlayAni");
    }
    IEnumerator PlayAni(float _time, System.Action endAni)
    {
        yield return new WaitForSeconds(_time);
        // After a skip, isExcute is false, so the pending timer's callback is dropped and the flag
        // is reset for the next cutscene.
        if (endAni != null && isExcute)
        {
            if (PVEUIManager.Instance != null)
            {
                PVEUIManager.Instance.Show();
            }
            for (int i = 0; i < EventsAnimaoter.Length; i++)
            {
                if (AnimatorEventIDforEnd == EventsAnimaoter[i].ID && EventsAnimaoter[i]._animator != null)
                {
                    // Animators flagged IsExist stay active after the cutscene; all others are
                    // turned off.
                    if (!EventsAnimaoter[i].IsExist)
                    {
                        EventsAnimaoter[i]._animator.gameObject.SetActive(false);
                        for (int j=0;j< EventsAnimaoter[i].BatchAnimator.Length; j++)
                        {
                            if(EventsAnimaoter[i].BatchAnimator[j]!=null)
                            {
                                if(!EventsAnimaoter[i].BatchAnimator[j].IsExist)
                                {
                                    EventsAnimaoter[i].BatchAnimator[j]._animator.gameObject.SetActive(false);
                                }
                            }    
                        }
                    }
                }
            }
            if (PVECameraController.Instance != null)
            {
                if (!PVECameraController.Instance.Core.enabled)
                {
                    PVECameraController.Instance.Core.enabled = true;
                }
            }
            AnimatorEventIDforEnd = 0;
            endAni();
            if (player != null)
            {
                player.Render();
            }
        }
        else if (endAni != null && !isExcute)
        {
            endAni = null;
            isExcute = true;
        }
        StopCoroutine("PlayAni");
    }
    public void SkipAniamtion()
    {
        if (End != null)
        {
            if (PVEUIManager.Instance != null)
            {
                PVEUIManager.Instance.Show();
            }
            for (int i = 0; i < EventsAnimaoter.Length; i++)
            {
                if (AnimatorEventIDforEnd == EventsAnimaoter[i].ID && EventsAnimaoter[i]._animator != null)
                {
                    if (!EventsAnimaoter[i].IsExist)
                    {
                        EventsAnimaoter[i]._animator.gameObject.SetActive(false);
                        for (int j = 0; j < EventsAnimaoter[i].BatchAnimator.Length; j++)
                        {
                            if (EventsAnimaoter[i].BatchAnimator[j] != null)
                            {
                                if (!EventsAnimaoter[i].BatchAnimator[j].IsExist)
                                {
                                    EventsAnimaoter[i].BatchAnimator[j]._animator.gameObject.SetActive(false);
                                }
                            }
                        }
                    }
                }
            }
            AnimatorEventIDforEnd = 0;
            if (PVECameraController.Instance != null)
            {
                if (!PVECameraController.Instance.Core.enabled)
                {
                    PVECameraController.Instance.Core.enabled = true;
                }
            }
            // End runs at once, and isExcute is set false afterwards so the PlayAni coroutine
            // still waiting does not run it a second time.
            End();
            End = null;
            isExcute = false;
            if (player != null)
            {
                player.Render();
            }
            StopCoroutine("PlayAni");
        }
    }

    public bool ISPlayerAniamtor()
    {
        if (EventsAnimaoter.Length > 0)
        {
            for (int i = 0; i < EventsAnimaoter.Length; i++)
            {
                if (EventsAnimaoter[i] != null)
                {
                    if (EventsAnimaoter[i]._animator != null)
                    {
                        // Returns true while any configured cutscene animator object is active,
                        // which includes IsExist ones left on after their cutscene.
                        if (EventsAnimaoter[i]._animator.gameObject.activeSelf)
                        {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }
    public void PlayUnAnimatorEffect()
    {
        Invoke("ShowUnAnimatorEffect", UnAnimatorEffectTimeStart);
    }
    void ShowUnAnimatorEffect()
    {
        if (UnAnimatorEffect != null)
        {
            // The effect is placed at the camera's pose at the moment it appears, not when
            // PlayUnAnimatorEffect was called.
            UnAnimatorEffect.transform.position = PVECameraController.Instance.transform.position;
            UnAnimatorEffect.transform.eulerAngles = PVECameraController.Instance.transform.eulerAngles;
            UnAnimatorEffect.SetActive(true);
            Invoke("HideUnAnimatorEffect", UnAnimatorEffectTimeEnd);
        }

    }
    void HideUnAnimatorEffect()
    {
        UnAnimatorEffect.SetActive(false);
    }
}
