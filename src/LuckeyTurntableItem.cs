/*
 * One turntable slot that takes its background, reward icon, name and overlay from DialManager for
 * its id. Init must run before Load to cache the background Image, and SetId must run before Load
 * so the lookups use a real id.
 */
using FrameWork;


using UnityEngine;
using UnityEngine.UI;


using DG.Tweening;

public class LuckeyTurntableItem : MonoBehaviour
{
    /// <summary>
    /// Stays -1 until SetId is called.
    /// </summary>
    private int id = -1;
    public Image reward;
    public Text text;
    public Image property;
    public GameObject gray;
    public GameObject effect;
    private Image bg;


    public void Init()
    {
        bg = GetComponent<Image>();
    }

    public void Load()
    {
        bg.sprite = DialManager.Instance.GetBgSprite(id);
        reward.sprite = DialManager.Instance.GetSprite(id);
        // SetNativeSize is overridden right after by a fixed size: 307 by 96 for weapons and 227
        // by 227 for everything else.
        reward.SetNativeSize();
        if (DialManager.Instance.GetDialByItemId(id).isWeapon())
        {
            reward.GetComponent<RectTransform>().sizeDelta = new Vector2(307, 96);
        }
        else
        {
            reward.GetComponent<RectTransform>().sizeDelta = new Vector2(227, 227);
        }
        text.text = DialManager.Instance.GetGoodsName(id);
        property.sprite = DialManager.Instance.GetPropertySprite(id);
        // The colour turns white only when an overlay sprite exists; otherwise the existing colour
        // is left as it is.
        if (property.sprite != null)
        {
            property.color = Color.white;
        }
    }

    /// <summary>
    /// Open and Close only toggle the highlight effect.
    /// </summary>
    public void Open()
    {
        effect.SetActive(true);
    }

    public void Close()
    {
        effect.SetActive(false);
    }
    public void SetId(int id)
    {
        this.id = id;
    }

    public int GetID()
    {
        return id;
    }
}
