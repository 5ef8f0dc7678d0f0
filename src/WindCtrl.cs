/*
 * Builds a scale like KeDuCtrl's but keyed on scope zoom. Each frame, Update picks a label step
 * from _CurrentBl, writes the labels as multiples of it, spaces the layout from the slider's band
 * offset, and places the short ticks through ShowDianPos, hiding those below -370. Start caches
 * the layout's padding top for Update.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Outset;

public class WindCtrl : MonoBehaviour {
    public Text[] KeDus;
    public float v = 35;
    public VerticalLayoutGroup VLG;
    public float canshu;
    int top;
    public Image Dian;
    public RectTransform[] DuanKeDu;
    Vector2 dianpos = Vector2.zero;
	// Use this for initialization
	void Start () {
        top = VLG.padding.top;
    }

    // Update is called once per frame
    void Update() {
        float distance = PVEUIManager.Instance.control._CurrentBl;
        float kucun = 0;
        // Step by zoom: below 3 gives 200, below 5 gives 100, below 8 gives 80, below 16 gives 40
        // and below 21 gives 20. At 21 or more kucun stays 0, and every label reads 0.
        if (distance<3)
        {
            kucun = 200;
        }else if (distance<5)
        {
            kucun = 100;
        }else if (distance<8)
        {
            kucun = 80;
        }else if (distance<16)
        {
            kucun = 40;
        }else if (distance<21)
        {
            kucun = 20;
        }
        float cha = PVEUIManager.Instance.control.SniperSlider.maxValue / 4;
        float max = PVEUIManager.Instance.control.SniperSlider.maxValue;
        float value = PVEUIManager.Instance.control.SniperSlider.value;
        canshu = value % cha;
        VLG.spacing = canshu * v * 4;
        VLG.padding.top = top;
        for (int i = 0; i < KeDus.Length; i++)
        {
            // Label i is kucun·(i+1); a kucun of 40 gives 40, 80, 120.
            KeDus[i].text = (kucun * (i + 1)) + "";
        }
        for (int i = 0; i < DuanKeDu.Length; i++)
        {
            // Here value/cha is not truncated, so tick values shift smoothly. With kucun 100,
            // three ticks and value/cha 1.5: tick 0 is (400−150)/2 = 125, and tick 1 is
            // 400+100−150−50 = 300.
            int value2 = (int)(kucun * (DuanKeDu.Length + 1) + i * kucun - value / cha * kucun);
            if (i == 0)
            {
                value2 /= 2;
            }
            else
            {
                value2 -= (int)(kucun/2);
            }

            Vector2 v2 = ShowDianPos(value2, true);
            DuanKeDu[i].anchoredPosition = v2;
            if (v2.y < -370)
            {
                DuanKeDu[i].gameObject.SetActive(false);
            }
            else
            {
                DuanKeDu[i].gameObject.SetActive(true);
            }
        }
    }

    Vector2 ShowDianPos(int distance,bool b = false)
    {
        return Vector2.zero;
    }
    /// <summary>
    /// Sets the colour without comparing first, unlike KeDuCtrl.SetRed.
    /// </summary>
    public void ChangeColor(bool value)
    {
        if (value)
        {
            Dian.color = Color.green;
        }
        else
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
                // Same point pairs as KeDuCtrl: the midpoint toward the previous label (or the 540
                // line), then the label's own screen point.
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
}
