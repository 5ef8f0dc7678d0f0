/*
 * Popup that hides its loading image, content image and both buttons in Awake, then shows only the
 * loading image from Start through Refresh. OnClickClose closes the page, and OnDestroy calls
 * ClearTask, which only acts on a positive _taskId.
 */
using UnityEngine;
using UnityEngine.UI;
using Outset;

public class TopupGiftPopPage : PopPageBase 
{
    public Image _imgContent;
    public Image _imgLoad;

    public Button _btnClose;
    public Button _btnBuy;

    // Task
    private int _taskId;

    public TopupGiftPopPage()
    {

    }

    // Use this for initialization
    void Awake () 
    {
        _imgLoad.gameObject.SetActive(false);
        _imgContent.gameObject.SetActive(false);
        _btnClose.gameObject.SetActive(false);
        _btnBuy.gameObject.SetActive(false);
	}

    void Start()
    {
        Refresh();
    }

    void OnDestroy()
    {
        ClearTask();
    }
	
    void Refresh()
    {
        _imgLoad.gameObject.SetActive(true);
    }

    void ClearTask()
    {
        if (_taskId > 0 )
        {
        }
    }

    public void OnClickGo()
    {

    }

    public void OnClickClose()
    {
        Close();
    }
}
