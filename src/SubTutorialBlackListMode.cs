/*
 * Sub-tutorial step that places its prefab on top of the tutorial UI root, shows the mask and
 * waits for the sub-tutorial button event. When that event arrives, it saves the step as done,
 * hides the mask, unregisters, runs the caller's callback and closes.
 */
using System;
using UnityEngine;
public class SubTutorialBlackListMode : TutorialPhaseBase
{
	private TutorialEvent te;
	
	Transform _uiRoot;

	private TutorialExcute tutorialExcute;

    private Action _Callback;
    public SubTutorialBlackListMode(Action callback)
    {
        _Callback = callback;
    }

	public override void Start (GameObject prefab,SubTutorialManager manager)
	{
        GameObject go = GameObject.Instantiate(ResManager.GetInstance().Load("Prefabs/Tutorial/SubTutorialBlackListMode")) as GameObject;
        _uiRoot = PageManager.Instance.TuorialUIRoot;
        go.transform.SetParent(_uiRoot, false);
        go.transform.SetAsLastSibling();
        // If there is no tutorial UI root, the step stops here: no handler is registered and the
        // mask is never shown.
        if (_uiRoot == null) return;
        tutorialExcute = go.GetComponent<TutorialExcute>();
        RegEvent();//改变方法，首先要点一个button直接走回调方法即可
        tutorialExcute.ShowMask(0);
	}
	private void RegEvent()
	{
		// All four sub-tutorial steps listen on this same event name.
		EventDispatcher.RegEvent(TutorialEventType.SubTutorialButtonEvent.ToString(), new EventDispatcher.OnEvent(TutorialFunc));
	}
	private void UnRegEvent()
	{
		// A new delegate to the same method on the same instance compares equal to the one
		// RegEvent added.
		EventDispatcher.UnRegEvent(TutorialEventType.SubTutorialButtonEvent.ToString(), new EventDispatcher.OnEvent(TutorialFunc));
	}
	private object[] TutorialFunc(bool hasCallBack, object[] options)
	{
		
		SubTutorialManager.Instance.SaveSubTutorial(SubTutorialPhase.SubTutorialBlackListMode);
		tutorialExcute.HideMask();
		UnRegEvent();
        if (_Callback != null) _Callback();
		Close();
		return null;
	}
}
