/*
 * Popup that starts a VIP subscription. Existing VIPs get a one-button notice instead; everyone
 * else is subscribed to the test tier first, and to the weekly tier once the test has been used.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Outset;

public class BuyFreeVip : PopPageBase
{

    void Start()
    {
        
    }

    void OnSubscriptionComplete(string obj)
    {
       
    }

    void Update()
    {
        
    }

    public void Buy()
    {
            // The notice's button does nothing, and the popup closes right after showing it.
            if (FrameWork.Singleton<FrameWork.Commercialization.VipController>.Instance.isVip)
            {
                SimplePopPage.Options options = new SimplePopPage.Options();
                options.style = SimplePopPage.Style.OneBtn;
                options.title = string.Empty;
                options.content = Outset.Localization.Instance.GetText("promname24");
                options.tipMBtn = Outset.Localization.Instance.GetText("Equip014");
                options.actionMBtn = () =>
                   {
                       return;
                   };
                FrameWork.Singleton<HudManager>.Instance.PopSimplePopView(options);
                Close();
                return;
            }


            // Subscribe is only started here; the popup closes at once without waiting for its
            // outcome.
            if (!FrameWork.Singleton<FrameWork.Commercialization.VipController>.Instance.hasSubTestVip)
            {

                FrameWork.Singleton<FrameWork.Commercialization.VipController>.Instance.Subscribe(VipType.Test);
            }
            else
            {
                FrameWork.Singleton<FrameWork.Commercialization.VipController>.Instance.Subscribe(VipType.Week);
            }
        Close();
    }
}
