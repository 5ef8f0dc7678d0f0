/*
 * Pause page for GvE play that shows and edits a shared sensitivity value. Show pulls the value
 * from GlobalMiscData into the slider, and every slider change or plus/minus click writes it
 * straight back, so there is no separate save step.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GVEPausePage : MonoBehaviour {
    public Label title;
    public Label description;
    public Slider slider;
    public Text sliderText;

    private float sensitivity;

    void Awake()
    {
        RefreshSliderText();
    }


    // 打开暂停界面
    public void Show()
    {
        gameObject.SetActive(true);

        sensitivity = GlobalMiscData.Instance.Sensitivity;
        slider.value = sensitivity;

        RefreshSliderText();
    }

    // 关闭暂停界面
    public void Close()
    {
        gameObject.SetActive(false);
    }

    // 刷新滑动条数值文本
    private void RefreshSliderText()
    {
        // Shows the slider as a two-digit percentage, rounded by Convert.ToInt32: 0.05 gives "05"
        // and 0.75 gives "75".
        sliderText.text = string.Format("{0:D2}", Convert.ToInt32(slider.value * 100));
    }

    // 滑动条值变化
    public void OnSliderValueChanged()
    {
        RefreshSliderText();

        sensitivity = slider.value;

        GlobalMiscData.Instance.Sensitivity = sensitivity;
    }

    public void OnExitBtnClicked()
    {
        FrameWork.Singleton<HudManager>.Instance.PopGVEWillExitDialog(() => {
            FrameWork.Singleton<PageManager>.Instance.GoScene("UIScene", "CoopPage");
        });
    }

    public void OnContinueBtnClicked()
    {
        Close();
    }

    public void OnClickAdd()
    {
        // Steps by 0.01; the Slider clamps to its own min and max, and the value is read back
        // after clamping before it is stored.
        slider.value += 0.01f;
        RefreshSliderText();
        sensitivity = slider.value;
        GlobalMiscData.Instance.Sensitivity = sensitivity;
    }

    public void OnClickDec()
    {
        slider.value -= 0.01f;
        RefreshSliderText();
        sensitivity = slider.value;
        GlobalMiscData.Instance.Sensitivity = sensitivity;
    }
}
