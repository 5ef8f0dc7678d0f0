/*
 * Keeps a UI Text in sync with either a localization key or literal text. Setting Key switches to
 * key mode and setting Text to literal mode; both, like Awake and ReLoadText, go through
 * RefreshText, which writes the string and, for a regular-weight font styled bold, substitutes a
 * bold font asset.
 */
using UnityEngine;
using UnityEngine.UI;
using Outset;

public class Label : MonoBehaviour
{
    private Text _originalText;
    private string _text;

    [SerializeField]
    public string WordKey = Localization.defaultKey;

    [SerializeField]
    public bool isLockFont = false;

    /// <summary>
    /// Key mode starts on, so Awake resolves WordKey unless Text was assigned first.
    /// </summary>
    private bool _isUseKey = true;

    public Text OriginalText
    {
        get
        {
            return _originalText;
        }
    }

    public string Text
    {
        get
        {
            return _text;
        }
        set
        {
            _text = value;
            _isUseKey = false;
            RefreshText();
        }
    }

    public string Key
    {
        get
        {
            return WordKey;
        }
        set
        {
            WordKey = value;
            _isUseKey = true;
            RefreshText();
        }
    }

    void Awake()
    {
        RefreshText();
    }

    public void ReLoadText()
    {
        RefreshText();
    }

    void RefreshText()
    {
        if (_isUseKey)
        {
            // In key mode _text is resolved again on each refresh, so ReLoadText picks up a
            // changed language.
            _text = Localization.Instance.GetText(WordKey);
        }
        if (_originalText == null)
        {
            _originalText = transform.GetComponent<Text>();
        }

        if (_originalText != null)
        {
            _originalText.text = _text;

            Font ft = _originalText.font;
            FontStyle ftyle = _originalText.fontStyle;

            // Both fonts are loaded from Resources once and cached in static fields shared by all
            // labels.
            if (f_or == null) { f_or = Resources.Load("Fonts/Oswald-Regular", typeof(Font)) as Font; }
            if (f_orb == null) { f_orb = Resources.Load("Fonts/Oswald-Bold", typeof(Font)) as Font; }

            FontStyle fs = FontStyle.Normal;
            // A regular font with bold style is swapped for the bold font asset and its style
            // reset to normal, so the text is drawn with the bold asset instead of a styled
            // regular one.
            if (ft == f_or && ftyle == FontStyle.Bold)
            {
                _originalText.font = f_orb;
                _originalText.fontStyle = fs;
            }
        }
    }

    static Font f_or = null;
    static Font f_orb = null;

}
