/*
 * Player info page whose helmet button, found by child path in Awake, loads the CSTest2 scene; the
 * back and enter handlers use PageManager to go back or load CSTest2.
 */
using UnityEngine;
using UnityEngine.UI;
using FrameWork;

public class PlayerInfoPage : PageBase
{
    public Button _testBtn;

	private void Awake()
	{
        _testBtn = transform.Find("UpdateBtnsBg/Helmet/Button").GetComponent<Button>();
        _testBtn.onClick.AddListener(btnClicked);

    }

    void btnClicked()
    {

        PageManager.Instance.GoScene("CSTest2");
        Debug.Log("BtnClicked");
    }

    public void BackBtnClicked()
    {
        PageManager.Instance.Back();
    }

    public void EnterBtnClicked()
    {
        PageManager.Instance.GoScene("CSTest2");
    }
}
