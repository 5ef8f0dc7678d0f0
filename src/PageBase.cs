/*
 * Base for full-screen pages driven by a manager, which calls Enter, Init and Exit over the page's
 * life. DoShow and DoHide fade the page's CanvasGroup between 0 and 1 over tweenTime seconds. At
 * the same time they replay or reverse every DOTweenAnimation under the page. Subclasses hook in
 * through OnAwake, OnEnter, OnExit, OnShowAnimEnd, GetSaveOptions and OnEvent. SetUpdate(true)
 * runs the fades independent of Time.timeScale, so they still play while the game is paused.
 */
using DG.Tweening;
using UnityEngine;

public class PageBase : MonoBehaviour
{
    private System.Action _exitCallback;

    public CanvasGroup canvasGroup;

    private Tweener showTweener;
    private Tweener hideTweener;

    private DOTweenAnimation[] animatons;
    protected float enterAniDelaySecs = 0.01f;
    protected float exitAniDurationSecs = 0.1f;
    public float tweenTime = 0.5f;

    private void Awake()
    {
        OnAwake();
    }

    public virtual void OnAwake()
    {
        // A CanvasGroup must exist because DoShow and DoHide animate its alpha.
        canvasGroup = GetComponent<CanvasGroup>();
        if (canvasGroup == null)
        {
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
        }
    }

    public virtual void Init(params object[] options)
    {
    }

    public virtual void Close()
    {
    }

    public virtual object[] GetSaveOptions()
    {
        return null;
    }

    public void Enter(params object[] options)
    {
        OnEnter(options);
    }

    /// <summary>
    /// OnExit runs first, then exitCallback is called at once; the callback does not wait for any
    /// hide fade.
    /// </summary>
    public void Exit(System.Action exitCallback)
    {
        OnExit();

        if (exitCallback != null)
        {
            exitCallback();
        }
    }

    public virtual object[] OnEvent(params object[] paras)
    {
        return null;
    }

    protected virtual void OnEnter(params object[] options)
    {
    }

    protected virtual void OnExit()
    {
    }

    protected virtual void OnDestroy()
    {
        // The exit hook also runs on destruction, so cleanup placed in OnExit happens even for
        // pages destroyed without Exit.
        OnExit();
    }

    public Tweener DoShow(System.Action callback)
    {
        // Running fades are stopped first so a show and a hide never fight over the same alpha.
        showTweener.Kill();
        hideTweener.Kill();
        // Child animations replay only once the manager has created its top menu.
        if (PageManager.Instance.topMenu != null)
            TweenEnter();

        if (canvasGroup != null)
        {
            // Alpha snaps to 0 and then fades to 1. OnShowAnimEnd and the callback run only when
            // that fade completes.
            canvasGroup.alpha = 0f;
            showTweener = canvasGroup.DOFade(1f, tweenTime).SetUpdate(true).OnComplete(() =>
            {
                OnShowAnimEnd();
                if (callback != null)
                {
                    callback();
                }
            });
            return showTweener;
        }

        // Without a CanvasGroup the page counts as shown at once: hooks run synchronously and null
        // is returned.
        OnShowAnimEnd();
        if (callback != null)
        {
            callback();
        }
        return null;
    }

    protected virtual void OnShowAnimEnd()
    {
    }

    public virtual void TweenEnter()
    {
        // Searched again on every call so newly added children are included; by default
        // GetComponentsInChildren skips inactive objects.
        animatons = GetComponentsInChildren<DOTweenAnimation>();
        Debug.Log("animatons.Length: " + animatons.Length);
        if (animatons != null)
        {
            for (int i = 0; i < animatons.Length; i++)
            {
                if (animatons[i] != null)
                {
                    animatons[i].DORestart();
                }
            }
        }
    }

    public virtual void TweenExit()
    {
        Debug.Log(gameObject.name);
        animatons = GetComponentsInChildren<DOTweenAnimation>();
        if (animatons != null)
        {
            for (int i = 0; i < animatons.Length; i++)
            {
                if (animatons[i] != null)
                {
                    // Each child animation plays backwards toward its starting state.
                    animatons[i].DOPlayBackwards();
                }
            }
        }
    }

    public Tweener DoHide(System.Action callback)
    {
        showTweener.Kill();
        hideTweener.Kill();
        
        TweenExit();

        // The CanvasGroup is fetched again if the cached reference is gone, because the fade below
        // needs one.
        if (canvasGroup == null)
        {
            canvasGroup = gameObject.GetComponent<CanvasGroup>();
        }
        canvasGroup.alpha = 1f;
        hideTweener = canvasGroup.DOFade(0f, tweenTime).SetUpdate(true).OnComplete(() =>
        {
            if (callback != null)
            {
                callback();
            }
        });
        return hideTweener;
    }
}
