/*
 * Slides this chat panel between two anchored positions and plays named animations on an agent.
 * Awake subscribes to the chat-move UI event. Any sender of that event, including the "Talk"
 * button here, restarts a coroutine that moves the panel linearly from OutPsition to InPsition
 * over duration seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using FrameWork;

/************************************************************************/
/*	类名：Chatting
/*	功能：聊天面板操作类
/************************************************************************/
public class Chatting : WidgetBase
{

    private IEnumerator _moveAni;
    private IEnumerator _RankAni;
    RectTransform ChatPanel;

    private RectTransform _rectTrans;
    public Vector2 OutPsition;
    public Vector2 InPsition;
    private float _elapse;
    public float duration = 0;

    [Header("----- Ani -----")]
    public UIAniAgent _aniAgent;   //通知面板右移动画组件

    void Awake()
    {
        _rectTrans = this.gameObject.GetComponent<RectTransform>();
        ChatPanel = _rectTrans;
        EventDispatcher.RegEvent(UIEventKeyDef.UI_Chat_Move, OnEnterAni);
    }
    /// <summary>
    /// 一个面板收起，一个面板移动
    /// </summary>
    /// <param name="chatting"></param>
    public void OnChatPanel(Button chatting)
    {
        if (chatting.name == "Talk")
        {
            EventDispatcher.SendEvent(UIEventKeyDef.UI_Chat_Move);
        }
        if (chatting.name == "SenExit")
        {
            // Snaps to the origin with no animation; a move coroutine still running keeps
            // overwriting this position until it ends.
            ChatPanel.anchoredPosition = new Vector2(0, 0);
        }

    }
    object[] OnEnterAni(bool hasCallback, params object[] options)
    {
        EnterPlay();
        return null;
    }


    private void EnterPlay()
    {
        _rectTrans.anchoredPosition = OutPsition;

        // Stopping the earlier coroutine keeps two moves from writing the position at once when
        // the event fires mid-slide.
        if (_moveAni != null)
        {
            StopCoroutine(_moveAni);
        }
        _elapse = 0f;
        _moveAni = StartMoveAni();
        StartCoroutine(_moveAni);
    }
    private IEnumerator StartMoveAni()
    {
        while (_elapse < duration)
        {
            // Linear step: Out (0,0), In (100,0), duration 0.5 and _elapse 0.25 give (50,0). With
            // duration 0 the loop is skipped and the panel lands on InPsition at once.
            _rectTrans.anchoredPosition = OutPsition + (InPsition - OutPsition) * _elapse / duration;
            _elapse += Time.deltaTime;
            yield return null;
        }

        _rectTrans.anchoredPosition = InPsition;
    }


    public void OnRankListClickPop()
    {
        _aniAgent.Play("ChattingUp");
    }

    public void OnRankListClickPush()
    {
        _aniAgent.Play("ChattingDown");
    }





}
