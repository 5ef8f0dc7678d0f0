/*
 * Drives the scope's vertical distance scale. Each frame, Update reads the sniper slider, respaces
 * the layout, relabels the entries in 400-step distances and places the short ticks through
 * ShowDianPos. It then tweens the dot toward the last target that ShowDianPos stored. ShowDianPos
 * turns a distance into a height by interpolating between the screen heights of two labels. Start
 * must cache the padding top before Update uses it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using Outset;
public class KeDuCtrl : MonoBehaviour
{
    public Text[] KeDus;
    public float v = 35;
    public VerticalLayoutGroup VLG;
    public float canshu;
    public enum KeDuType
    {
        spacing,
        top
    }
    public KeDuType _Type;
    int top;
    public Image Dian;
    public RectTransform Diantrans;
    public RectTransform Cankao;
    /// <summary>
    /// When false, Update does nothing, including the dot tween.
    /// </summary>
    public bool IsCanChange = true;
    Vector2 dianpos = Vector2.zero;
    public RectTransform[] DuanKeDu;
    public Transform[] hitimage;
    void Start()
    {
        top = VLG.padding.top;
    }

    void Update()
    {
        if (!IsCanChange)
        {
            return;
        }
        float cha= PVEUIManager.Instance.control.SniperSlider.maxValue / 4;
        float max= PVEUIManager.Instance.control.SniperSlider.maxValue;
        float value=PVEUIManager.Instance.control.SniperSlider.value;
        // The slider range is split into four bands of width cha, and canshu is the offset inside
        // the current band. With max 100 and value 30: cha 25, canshu 5, band (int)(30/25) = 1.
        canshu = value % cha;
        switch (_Type)
        {
            case KeDuType.spacing:
                VLG.spacing = canshu * v * 4;
                VLG.padding.top = top;
                break;
            case KeDuType.top:
                // In top mode the offset pushes the whole column down, three times as far as
                // spacing mode widens each gap.
                VLG.padding.top = top + (int)(canshu * v * 4 * 3);
                VLG.spacing = 0;
                break;
            default:
                break;
        }
        for (int i = 0; i < KeDus.Length; i++)
        {
            // Label i reads 2000 + 400i − 400·band, so in band 1 the labels are 1600, 2000, 2400
            // and so on.
            KeDus[i].text = (2000 + i * 400 - ((int)(value / cha) * 400)) + "";
        }
        for (int i = 0; i < DuanKeDu.Length; i++)
        {
            int value2 = 2000 + i * 400-(int)(value / cha) * 400;
            if (i == 0)
            {
                // The first short tick sits at half the first label's value, and each other tick
                // 200 below its label, midway between two labels.
                value2 /= 2;
            }
            else
            {
                value2 -= 200;
            }
            
            Vector2 v2 = ShowDianPos(value2, true);
            DuanKeDu[i].anchoredPosition = v2;
            // Ticks whose anchored y falls below -370 are hidden.
            if (v2.y < -370)
            {
                DuanKeDu[i].gameObject.SetActive(false);
            }
            else
            {
                DuanKeDu[i].gameObject.SetActive(true);
            }
        }
        // dianpos stays zero until ShowDianPos runs with b false; after that the dot re-tweens
        // every frame over 0.2 s on unscaled time.
        if (dianpos!=Vector2.zero)
        {
            Diantrans.DOKill();
            Diantrans.DOAnchorPos(dianpos, 0.2f).SetUpdate(true);
        }
    }

    public int GetNextKeDu(int distance)
    {
        float cha = PVEUIManager.Instance.control.SniperSlider.maxValue / 4;
        float max = PVEUIManager.Instance.control.SniperSlider.maxValue;
        float value = PVEUIManager.Instance.control.SniperSlider.value;
        for (int i = 0; i < KeDus.Length; i++)
        {
            int value2 = 2000 + i * 400 - ((int)(value / cha) * 400);
            // Returns the first label at or above distance; if none, it returns the value label
            // index 3 has in the current band.
            if (value2 >= distance)
            {
                return value2;
            }
        }
        return 3200 - ((int)(value / cha) * 400);
    }

    /// <summary>
    /// 显示距离
    /// </summary>
    public Vector2 ShowDianPos(int distance, bool b = false)
    {
        int nextKeDu = GetNextKeDu(distance);
        int kedu = distance;
        int value2 = 0;
        int value1 = 0;
        int value3 = 0;
        int h = Screen.height / 2;
        // n is screen half-height divided by the reference height; dividing a screen y by n
        // converts it to anchored units.
        float n = Mathf.Abs(h / Cankao.anchoredPosition.y);
        bool qita = false;
        for (int i = 0; i < KeDus.Length; i++)
        {
            // Labels are parsed back to ints, so their text must stay numeric, as Update writes
            // it.
            int value = System.Convert.ToInt32(KeDus[i].text);
            if (value == nextKeDu)
            {
                value1 = (int)(Camera.main.WorldToScreenPoint(KeDus[i].transform.parent.GetChild(0).transform.position).y / n) - Mathf.Abs((int)Cankao.anchoredPosition.y);
                value2 = value;
                if (i == 0)
                {
                    qita = true;
                }
                else
                {
                    value3 = (int)(Camera.main.WorldToScreenPoint(KeDus[i - 1].transform.parent.GetChild(0).transform.position).y / n) - Mathf.Abs((int)Cankao.anchoredPosition.y);
                }
            }
        }
        int current = 0;
        float bl = (float)kedu / (float)value2;
        if (!qita)
        {
            // Interpolates between the previous label and the matched one. With labels 1600 at y
            // -100 and 2000 at y -300, distance 1800 gives bl (400−200)/400 = 0.5 and current
            // (−300+100)·0.5−100 = −200.
            bl = (400 - (value2 - kedu)) / 400f;
            current = (int)((value1 - value3) * bl) + value3;
        }
        else
        {
            // When the first label matched, the height scales from zero: 1000 against label 2000
            // gives half its height.
            current = (int)(value1 * bl);
        }
        Vector2 pos = new Vector2(Diantrans.anchoredPosition.x, current);
        if (b)
        {
            // Tick mode takes x from the first short tick and returns without storing dianpos.
            pos = DuanKeDu[0].anchoredPosition;
            pos.y = current;
            return pos;
        }
        // The stored target is clamped to at most 0.
        current = current > 0 ? 0 : current;
        dianpos = new Vector2(Diantrans.anchoredPosition.x, current);
        return pos;
    }

    public void ChangeColor(bool value)
    {
        if (value)
        {
            Dian.color = Color.green;
        }
        else
        {
            SetRed();
        }
    }

    public void SetRed()
    {
        // Only the red channel is compared, so a green dot is switched to red.
        if (Color.red.r != Dian.color.r)
        {
            Dian.color = Color.red;
        }
    }

    /// <summary>
    /// 获取屏幕刻度的坐标
    /// </summary>
    /// <returns>The screen position tation buy position.</returns>
    public List<Vector2> GetScreenPosTationBuyPos()
    {
        List<Vector2> _List = new List<Vector2>();
        for (int i = 0; i < KeDus.Length; i++)
        {
            Vector2 v1 = PVECameraController.Instance.Core.WorldToScreenPoint(KeDus[i].transform.parent.GetChild(0).transform.position);
            Vector2 v2 = new Vector2();
            if (i == 0)
            {
                // Each label adds two points: first the midpoint between it and the previous label
                // (or the 540 line for the first label), then the label's own screen point.
                v2 = new Vector2(960, 540 - (540 - v1.y) / 2);
            }
            else
            {
                v2 = new Vector2(960, v1.y - (v1.y - PVECameraController.Instance.Core.WorldToScreenPoint(KeDus[i - 1].transform.parent.GetChild(0).transform.position).y) / 2);
            }
            _List.Add(v2);
            _List.Add(v1);
        }
        return _List;
    }

    void OnDisable()
    {
        // Stops the hit images' tweens and recentres them, so they start at the origin next time.
        for (int i = 0; i < hitimage.Length; i++)
        {
            hitimage[i].transform.DOKill();
            hitimage[i].transform.localPosition = Vector3.zero;
        }
    }
}
