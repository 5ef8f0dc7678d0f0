using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shared message dialog (prefab "SimplePopView", opened by HudManager.PopSimplePopView): a
/// title, a text and either one middle button (OneBtn) or a left and a right button (TwoBtn), an
/// optional close cross and a background that may close it. A button runs its action and closes
/// the dialog; a button label left null keeps the prefab's own text.
/// </summary>
public class SimplePopPage : PopPageBase
{
    public enum Style
    {
        OneBtn,
        TwoBtn
    }

    public class Options
    {
        public Style style = Style.OneBtn;
        public string title;
        public string content;
        public string tipLBtn;
        public string tipMBtn;
        public string tipRBtn;
        public Action actionLBtn;
        public Action actionMBtn;
        public Action actionRBtn;
        // Shows the close cross.
        public bool needX;
        // A click on the background closes the dialog.
        public bool IsCanBgClose = true;
        // The dialog stays when the Android back key clears the pop-ups.
        public bool ignorAndroidBack;
    }

    public Text titleText;
    public Text contentText;
    public Button btnL;
    public Button btnM;
    public Button btnR;
    public Button btnX;
    public Button btnBg;
    public Text tipLText;
    public Text tipMText;
    public Text tipRText;

    private Options _options;

    /// <summary>
    /// options[0] is the Options; the dialog goes under the pop-up root of the UI or battle scene.
    /// </summary>
    public override void Init(params object[] options)
    {
        base.Init(options);
        _options = (options != null && options.Length > 0 ? options[0] as Options : null) ?? new Options();

        Transform popRoot = FindPopRoot();
        if (popRoot != null)
        {
            transform.SetParent(popRoot, false);
        }
        transform.SetAsLastSibling();

        SetText(titleText, _options.title);
        SetText(contentText, _options.content);
        SetText(tipLText, _options.tipLBtn);
        SetText(tipMText, _options.tipMBtn);
        SetText(tipRText, _options.tipRBtn);

        bool two = _options.style == Style.TwoBtn;
        SetButton(btnL, two, _options.actionLBtn);
        SetButton(btnR, two, _options.actionRBtn);
        SetButton(btnM, !two, _options.actionMBtn);
        SetButton(btnX, _options.needX, null);
        if (btnBg != null)
        {
            btnBg.onClick.RemoveAllListeners();
            if (_options.IsCanBgClose)
            {
                btnBg.onClick.AddListener(Close);
            }
        }
    }

    private void SetText(Text text, string value)
    {
        if (text != null && value != null)
        {
            text.text = value;
        }
    }

    private void SetButton(Button button, bool show, Action action)
    {
        if (button == null)
        {
            return;
        }
        button.gameObject.SetActive(show);
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() =>
        {
            Close();
            if (action != null)
            {
                action();
            }
        });
    }

    private static Transform FindPopRoot()
    {
        GameObject root = GameObject.Find("MainUIRoot/PopUI");
        if (root == null && PVEUIManager.Instance != null)
        {
            root = PVEUIManager.Instance.BattlePopUIRoot;
        }
        return root != null ? root.transform : null;
    }
}
