using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The panel over a unit's head: health bar, name and level, head icon, kill marks, strike
/// property and the bomb countdown. It follows the unit on the battle canvas.
/// </summary>
public class UIAgent : MonoBehaviour
{
    // The panel prefab; it is created under the battle canvas on Init.
    public GameObject panelPrefab;

    // Height of the panel above the unit.
    public Vector3 offset = new Vector3(0f, 2.2f, 0f);

    // Seconds the panel stays after a death.
    public float dieHideDelay = 1f;

    private RectTransform _canvas;
    private Pawn _owner;
    private GameObject _panel;
    private Image _hpBar;
    private Text _name;
    private Image _icon;
    private Transform _marks;
    private Transform _property;
    private RoundIndicator _roundIndicator;
    private bool _enabled = true;

    public RectTransform CanvasTransfrom
    {
        get { return _canvas; }
        set { _canvas = value; }
    }

    public RoundIndicator RoundIndicator
    {
        get { return _roundIndicator; }
    }

    public void Init(Pawn owner)
    {
        _owner = owner;
        if (_panel == null && panelPrefab != null && _canvas != null)
        {
            _panel = Instantiate(panelPrefab);
            _panel.transform.SetParent(_canvas, false);
            _hpBar = FindPart<Image>("hp");
            _name = FindPart<Text>("name");
            _icon = FindPart<Image>("icon");
            _marks = _panel.transform.Find("marks");
            _property = _panel.transform.Find("property");
        }
        _enabled = true;
        UpdateHPProgress(1f);
        HidePanel(true);
    }

    private T FindPart<T>(string path) where T : Component
    {
        Transform part = _panel.transform.Find(path);
        return part != null ? part.GetComponent<T>() : null;
    }

    public void SetBotName(string name, int level, string titleColor)
    {
        if (_name == null)
        {
            return;
        }
        _name.text = string.Format("Lv{0} {1}", level, name);
        // The title colour is a hex "RRGGBB" (a leading '#' is allowed).
        string hex = string.IsNullOrEmpty(titleColor) ? string.Empty : titleColor.TrimStart('#');
        int rgb;
        if (hex.Length == 6 && int.TryParse(hex, System.Globalization.NumberStyles.HexNumber, null, out rgb))
        {
            _name.color = new Color(((rgb >> 16) & 0xFF) / 255f, ((rgb >> 8) & 0xFF) / 255f, (rgb & 0xFF) / 255f, 1f);
        }
    }

    public void SetBotIcon(string iconName)
    {
        if (_icon != null && !string.IsNullOrEmpty(iconName))
        {
            _icon.sprite = Outset.ResUtil.LoadSpriteWithPath("Textures/Common/HeadIcons/" + iconName);
        }
    }

    // Shows the mark of the unit's strike kind (the boss property).
    public void GetBossProperty(StrikeType type)
    {
        ShowChild(_property, (int)type - 1);
    }

    public void UpdateHPProgress(float percent)
    {
        if (_hpBar != null)
        {
            _hpBar.fillAmount = Mathf.Clamp01(percent);
        }
    }

    public void ShowPanel()
    {
        if (_panel != null && _enabled && (_owner == null || _owner.IsAlived))
        {
            _panel.SetActive(true);
        }
    }

    public void HidePanel(bool immediately)
    {
        if (_panel == null)
        {
            return;
        }
        if (immediately)
        {
            _panel.SetActive(false);
        }
        else
        {
            Invoke("HideNow", dieHideDelay);
        }
    }

    // Hides the panel when the unit dies; the kill mark stays up for dieHideDelay unless hidden at
    // once.
    public void dieHidePanel(bool delayed)
    {
        HidePanel(!delayed);
    }

    private void HideNow()
    {
        HidePanel(true);
    }

    public void SetPanelEnable(bool flag)
    {
        _enabled = flag;
        if (_panel != null)
        {
            _panel.SetActive(flag && _owner != null && _owner.IsAlived);
        }
    }

    // Kill marks: 0 head, 1 limb, 2 chest.
    public void ShowShootUi(int kind)
    {
        if (_panel != null)
        {
            _panel.SetActive(true);
        }
        ShowChild(_marks, kind);
    }

    public void ShowShootHead()
    {
        ShowShootUi(0);
    }

    public void InitRoundIndicator()
    {
        if (_roundIndicator == null)
        {
            _roundIndicator = _panel != null ? _panel.GetComponentInChildren<RoundIndicator>() : null;
            if (_roundIndicator == null)
            {
                GameObject go = new GameObject("RoundIndicator");
                go.transform.SetParent(_panel != null ? _panel.transform : transform, false);
                _roundIndicator = go.AddComponent<RoundIndicator>();
            }
        }
        _roundIndicator.gameObject.SetActive(false);
    }

    public void ShowRoundIndicator()
    {
        ShowPanel();
        if (_roundIndicator != null)
        {
            _roundIndicator.gameObject.SetActive(true);
        }
    }

    private static void ShowChild(Transform parent, int index)
    {
        if (parent == null)
        {
            return;
        }
        for (int i = 0; i < parent.childCount; i++)
        {
            parent.GetChild(i).gameObject.SetActive(i == index);
        }
    }

    void LateUpdate()
    {
        // The panel follows the unit's head on screen.
        if (_panel == null || !_panel.activeSelf || Camera.main == null)
        {
            return;
        }
        Vector3 screen = Camera.main.WorldToScreenPoint(transform.position + offset);
        _panel.transform.position = screen;
    }

    void OnDestroy()
    {
        if (_panel != null)
        {
            Destroy(_panel);
        }
    }
}
