/*
 * Sub-tutorial step that puts its prefab on top of the tutorial UI root and registers for the
 * sub-tutorial button event. Unlike the black-list step, it does not call ShowMask. On the event
 * it saves the step, closes, hides the mask, unregisters and then runs the caller's callback.
 */
using System;
using UnityEngine;
public class SubTutorialDelayUpgrade : TutorialPhaseBase
{
	private TutorialEvent te;
	
	Transform _uiRoot;

	private TutorialExcute tutorialExcute;

    private Action _Callback;
    public SubTutorialDelayUpgrade(Action callback)
    {
        _Callback = callback;
    }

    public override void Start(GameObject prefab, SubTutorialManager manager)
	{
        GameObject go = GameObject.Instantiate(ResManager.GetInstance().Load("Prefabs/Tutorial/SubTutorialDelayUpgrade")) as GameObject;
        _uiRoot  = PageManager.Instance.TuorialUIRoot;
        go.transform.SetParent(_uiRoot, false);
        go.transform.SetAsLastSibling();
        // With no UI root, the step returns before registering, so no button event can finish it.
        if (_uiRoot == null) return;
        tutorialExcute = go.GetComponent<TutorialExcute>();
        RegEvent();
	}
	private void RegEvent()
	{
		EventDispatcher.RegEvent(TutorialEventType.SubTutorialButtonEvent.ToString(), new EventDispatcher.OnEvent(TutorialFunc));
	}
	private void UnRegEvent()
	{
		// The new delegate targets the same instance and method, so it compares equal to the
		// registered one.
		EventDispatcher.UnRegEvent(TutorialEventType.SubTutorialButtonEvent.ToString(), new EventDispatcher.OnEvent(TutorialFunc));
	}
	private object[] TutorialFunc(bool hasCallBack, object[] options)
	{
		SubTutorialManager.Instance.SaveSubTutorial(SubTutorialPhase.SubTutorialDelayUpgrade);
		Close();
		tutorialExcute.HideMask();
		UnRegEvent();
        if (_Callback != null) _Callback();
		Close();
		return null;
	}
}
