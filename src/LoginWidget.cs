/*
 * Login form that remembers the last entered name and password in PlayerPrefs and passes login or
 * register requests to other code through EventDispatcher. Both buttons validate the input, save
 * it, send UI_EP_VallalorLogin with mode 0 or 1 plus the two strings, and go back a page without
 * waiting for a result. DebugLogin skips the request, feeds a fixed JSON response to OnLoginSucc
 * and goes to GameMainPage.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using FrameWork;

using Object = UnityEngine.Object;

public class LoginWidget : MonoBehaviour
{
    [SerializeField]
    private InputField _nameInput;
    [SerializeField]
    private InputField _pswInput;

    string loginUrl = "/user/login";
    string registUrl = "/user/register";
    private bool _bLoginFacebook = false;

    private void Start()
    {
        // GetString returns an empty string for a missing key, so the fields start blank on first
        // use.
        string userName = PlayerPrefs.GetString("UserName");
        string psw = PlayerPrefs.GetString("UserPsw");
        _nameInput.text = userName;
        _pswInput.text = psw;
    }

    public void LoginBtnClicked()
    {
        // Nothing is saved or sent when either field is blank.
        if (IsInputNullOrEmpty())
            return;
        PlayerPrefs.SetString("UserName", _nameInput.text);
        PlayerPrefs.SetString("UserPsw", _pswInput.text);
        // The first array element selects login (0) here and register (1) in RegistBtnClicked.
        EventDispatcher.SendEvent(UIEventKeyDef.UI_EP_VallalorLogin, new object[] { 0, _nameInput.text, _pswInput.text });
        PageManager.Instance.Back();
    }

    public void RegistBtnClicked()
    {
        if (IsInputNullOrEmpty())
            return;
        PlayerPrefs.SetString("UserName", _nameInput.text);
        PlayerPrefs.SetString("UserPsw", _pswInput.text);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_EP_VallalorLogin, new object[] { 1, _nameInput.text, _pswInput.text });
        PageManager.Instance.Back();
    }

    private void OnLoginSucc(LitJson.JsonData data)
    {
        // Wraps the player data in an array as the event argument, then goes back a page.
        EventDispatcher.SendEvent(UIEventKeyDef.UI_EP_NormalLoginSucc, new object[] { data });
        PageManager.Instance.Back();
    }

    private void OnLoginFail(string msg)
    {
        // Hides the wait view before going back.
        HudManager.Instance.HideWaitView();
        PageManager.Instance.Back();
    }

    private bool IsInputNullOrEmpty()
    {
        // Names or passwords made only of whitespace count as empty.
        if (_nameInput.text.Trim() == string.Empty || _pswInput.text.Trim() == string.Empty)
        {
            return true;
        }
        return false;
    }

    public void DebugLogin()
    {
        string str = "{\"ec\":0,\"em\":\"\",\"data\":{\"player\":{\"id\":2,\"name\":\"cs\",\"icon\":\"\",\"lv\":1,\"exp\":0,\"ep\":98,\"gold\":1000,\"diamond\":200,\"vip\":0,\"primary\":4,\"secondary\":5,\"equips\":[1,1,1,1,1],\"slots\":[0,0,0,0]},\"weapons\":[{\"id\":4,\"weapon_id\":101001,\"lv\":10,\"exp\":0,\"widgets\":[1,1,1,1,1,1],\"expire\":0,\"locked\":0,\"star\":1,\"create_time\":0,\"rev_id\":1011},{\"id\":5,\"weapon_id\":101002,\"lv\":10,\"exp\":0,\"widgets\":[1,1,1,1,1,1],\"expire\":0,\"locked\":0,\"star\":1,\"create_time\":0,\"rev_id\":1011},{\"id\":6,\"weapon_id\":101003,\"lv\":10,\"exp\":0,\"widgets\":[1,1,1,1,1,1],\"expire\":0,\"locked\":0,\"star\":1,\"create_time\":0,\"rev_id\":1011}],\"lansqs\":[{\"id\":2,\"lansq_id\":201001,\"lv\":1,\"exp\":0,\"primary\":6,\"equips\":[1,1,1,1,1],\"star\":1}],\"fragments\":{\"4011\":5,\"4012\":5,\"4013\":5,\"4014\":5,\"4015\":5},\"materials\":{\"5011\":30,\"5012\":30,\"5013\":30,\"5014\":30,\"5015\":30,\"5021\":30,\"5022\":30,\"5023\":30,\"5024\":30,\"5025\":30,\"5031\":30,\"5032\":30,\"5033\":30,\"5034\":30,\"5035\":30,\"5041\":30,\"5042\":30,\"5043\":30,\"5044\":30,\"5045\":30,\"5051\":30,\"5052\":30,\"5053\":30,\"5054\":30,\"5055\":30},\"consumables\":{\"3011\":30,\"3021\":30,\"3031\":30,\"3041\":30,\"3051\":30,\"3061\":30,\"3071\":30,\"3081\":30,\"3091\":30},\"stages\":[]}}";
        LitJson.JsonData data = LitJson.JsonMapper.ToObject(str);
        // Only the data node is passed on. The back navigation inside OnLoginSucc runs before
        // GoPage.
        OnLoginSucc(data["data"]);
        PageManager.Instance.GoPage("GameMainPage");
    }

    public void ReturnBtnClicked()
    {
        PageManager.Instance.Back();
    }
}
