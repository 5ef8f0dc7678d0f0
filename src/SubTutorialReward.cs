/*
 * Sub-tutorial step that puts its prefab last under the tutorial UI root and waits for the shared
 * sub-tutorial button event. When the event arrives, it saves the reward phase, closes, hides the
 * mask, unregisters and then runs the caller's callback, so the callback starts after this step's
 * handler is gone.
 */
using System;
using UnityEngine;

public class SubTutorialReward : TutorialPhaseBase
{
	private TutorialEvent te;
	
	Transform _uiRoot;

	private TutorialExcute tutorialExcute;

    private Action _Callback;
    public SubTutorialReward(Action callback)
    {
        _Callback = callback;
    }

	public override void Start (GameObject prefab,SubTutorialManager manager)
	{
        GameObject go = GameObject.Instantiate(ResManager.GetInstance().Load("Prefabs/Tutorial/SubTutorialReward")) as GameObject;
        _uiRoot = PageManager.Instance.TuorialUIRoot;
        go.transform.SetParent(_uiRoot, false);
        go.transform.SetAsLastSibling();
        // When no tutorial UI root exists, the step ends here without registering, so it never
        // saves or calls back.
        if (_uiRoot == null) return;
        tutorialExcute = go.GetComponent<TutorialExcute>();
        RegEvent();//改变方法，首先要点一个button直接走回调方法即可
	}
	private void RegEvent()
	{
		EventDispatcher.RegEvent(TutorialEventType.SubTutorialButtonEvent.ToString(), new EventDispatcher.OnEvent(TutorialFunc));
	}
	private void UnRegEvent()
	{
		// Because this delegate compares equal to the registered one, this removes the handler
		// RegEvent added.
		EventDispatcher.UnRegEvent(TutorialEventType.SubTutorialButtonEvent.ToString(), new EventDispatcher.OnEvent(TutorialFunc));
	}
	private object[] TutorialFunc(bool hasCallBack, object[] options)
	{
		SubTutorialManager.Instance.SaveSubTutorial(SubTutorialPhase.SubTutorialReward);
		Close();
		tutorialExcute.HideMask();
		UnRegEvent();
        if (_Callback != null) _Callback();
		Close();
		return null;
	}
}
