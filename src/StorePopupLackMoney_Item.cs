/*
 * One clickable package widget in the not-enough-currency pop-up. Init fills its texts, sprites
 * and glow color and keeps the package row. A click passes that row to whatever is subscribed to
 * Action_OnClick.
 */
using System;
using DG.Tweening;
using Outset;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 金币更多Item
/// </summary>
public class StorePopupLackMoney_Item : MonoBehaviour
{
    [SerializeField] Text mTextName;
    [SerializeField] Text mTextReward;
    [SerializeField] Text mTextPrice;
    [SerializeField] Image mImgReward;
    [SerializeField] Image mImgIcon;
    [SerializeField] Image mImgLight;

    private Recharge mRecharge;
    private PriceType mPriceType;
    public Action<Recharge> Action_OnClick;

    /// <summary>
    /// Needs a Button on the same object. The listener is added once, here.
    /// </summary>
    private void Start()
    {
        Button btn = GetComponent<Button>();
        btn.onClick.AddListener(OnClick);
    }

    public void Init(Recharge recharge, PriceType priecType, string name, string reward, string price, Sprite spriteReward, Sprite spriteIcon, Color lightColor)
    {
        mTextName.text = name;
        mTextReward.text = reward;
        mTextPrice.text = price;
        Debug.Log("Price:" + price + string.Empty + mTextPrice.preferredWidth);
        mImgReward.sprite = spriteReward;
        mImgIcon.sprite = spriteIcon;
        mImgLight.color = lightColor;
        mRecharge = recharge;
        mPriceType = priecType;
        // Starts an endless linear spin of the glow, one full turn every 30 seconds. Each Init
        // starts another tween on the same transform.
        mImgLight.transform.DOLocalRotate(new Vector3(0, 0, 360), 30, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1).Play();
    }

    public void OnClick()
    {
        // With no subscriber, the click is ignored.
        if (Action_OnClick != null)
        {
            Action_OnClick(mRecharge);
        }
    }
}
