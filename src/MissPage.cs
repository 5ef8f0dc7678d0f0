/*
 * Mission popup page: Init forwards its options to the base page, and the close handler calls the
 * base Close.
 */
using FrameWork;
using UnityEngine;
using UnityEngine.UI;
/************************************************************************/
/*	类名：MissPage
/*	功能：任务界面 任务界面有回旋按钮 回旋按钮点击可以自动压上最下面的Widget
/************************************************************************/
public class MissPage : PopPageBase
{

    void Start()
    {
    }

    public override void Init(params object[] options)
    {
        base.Init(options);
    }

    void Update()
    {
    }
    /// <summary>
    /// 关闭任务界面
    /// </summary>
    public void OnClickClose()
    {
        Close();
    }
}
