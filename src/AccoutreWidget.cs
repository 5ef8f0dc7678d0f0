/*
 * Drives one selectable slot in an equipment-style list. Init stores the slot index and click
 * callback, reads an optional type from the attach arguments according to accoutreType, then picks
 * the slot icon from that index and type. SwitchState toggles the selection highlight and
 * Refreshcurlv writes a level number into the slot. OnClick reports the stored index back through
 * the callback, so the owner never needs a reference to the widget itself.
 */
using UnityEngine;
using UnityEngine.UI;
using Outset;

/// <summary>
/// Selects which branch Init and InitIcon take; Skill and None get no attach parsing and keep
/// whatever sprite the Image already holds.
/// </summary>
public enum AccoutreType
{
    Role,
    weapon,
    Skill,  
    None,
    
    Max,
}

/// <summary>
/// Receives the slot index that was passed to Init.
/// </summary>
public delegate void AccoutreWidgetClick(int idx);

public class AccoutreWidget : MonoBehaviour 
{    
    // inspector
    public AccoutreType accoutreType;
    public Image _selectImg;    
    public Text _txt;
    public Image _bgImg;
    public Image _bg1Img;
    public Image _iconImg;
    public Text _curlv;
    public Text _selectCurlv;

    // data
    private int _idx;
    private Props _prop;
    private AccoutreWidgetClick _delegate;
    private int _materialCnt;
    private int _needCnt;

    private WeaponType _type;
    private RoleType _roletype;

    public Props PropData
    {
        get { return _prop; }
    }

    public int MaterialCount
    {
        get { return _materialCnt; }
    }

    public int NeedCount
    {
        get { return _needCnt; }
    }
	
	// Use this for initialization
	void Awake () 
    {
	}

    public void Init(int idx, AccoutreWidgetClick clickCallback, params object[] attach)
    {
        _idx = idx;
        _delegate = clickCallback;

        // attach is read by position with no length check here, so weapon mode needs a WeaponType
        // in attach[0]; an empty array throws.
        if (accoutreType == AccoutreType.weapon)
        {
            _type = (WeaponType)attach[0];
        }


        // Role mode tolerates a missing or null attach and then keeps _roletype at its default
        // value.
        if (accoutreType == AccoutreType.Role)
        {
            if (attach != null && attach.Length > 0)
                _roletype = (RoleType)attach[0];
        }
        
        // Must run last, because the icon choice depends on _idx and the type fields assigned
        // above.
        InitIcon();
    }

    public void Refreshcurlv(int lv)
    {
        _curlv.text = lv.ToString();
    }

    private void InitIcon()
    {
        if (_iconImg != null )
        {
            if (accoutreType == AccoutreType.Role)
            {
                if (_roletype == RoleType.Lansquenet)
                {
                    // Lansquenet icons are offset by 6 instead of 1; with the two-digit format,
                    // idx 0 gives equip_06 and idx 3 gives equip_09, against equip_01 and equip_04
                    // for other roles.
                    _iconImg.overrideSprite = ResUtil.GetPropIconByIconName(string.Format("equip_{0:00}", _idx + 6), false);                
                }
                else
                {
                    _iconImg.overrideSprite = ResUtil.GetPropIconByIconName(string.Format("equip_{0:00}", _idx + 1), false);
                }
            }
            else if (accoutreType == AccoutreType.weapon)
            {
                _iconImg.overrideSprite = ResUtil.GetWeaponWidgetIcon(_type,_idx + 1);
            }
           // Resizes the Image to its sprite's pixel size for every type, including types that set
           // no sprite above.
           _iconImg.SetNativeSize();
        }
    }

    private void OnClick()
    {
        if (_delegate != null)
        {
            _delegate(_idx);
        }
    }

    public void SwitchState(bool bSelect)
    {
        if (_selectImg != null)
        {
            if (bSelect)
            {
                _selectImg.gameObject.SetActive(true);
            }
            else
            {
                _selectImg.gameObject.SetActive(false);
            }
        }
    }

    private void RefreshText() 
    {
        if (_txt != null)
        {
            _txt.gameObject.SetActive(true);
            // Shows have/need, e.g. 3/5; the text turns orange once the material count reaches the
            // need count and red while it is short.
            _txt.text = string.Format("{0}/{1}", _materialCnt, _needCnt);
            if (_materialCnt >= _needCnt)
            {
                _txt.color = new Color(255 / 255.0f, 122 / 255.0f, 2 / 255.0f, 255 / 255.0f);
            }
            else
            {
                _txt.color = Color.red;
            }
        }
    }
}
