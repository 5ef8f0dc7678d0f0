/*
 * Popup that shows up to six newbie sign-in rewards and grants them. Init flattens the
 * NewbieSignAward into triples of item id, rev id and amount, and RefreshUI fills one widget per
 * triple and picks the single or double button. OnClickDoubleReward plays an ad and, inside its
 * callback, grants every reward, opens NewAchievementsPopPage and closes this popup. Image_bla
 * only becomes interactable after a one-second countdown in Update.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Outset;

public class AwardGetInfo : PopPageBase
{
    /// <summary>
    /// One widget per reward slot. RefreshUI reads AwardList[i*3] to AwardList[i*3+2] for each
    /// widget, so there can be no more than six of them.
    /// </summary>
    public AllGameAwardItemWidgets[] alaiw;
    /// <summary>
    /// Found by name in Start. GameObject.Find only returns active objects, so this is null when no
    /// active Sign7PopPage exists.
    /// </summary>
    private GameObject sign7Page;

    Dictionary<string, object> PropsShow = new Dictionary<string, object>();
    Dictionary<string, object> AwardItem = new Dictionary<string, object>();
    private NewbieSignAward _nsa;
    public Button Image_bla;
    public GameObject singleBtn;
    public GameObject doubleBtn;

    /// <summary>
    /// Flat list of 18 ints. For reward n (counting from 0), index 3n is the item id, 3n+1 the rev
    /// id and 3n+2 the amount. An id of 0 marks an empty slot.
    /// </summary>
    List<int> AwardList = new List<int>();
    /// <summary>
    /// The requested double mode. RefreshUI may clear it but never sets it.
    /// </summary>
    private bool _isDoubleBtn = false;

    /// <summary>
    /// Seconds left before Image_bla is enabled. After this reaches zero, Update sets interactable
    /// on every frame.
    /// </summary>
    float time = 1f;
    void Start()
    {
        sign7Page = GameObject.Find("Sign7PopPage");
    }
    void Update()
    {
        time -= Time.deltaTime;
        if(time <= 0)
        {
            Image_bla.interactable = true;
        }
    }
 

    public override void Init(params object[] options)
    {
        // options[0] must be a NewbieSignAward, or the cast throws.
        NewbieSignAward nsa = (NewbieSignAward)options[0];
        _nsa = nsa;
        // Cleared so that a reused popup does not append a second set of triples, which would
        // shift every index that RefreshUI reads.
        AwardList.Clear();
        AwardList.Add(_nsa.item1_id);
        AwardList.Add(_nsa.item1_rev_id);
        AwardList.Add(_nsa.item1_num);

        AwardList.Add(_nsa.item2_id);
        AwardList.Add(_nsa.item2_rev_id);
        AwardList.Add(_nsa.item2_num);

        AwardList.Add(_nsa.item3_id);
        AwardList.Add(_nsa.item3_rev_id);
        AwardList.Add(_nsa.item3_num);

        AwardList.Add(_nsa.item4_id);
        AwardList.Add(_nsa.item4_rev_id);
        AwardList.Add(_nsa.item4_num);

        AwardList.Add(_nsa.item5_id);
        AwardList.Add(_nsa.item5_rev_id);
        AwardList.Add(_nsa.item5_num);

        AwardList.Add(_nsa.item6_id);
        AwardList.Add(_nsa.item6_rev_id);
        AwardList.Add(_nsa.item6_num);

        // A second option that is not a bool leaves _isDoubleBtn at its previous value.
        if(options[1] is bool)
        {
            _isDoubleBtn = (bool)options[1];
        }

        RefreshUI();
    }

    void RefreshUI()
    {
        // Widget i uses triple i. For example, i = 2 reads indices 6, 7 and 8, and that widget is
        // hidden when AwardList[6] is 0.
        for(int i = 0; i < alaiw.Length; ++i)
        {
            if(AwardList[i*3] != 0)
            {
                alaiw[i].gameObject.SetActive(true);
                alaiw[i].init(AwardList[i * 3], AwardList[i * 3 + 1], AwardList[i * 3 + 2]);

                // Double mode survives only if every non-empty slot holds one of these six ids.
                // Slots holding 900001 and 200003 keep it, but adding a slot with any other id
                // forces the single button.
                if(AwardList[i*3] != 900001 && AwardList[i*3] != 900002 && 
                    AwardList[i*3] != 200001 && AwardList[i*3] != 200002 && 
                    AwardList[i*3] != 200003 && AwardList[i*3] != 200004)
                {
                    _isDoubleBtn = false;
                }
            }
            else
            {
                alaiw[i].gameObject.SetActive(false);
            }
        }

        //单倍and双倍
        if(_isDoubleBtn)
        {
            singleBtn.SetActive(false);
            doubleBtn.SetActive(true);
        }
        else
        {
            singleBtn.SetActive(true);
            doubleBtn.SetActive(false);
        }
    }

    #region  按钮触发
    public void OnClickCancel()
    {
        // The close event is only broadcast when Start found Sign7PopPage. The popup itself closes
        // either way.
        if(sign7Page != null)
        {
            EventDispatcher.SendEvent("Sign7PopPage_ClosePage");
            Debug.Log("  EventDispatcher.SendEvent(Sign7PopPage_ClosePage);");
        }
        Close();
    }


    public void OnClickClose7()
    {
        sign7Page.SetActive(false);
    }
    #endregion

    /// <summary>
    /// 双倍奖励
    /// </summary>
    public void OnClickDoubleReward()
    {
        int goldNum = 0;
        int gemNum = 0;

        // Amounts are summed per id, so two 900001 slots with 50 and 30 give goldNum = 80. The
        // totals are computed before the ad and captured by the callback.
        for (int i = 0; i < alaiw.Length; i++)
        {
            if (AwardList[i * 3] != 0)
            {
                if (AwardList[i * 3] == 900001)
                {
                    goldNum += AwardList[i * 3 + 2];
                }

                if (AwardList[i * 3] == 900002)
                {
                    gemNum += AwardList[i * 3 + 2];
                }
            }
        }

        // Granting, the achievements popup and Close all run inside this callback, so none of them
        // happen unless PlaySignIn calls it.
        AdvertisingManager.Instance.PlaySignIn((string tag) =>
        {
            //领取双倍奖励
            if (goldNum != 0 || gemNum != 0)
            {
                // AddReward is skipped when both totals are zero, and its result callback does
                // nothing.
                DGAddService.Instance.AddReward(goldNum, gemNum, (AddMoney awards) =>
                {

                });
            }
            for (int i = 0; i < alaiw.Length; i++)
            {
                // Every other non-empty id is requested separately from the store, using its
                // amount as the count and its PurchaseItem's shop_type. Both result callbacks are
                // empty.
                if (AwardList[i * 3] != 0 && AwardList[i * 3] != 900001 && AwardList[i * 3] != 900002)
                {
                    StoreManager.Instance.ReqPurchaseGoodswithCount(AwardList[i * 3], AwardList[i * 3 + 2], true, DAO<PurchaseItem>.GetById(AwardList[i * 3]).shop_type,
                    (List<AwardData> awards) =>
                    {

                    }, (int ec, string em) =>
                    {

                    });
                }
            }
            
            // The requests are not awaited. The achievements popup opens and this popup closes
            // right after they are sent.
            PageManager.Instance.PopPage("NewAchievementsPopPage", _nsa, false);
            Close();
        });
    }

 
}
